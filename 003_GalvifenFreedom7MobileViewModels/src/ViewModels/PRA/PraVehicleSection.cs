/*
 * Builds the rows of one vehicle group in a sectioned table from a PraVehicleViewModel. Each row
 * reads and writes the vehicle's live values through delegates. The constructor also picks the
 * header. In preview mode, vehicle 1 gets the supplied page title and the edit command. Every
 * other case gets a numbered vehicle label and the vehicle's remove command. Which rows appear is
 * fixed when the section is built, from IsRegistered and ShowVIN, so the section has to be built
 * again when those flags change.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraVehicleSection : TitledList<object>
	{
		public bool IsPreview { get; }

		/// <summary>
		/// True only for vehicle 1 of a preview that has a page title. For example, isPreview true
		/// with a title and number 2 gives false, so that group shows its numbered label and remove
		/// command.
		/// </summary>
		private static bool ShouldChoosePageTitle(bool isPreview, string previewPageTitle, int number)
		{
			return isPreview && previewPageTitle != null && number == 1;
		}

		public PraVehicleSection(PraVehicleViewModel vehicle,
								 int number,
								 bool isPreview,
								 string previewPageTitle,
								 IMvxCommand editPageCommand)
			: base
			(
				CreateItems(vehicle, isPreview),
				ShouldChoosePageTitle(isPreview, previewPageTitle, number) ? previewPageTitle : $"{vehicle.TextSource.GetText("PRA_VEHICLEGROUP")} {number}",
				ShouldChoosePageTitle(isPreview, previewPageTitle, number) ? editPageCommand : vehicle.RemoveVehicleCommand,
				ShouldChoosePageTitle(isPreview, previewPageTitle, number)
			)
		{
			IsPreview = isPreview;
		}

		/// <summary>
		/// Row keys are the view model's property names, the same names its validation rules and
		/// RemoveValidationError calls use.
		/// </summary>
		private static IEnumerable<object> CreateItems(PraVehicleViewModel vehicle, bool isPreview)
		{
			var textSource = vehicle.TextSource;

			var items = new List<object>()
			{
				new DictItem(vehicle, nameof(vehicle.Intentions), textSource.GetText("PRA_DESTINTENTION"), () => vehicle.Intentions, isPreview),
				new Item<bool>(vehicle, nameof(vehicle.IsRegistered), textSource.GetText("PRA_VEHICLEREGISTERED"), () => vehicle.IsRegistered, b => vehicle.IsRegistered = b, isPreview),
				new Item<string>(vehicle, nameof(vehicle.MakeModel), textSource.GetText("PRA_VEHICLEMODEL"), () => vehicle.MakeModel, s => vehicle.MakeModel = s, isPreview),
				new Item<string>(vehicle, nameof(vehicle.PlateNumber), textSource.GetText("PRA_VEHICLEPLATENUMBER"), () => vehicle.PlateNumber, s => vehicle.PlateNumber = s, isPreview),
				new DictItem(vehicle, nameof(vehicle.Types), textSource.GetText("PRA_VEHICLETYPE"), () => vehicle.Types, isPreview),
			};

			// The base order is intention, registered, model, plate, type. Index 2 puts the
			// province row right after the registration row and ahead of make and model.
			if (vehicle.IsRegistered)
				items.Insert(2, new DictItem(vehicle, nameof(vehicle.Provincies), textSource.GetText("_MOBILE_PROVINCE"), () => vehicle.Provincies, isPreview));

			// The VIN row goes last, after the type row.
			if (vehicle.ShowVIN)
				items.Add(new Item<string>(vehicle, nameof(vehicle.VIN), textSource.GetText("PRA_VIN"), () => vehicle.VIN, s => vehicle.VIN = s, isPreview));

			return items;
		}



		/// <summary>
		/// Row for a dropdown. Dicts calls the getter on every read, so it follows whichever list
		/// the vehicle holds at that moment.
		/// </summary>
		public class DictItem : ValidatedItemModel, IEditableTableViewItem
		{
			private Func<SelectableListModel<DictionaryItemStringModel>> _getDicts;
			public SelectableListModel<DictionaryItemStringModel> Dicts => _getDicts();

			public string Question { get; }
			public bool IsEditable => !IsPreview;


			public DictItem(IValidatorOwner validatorOwner,
							string key,
							string question,
							Func<SelectableListModel<DictionaryItemStringModel>> getDicts,
							bool isPreview)
				: base(validatorOwner, key, isPreview)
			{
				_getDicts = getDicts;
				Question = question;
			}

			/// <summary>
			/// Does nothing when the getter returns no list.
			/// </summary>
			public void Clear() => Dicts?.SelectDefault();
		}


		/// <summary>
		/// Row for a plain value. Answer reads and writes the vehicle property through the
		/// delegates passed in.
		/// </summary>
		public class Item<T> : ValidatedItemModel, IEditableTableViewItem
		{
			private string _question;
			private Func<T> _getAnswer;
			private Action<T> _setAnswer;

			public string Question => _question;
			public T Answer
			{
				get => _getAnswer();
				set
				{
					_setAnswer(value);
					RaisePropertyChanged(() => Answer);
				}
			}
			/// <summary>
			/// Boolean rows report as not editable even outside preview.
			/// </summary>
			public bool IsEditable => !IsPreview && !(this is Item<bool>);


			public Item(IValidatorOwner validatorOwner,
						string key,
						string question,
						Func<T> getAnswer,
						Action<T> setAnswer,
						bool isPreview)
				: base(validatorOwner, key, isPreview)
			{
				_question = question;
				_getAnswer = getAnswer;
				_setAnswer = setAnswer;
			}

			/// <summary>
			/// Goes through the Answer setter, so the vehicle property is written with null for
			/// strings or false for bools, and a change notice is raised.
			/// </summary>
			public void Clear() => Answer = default(T);
		}
	}
}
