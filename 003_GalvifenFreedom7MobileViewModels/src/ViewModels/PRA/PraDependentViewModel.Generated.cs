/*
 * Wraps one DependentAnswer DTO for the PRA dependent screens. Most properties read and write the
 * DTO directly and raise change notices, and the name, TIN and birth-date setters also pass the
 * new value and field name to RemoveValidationError. Construction registers the validation rules
 * first, then builds the gender and relationship pickers, whose selection callbacks write the
 * chosen Id back into the DTO. Commands are created on first access and cached, and removal is
 * handed to the owning PraQuestionViewModel by dependent number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
	public class PraDependentViewModel : ValidatorOwner
	{
		/// <summary>
		/// Rules, commands and picker callbacks read this field when they run, so they follow a
		/// replacement made through DependetnDto. The pickers' current selection is not recomputed
		/// on such a replacement.
		/// </summary>
		DependentAnswer _dependetnDto;
		PraQuestionViewModel _viewModel;
		SelectableListModel<DictionaryItemStringModel> _relationshipsToMembers;
		SelectableListModel<DictionaryItemStringModel> _genders;
		IMvxCommand _setDateOfBirthCommand;
		IMvxCommand _removeDependentCommand;
		IMvxAsyncCommand _viewTooltipCommand;
		IMvxAsyncCommand _viewPraTooltipCommand;

		public PraDependentViewModel(DependentAnswer dependent, PraQuestionViewModel viewModel, IEnumerable<DictionaryItemStringModel> genders, IEnumerable<DictionaryItemStringModel> relations)
		{
			_viewModel = viewModel;

			_dependetnDto = dependent;

			AddValidationRules();

			RefreshData(genders, relations);
		}

		/// <summary>
		/// After each Validate, every item registered here is asked to re-raise its validation
		/// properties. Starts empty, so Validate works when nothing is attached.
		/// </summary>
		public IEnumerable<IValidatedItemModel> AttachedValidatedItems { get; set; } = new List<IValidatedItemModel>();

		public IDictionaryService DictionaryService
		{
			// Both services are resolved from the IoC container on each access rather than kept in
			// a field.
			get => Mvx.IoCProvider.Resolve<IDictionaryService>();
		}

		public IDialogService DialogService
		{
			get => Mvx.IoCProvider.Resolve<IDialogService>();
		}

		public string DependentLabel
		{
			// For example, dependent number 2 gives the localized group label followed by " 2".
			get => $"{TextSource.GetText("PRA_DEPENDANTGROUP")} {DependentNumber}";
		}

		public int DependentNumber
		{
			get => _dependetnDto.DependentNumber; 
			set
			{
				_dependetnDto.DependentNumber = value;
				RaisePropertyChanged(() => DependentNumber);
			}
		}

		public DependentAnswer DependetnDto
		{
			get => _dependetnDto;
			set
			{
				_dependetnDto = value;
				RaisePropertyChanged(() => DependetnDto);
			}
		}

		public string FirstName
		{
			get => _dependetnDto.FirstName;
			set
			{
				_dependetnDto.FirstName = value;
				RemoveValidationError(value, "FirstName");
				RaisePropertyChanged(() => FirstName);
			}
		}

		public string MiddleName
		{
			get => _dependetnDto.MiddleName;
			set
			{
				_dependetnDto.MiddleName = value;
				RemoveValidationError(value, "MiddleName");
				RaisePropertyChanged(() => MiddleName);
			}
		}

		public string LastName
		{
			get => _dependetnDto.LastName;
			set
			{
				_dependetnDto.LastName = value;
				RemoveValidationError(value, "LastName");
				RaisePropertyChanged(() => LastName);
			}
		}

		public string TIN
		{
			get => _dependetnDto.TIN;
			set
			{
				_dependetnDto.TIN = value;
				RemoveValidationError(value, "TIN");
				RaisePropertyChanged(() => TIN);
			}
		}

		public string Text
		{
			get => TextSource.GetText("PRA_DOB");
		}

		public DateTimeOffset? DateOfBirth
		{
			get => _dependetnDto.DateOfBirth;
			set
			{
				_dependetnDto.DateOfBirth = value;

				RemoveValidationError(value, "DateOfBirth");
				RaisePropertyChanged(() => DateOfBirth);
			}
		}

		public string DOBLabel
		{
			get => TextSource.GetText("PRA_DOB");
		}

		public string Gender
		{
			get => _dependetnDto.Gender;
			set
			{
				// Unlike the name fields, the Gender and IsRelocating setters do not call
				// RemoveValidationError, and neither field has a rule.
				_dependetnDto.Gender = value;
				RaisePropertyChanged(() => Gender);
			}
		}

		public bool? IsRelocating
		{
			get => _dependetnDto.IsRelocating;
			set
			{
				_dependetnDto.IsRelocating = value;
				RaisePropertyChanged(() => IsRelocating);
			}
		}

		public SelectableListModel<DictionaryItemStringModel> RelationshipsToMembers
		{
			get => _relationshipsToMembers;
			set
			{
				_relationshipsToMembers = value;
				RaisePropertyChanged(() => RelationshipsToMembers);
			}
		}

		public SelectableListModel<DictionaryItemStringModel> Genders
		{
			get => _genders;
			set
			{
				_genders = value;
				RaisePropertyChanged(() => Genders);
			}
		}

		public IMvxCommand SetDateOfBirthCommand
		{ 
			// The picker opens on the current DateOfBirth, with null for the other two arguments.
			// The first callback stores the picked date and the second stores null, both through
			// the setter, so notification and RemoveValidationError run.
			get => _setDateOfBirthCommand ??
				(
					_setDateOfBirthCommand = new MvxCommand(() =>
					{
						DialogService.ShowDatePicker(DateOfBirth, null, null, (DateTimeOffset date) =>
						{
							DateOfBirth = date;
						}, () =>
						{
							DateOfBirth = null;
						});
					})
				); 
		}

		public IMvxCommand RemoveDependentCommand
		{
			get => _removeDependentCommand ??
				(
					_removeDependentCommand = new MvxCommand(() =>
					{
						// Reads the number when the command runs, so a later change made through
						// DependentNumber is honoured.
						_viewModel.RemoveDependent(_dependetnDto.DependentNumber);
					})
				);
		}

		public IMvxAsyncCommand ViewTooltipCommand
		{
			get => _viewTooltipCommand ??
				(
					_viewTooltipCommand = new MvxAsyncCommand(() =>
					{
						// Both tooltip commands send the same tooltip text and title and differ
						// only in the target view model.
						return Navigator.Navigate<TooltipViewModel, TooltipParameter>(
							new TooltipParameter(
								TextSource.GetText("PRA_TINTOOLTIP"),
								TextSource.GetText("PRA_TIN")));
					})

				);
		}

		public IMvxAsyncCommand ViewPraTooltipCommand
		{  
			get => _viewPraTooltipCommand ??
				(
					_viewPraTooltipCommand = new MvxAsyncCommand(async () =>
					{
						await Navigator.Navigate<PRATooltipViewModel, TooltipParameter>(
							new TooltipParameter(
								TextSource.GetText("PRA_TINTOOLTIP"),
								TextSource.GetText("PRA_TIN")));
					})
				);
		}

		void RefreshData(IEnumerable<DictionaryItemStringModel> genders, IEnumerable<DictionaryItemStringModel> relations)
		{
			// A missing IsRelocating is set to false on the DTO itself, so the relocating question
			// starts answered rather than null.
			if (!_dependetnDto.IsRelocating.HasValue)
				_dependetnDto.IsRelocating = false;

			// Choosing a relationship stores its Id and passes it to RemoveValidationError under
			// RelationshipToMember, the field with a required rule. The gender callback does
			// neither.
			RelationshipsToMembers = new SelectableListModel<DictionaryItemStringModel>(relations, r =>
			{
				RemoveValidationError(r.Id, "RelationshipToMember");
				_dependetnDto.RelationshipToMember = r.Id;
			});

			if (!string.IsNullOrEmpty(_dependetnDto.RelationshipToMember))
			{
				// Restores a saved choice by Id. If no item matches, FirstOrDefault leaves
				// Selected null.
				RelationshipsToMembers.Selected = RelationshipsToMembers.FirstOrDefault(r => r.Id == _dependetnDto.RelationshipToMember);
			}

			Genders = new SelectableListModel<DictionaryItemStringModel>(genders, g =>
			{
				_dependetnDto.Gender = g.Id;
			});

			if (!string.IsNullOrEmpty(_dependetnDto.Gender))
			{
				Genders.Selected = Genders.FirstOrDefault(g => g.Id == _dependetnDto.Gender);
			}
		}

		private void AddValidationRules()
		{
			Validator.AddRequiredRule(() => _dependetnDto.FirstName, TextSource.GetText("PRAVALIDATION_FIRSTNAMEREQUIRED"));
			Validator.AddRequiredRule(() => _dependetnDto.RelationshipToMember, TextSource.GetText("MOVEPROFILE_DEPENDANTRELATIONREQUIRED"));
			Validator.AddRule(() => _dependetnDto.FirstName, () =>
			{
				// On a null name, Length gives null and null <= 30 is false, so a null first name
				// fails this rule as well as the required rule.
				return RuleResult.Assert(_dependetnDto.FirstName?.Length <= 30, TextSource.GetText("PRAVALIDATION_MAXLENGTH30"));
			});

			Validator.AddRequiredRule(() => _dependetnDto.LastName, TextSource.GetText("PRAVALIDATION_LASTNAMEREQUIRED"));
			Validator.AddRule(() => _dependetnDto.LastName, () =>
			{
				return RuleResult.Assert(_dependetnDto.LastName?.Length <= 30, TextSource.GetText("PRAVALIDATION_MAXLENGTH30"));
			});

			Validator.AddRule(() => _dependetnDto.MiddleName, () =>
			{
				// Middle name is optional: null or empty passes, while 31 or more characters
				// fails.
				return RuleResult.Assert(string.IsNullOrEmpty(_dependetnDto.MiddleName) || _dependetnDto.MiddleName?.Length <= 30, TextSource.GetText("PRAVALIDATION_MAXLENGTH30"));
			});

			Validator.AddRule(() => DateOfBirth, () =>
			{
				// Null passes. Otherwise the date must not be later than DateTimeOffset.Now at the
				// moment validation runs.
				return RuleResult.Assert(DateOfBirth == null || DateOfBirth <= DateTimeOffset.Now, TextSource.GetText("PRAVALIDATION_NONFUTUREDATE"));
			});

			Validator.AddRule(() => _dependetnDto.TIN, () =>
			{
				return RuleResult.Assert(string.IsNullOrEmpty(_dependetnDto.TIN) || _dependetnDto.TIN?.Length <= 50, TextSource.GetText("PRAVALIDATION_MAXLENGTH50"));
			});
		}

		public override bool Validate()
		{
			// The base rules run first, then each attached item re-raises its validation
			// properties. The value returned is only the base result.
			var isValid = base.Validate();

			foreach (var item in AttachedValidatedItems)
			{
				item.RaiseValidationProperties();
			}

			return isValid;
		}

		public class Item : SelectableItemModel
		{
			string _title;

			public override string Title => _title;

			public Item(string title)
			{
				_title = title;
			}
		}
	}
}
