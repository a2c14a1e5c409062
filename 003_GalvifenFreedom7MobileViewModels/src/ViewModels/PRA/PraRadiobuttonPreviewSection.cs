/*
 * Packs one radio-button question into a section whose single element is an Item holding the
 * question text and its selectable list. The constructor builds that one-element list through
 * CreateItems before the base list is filled.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraRadiobuttonPreviewSection : List<object>
	{
		public PraRadiobuttonPreviewSection(string title, SelectableListModel<DictionaryItemStringModel> dict)
			: base(CreateItems(title, dict))
		{
		}

		private static IEnumerable<object> CreateItems(string title, SelectableListModel<DictionaryItemStringModel> dict)
		{
			return new object[]
			{
				new Item(title, dict),
			};
		}


		/// <summary>
		/// Holds the question text and the list as given, without reading or changing either.
		/// </summary>
		public class Item
		{
			public string Question { get; }

			public SelectableListModel<DictionaryItemStringModel> Dict { get; }


			public Item(string question, SelectableListModel<DictionaryItemStringModel> dict)
			{
				Question = question;
				Dict = dict;
			}
		}
	}
}
