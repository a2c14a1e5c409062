/*
 * Wraps one vehicle answer record for the PRA questionnaire. It exposes the record's fields as
 * bindable properties that write straight through to it, plus dropdown lists of intentions,
 * provinces and vehicle types. The constructor stores the record and the owning question,
 * registers validation rules, and then builds the dropdowns. Each dropdown gets a leading
 * placeholder and a selection restored from the record. Choosing a type sets ShowVIN, and changes
 * to ShowVIN or IsRegistered call RaiseItems2D on the question's page, since the vehicle section's
 * rows depend on these two flags.
 */
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using MvvmCross.Commands;
using MvvmValidation;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraVehicleViewModel : ValidatorOwner
	{
		private Services.DTO.PRA.VehicleAnswer _vehicleDto;
		private PraQuestionViewModel _question;
		private SelectableListModel<DictionaryItemStringModel> _intentions, _provincies, _types;
		private IMvxCommand _removeVehicleCommand;

		/// <summary>
		/// Key of the placeholder entry that heads each dropdown; its label is EmptyValue.
		/// </summary>
		public const string EmptyValueKey = "";

		public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");

		/// <summary>
		/// Rows to refresh after validation; Validate calls RaiseValidationProperties on each one.
		/// </summary>
		public IEnumerable<IValidatedItemModel> AttachedValidatedItems { get; set; } = new List<IValidatedItemModel>();


		public PraVehicleViewModel(Services.DTO.PRA.VehicleAnswer vehicle,
								   PraQuestionViewModel question,
								   IEnumerable<DictionaryItemStringModel> intensions,
								   IEnumerable<DictionaryItemStringModel> types,
								   IEnumerable<DictionaryItemStringModel> provincies)
		{
			_vehicleDto = vehicle;
			_question = question;
			AddValidationRules();
			RefreshData(intensions, types, provincies);
		}



		/// <summary>
		/// Resolved from the IoC container on every access, not cached.
		/// </summary>
		public IDictionaryService DictionaryService => MvvmCross.Mvx.IoCProvider.Resolve<IDictionaryService>();


		public string VehicleLabel => $"{TextSource.GetText("PRA_VEHICLEGROUP")} {VehicleNumber}";

		public int VehicleNumber
		{
			get => _vehicleDto.VehicleNumber;
			set
			{
				_vehicleDto.VehicleNumber = value;
				RaisePropertyChanged(() => VehicleNumber);
			}
		}

		/// <summary>
		/// Like PlateNumber and VIN, the setter writes to the record, clears this property's
		/// validation error and then raises the change.
		/// </summary>
		public string MakeModel
		{
			get => _vehicleDto.Model;
			set
			{
				_vehicleDto.Model = value;
				RemoveValidationError(value, nameof(MakeModel));
				RaisePropertyChanged(() => MakeModel);
			}
		}

		public string PlateNumber
		{
			get => _vehicleDto.PlateNumber;
			set
			{
				_vehicleDto.PlateNumber = value;
				RemoveValidationError(value, nameof(PlateNumber));
				RaisePropertyChanged(() => PlateNumber);
			}
		}

		/// <summary>
		/// Writes the record's Province text, which is separate from the ProvinceId set by the
		/// Provincies list and has no validation rule.
		/// </summary>
		public string ProvinceOther
		{
			get => _vehicleDto.Province;
			set
			{
				_vehicleDto.Province = value;
				RaisePropertyChanged(() => ProvinceOther);
			}
		}

		private bool _showVIN;
		public bool ShowVIN
		{
			get => _showVIN;
			set
			{
				// Only a real change reloads the page; setting the same value raises just the
				// property change.
				var shouldReloadPage = _showVIN != value;

				_showVIN = value;
				RaisePropertyChanged(() => ShowVIN);

				if (shouldReloadPage)
					_question.Page.RaiseItems2D();
			}
		}

		public string VIN
		{
			get => _vehicleDto.VIN;
			set
			{
				_vehicleDto.VIN = value;
				RemoveValidationError(value, nameof(VIN));
				RaisePropertyChanged(() => VIN);
			}
		}
		public bool IsRegistered
		{
			get => _vehicleDto.IsRegistered;
			set
			{
				_vehicleDto.IsRegistered = value;
				RaisePropertyChanged(() => IsRegistered);
				// Reloads on every set, even when the value is unchanged, since the province row
				// exists only for registered vehicles.
				_question.Page.RaiseItems2D();
			}
		}
		public SelectableListModel<DictionaryItemStringModel> Intentions
		{
			get => _intentions;
			set
			{
				_intentions = value;
				RaisePropertyChanged(() => Intentions);
			}
		}
		public SelectableListModel<DictionaryItemStringModel> Types
		{
			get => _types;
			set
			{
				_types = value;
				RaisePropertyChanged(() => Types);
			}
		}

		public SelectableListModel<DictionaryItemStringModel> Provincies
		{
			get => _provincies;
			set
			{
				_provincies = value;
				RaisePropertyChanged(() => Provincies);
			}
		}
		/// <summary>
		/// Created once, on first access. The lambda reads the number from the record when it runs,
		/// so after renumbering it removes by the current number.
		/// </summary>
		public IMvxCommand RemoveVehicleCommand => _removeVehicleCommand ?? (_removeVehicleCommand = new MvxCommand(() => _question.RemoveVehicle(_vehicleDto.VehicleNumber)));



		/// <summary>
		/// Rules are lambdas evaluated at validation time, so they can be registered before
		/// RefreshData builds the lists they read.
		/// </summary>
		private void AddValidationRules()
		{
			Validator.AddRule(() => Intentions, () => RuleResult.Assert(!string.IsNullOrEmpty(_vehicleDto.Intention), TextSource.GetText("PRAVALIDATION_INTENTIONREQUIRED")));
			Validator.AddRule(() => Types, () => RuleResult.Assert(!string.IsNullOrEmpty(_vehicleDto.TypeId), TextSource.GetText("PRAVALIDATION_VEHICLETYPEREQUIRED")));
			// Province is required only when the vehicle is registered.
			Validator.AddRule(() => Provincies, () => RuleResult.Assert(!IsRegistered || !string.IsNullOrEmpty(_vehicleDto.ProvinceId), TextSource.GetText("PRAVALIDATION_VEHICLEPROVINCEREQUIRED")));
			Validator.AddRequiredRule(() => PlateNumber, TextSource.GetText("PRAVALIDATION_PLATENUMBERREQUIRED"));
			// For example, a 51-character plate fails here with the max-length text, while a null
			// plate fails both this rule and the required rule.
			Validator.AddRule(() => PlateNumber, () => RuleResult.Assert(PlateNumber != null && PlateNumber.Length <= 50, TextSource.GetText("PRAVALIDATION_MAXLENGTH50")));
			// Make and model is optional; only a non-empty value longer than 50 characters fails.
			Validator.AddRule(() => MakeModel, () => RuleResult.Assert(string.IsNullOrEmpty(MakeModel) || MakeModel != null && MakeModel.Length <= 50, TextSource.GetText("PRAVALIDATION_MAXLENGTH50")));
			// Both VIN rules apply only when the selected type's Id is "PERSON", the same check
			// that turns ShowVIN on.
			Validator.AddRule(() => VIN, () => RuleResult.Assert(Types.Selected.Id != "PERSON" || !string.IsNullOrEmpty(VIN), TextSource.GetText("PRAVALIDATION_VINREQUIRED")));
			Validator.AddRule(() => VIN, () => RuleResult.Assert(Types.Selected.Id != "PERSON" || VIN != null && VIN.Length <= 50, TextSource.GetText("PRAVALIDATION_MAXLENGTH50")));
		}

		/// <summary>
		/// Returns the base result; refreshing the attached rows does not change it.
		/// </summary>
		public override bool Validate()
		{
			var result = base.Validate();

			foreach (var item in AttachedValidatedItems)
				item.RaiseValidationProperties();

			return result;
		}

		private void RefreshData(IEnumerable<DictionaryItemStringModel> intensions,
							     IEnumerable<DictionaryItemStringModel> types,
							     IEnumerable<DictionaryItemStringModel> provincies)
		{

			// One placeholder instance is shared by all three lists.
			var empty = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);

			// Each list gets a callback that copies the chosen item's Id into the record and
			// clears that property's validation error.
			Provincies = new SelectableListModel<DictionaryItemStringModel>(provincies, i => { _vehicleDto.ProvinceId = i.Id; RemoveValidationError(i.Id, nameof(Provincies)); });
			Provincies.Insert(0, empty);
			// A record with no stored id selects the placeholder at index 0; otherwise the entry
			// whose Id equals the stored id is selected.
			Provincies.Selected = string.IsNullOrEmpty(_vehicleDto.ProvinceId) ? Provincies.FirstOrDefault() : Provincies.FirstOrDefault(x => x.Id == _vehicleDto.ProvinceId);

			Intentions = new SelectableListModel<DictionaryItemStringModel>(intensions, i => { _vehicleDto.Intention = i.Id; RemoveValidationError(i.Id, nameof(Intentions)); });
			Intentions.Insert(0, empty);
			Intentions.Selected = string.IsNullOrEmpty(_vehicleDto.Intention) ? Intentions.FirstOrDefault() : Intentions.FirstOrDefault(x => x.Id == _vehicleDto.Intention);

			// Besides storing the Id, picking a type sets ShowVIN, which is true only for Id
			// "PERSON".
			Types = new SelectableListModel<DictionaryItemStringModel>(types, t => { _vehicleDto.TypeId = t.Id; ShowVIN = t.Id == "PERSON"; RemoveValidationError(t.Id, nameof(Types)); });
			Types.Insert(0, empty);
			Types.Selected = string.IsNullOrEmpty(_vehicleDto.TypeId) ? Types.FirstOrDefault() : Types.FirstOrDefault(x => x.Id == _vehicleDto.TypeId);
		}
	}
}
