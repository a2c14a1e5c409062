/*
 * Builds a list holding a single TIN row for one dependent. The row's Answer reads and writes the
 * PraDependentViewModel's TIN, so the dependent's setter runs on each edit, and in preview the row
 * is not editable.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraDependentTinSection : List<object>
	{
		public PraDependentTinSection(PraDependentViewModel dep, bool isPreview)
		{
			Add(new Item(dep, "TIN", dep.TextSource.GetText("PRA_TIN"), isPreview));
		}

		/// <summary>
		/// Simple Item Model, Validation can be done at the parent ViewModel level, to make use of the items further down
		/// </summary>
		public class Item : ValidatedItemModel, IEditableTableViewItem
		{
			PraDependentViewModel _dep;

			string _question;

			public string Question
			{
				get => _question;
			}

			public string Answer
			{
				get => _dep.TIN;
				set
				{
					_dep.TIN = value;
					RaisePropertyChanged(() => Answer);
				}
			}

			public IMvxAsyncCommand ViewTooltipCommand
			{
				get => _dep.ViewTooltipCommand;
			}

			public bool IsEditable
			{
				// Preview rows are read-only.
				get => !IsPreview;
			}

			public Item(PraDependentViewModel dep, string key, string question, bool isPreview)
				: base(dep, key, isPreview)
			{
				_dep = dep;
				_question = question;
			}

			public void Clear()
			{
				// Goes through the Answer setter, so the dependent's TIN setter and both change
				// notices run as on a normal edit.
				Answer = null;
			}
		}
	}
}
