/*
 * Backs the screen that shows or edits one day's meal allowance inside a claim. Prepare records
 * the day and mode, Initialize loads the claim and fills the zone and meal-location pickers, and
 * RefreshData then builds Items, the flat row list the table view binds to. In edit mode, property
 * setters and the value dialogs change the allowance and call OnPropertyChangedAsync, which
 * rebuilds Items and runs validation. SaveCommand revalidates, publishes the edited allowance
 * through the messenger when valid, and closes the screen. The nested Item type reads and writes
 * the allowance through delegates that the list builders give it.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using MvvmValidation;
using Microsoft.AppCenter.Analytics;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Navigation takes a PageParameter whose ObjId must hold the allowance date as a DateTime and
    /// whose IsEditable flag picks edit or read-only mode.
    /// </summary>
    public class ClaimDetailOneAllowanceViewModel : BaseViewModel<PageParameter>
    {
        /// <summary>
        /// Read from AppSettings in Prepare rather than from the navigation parameter, so the claim
        /// must already be the current one when this screen opens.
        /// </summary>
        int _claimId;
        bool _isEditable;
        /// <summary>
        /// The allowance for _dateAllowance taken from Claim.MealAllowances; most bound properties
        /// read through it and will throw if it is null.
        /// </summary>
        ClaimMealAllowancesModel _allowance;
        /// <summary>
        /// Rows bound to the table; it stays null until RefreshData runs, and setters use that to
        /// skip rebuilding too early.
        /// </summary>
        List<Item> _items;
        bool _breakfastIsInternational;
        bool _lunchCustomRateVisible;
        bool _dinnerCustomRateVisible;
        /// <summary>
        /// The day being shown. It is also the key used to find the allowance in
        /// Claim.MealAllowances and is passed on by EditCommand.
        /// </summary>
        DateTime _dateAllowance;
        /// <summary>
        /// Meal zones with a placeholder at index 0; used to turn zone ids into titles in both list
        /// builders.
        /// </summary>
        SelectableListModel<DictionaryItemStringModel> _zones;
        SelectableListModel<DictionaryItemStringModel> _breakfastLocations;
        SelectableListModel<DictionaryItemStringModel> _lunchLocations;
        SelectableListModel<DictionaryItemStringModel> _dinnerLocations;

        /// <summary>
        /// Filled on first use by ClaimService and reused after that.
        /// </summary>
        IClaimService _claimService;
        IMvxWebBrowserTask _webBrowser;
        IMvxCommand _saveCommand;
        IMvxCommand _setBreakfastRateCommand;
        IMvxCommand _setMiscAmountCommand;
        IMvxCommand _setIncidentalAmountCommand;
        IMvxCommand _setLunchRateCommand;
        IMvxCommand _setDinnerRateCommand;
        IMvxCommand _setDependentsCommand;
        /// <summary>
        /// Holds BackBtnClickCommand. EditCommand, ShowMealAndIMRatesLookUpLink and
        /// SelectedItemCommand have no backing field, so each read of them makes a new command.
        /// </summary>
        IMvxCommand _backBtnCommand;

        /// <summary>
        /// Set by RefreshData. OnPropertyChangedAsync looks the allowance up in it again, so it
        /// must be loaded before any setter or dialog changes a value.
        /// </summary>
        public ClaimModel Claim { get; private set; }
        public string RatesLookupText { get { return TextSource.GetText("MOBILE_CLAIMS_MEALANDIMRATESLOOKUP"); } }

        /// <summary>
        /// Builds an HTML anchor whose text is RatesLookupText and whose query ends with the
        /// current language name in lowercase.
        /// </summary>
        public string RatesLookupLink { get { return "<a href=\"http://www.njc-cnm.gc.ca/directive/app_d.php?lang="+ AppSettings.CurrentLanguage.ToString().ToLower() +"\">"+ RatesLookupText + "</a>"; } }

        /// <summary>
        /// Only writes the value and raises its own change. Unlike the meal rates, it does not
        /// rebuild Items or revalidate.
        /// </summary>
        public decimal IncidentalAmount
        {
            get
            {
                return Allowance.IncidentalAmount;
            }
            set
            {
                Allowance.IncidentalAmount = value;
                RaisePropertyChanged(() => IncidentalAmount);
            }
        }

        /// <summary>
        /// Writing a rate raises its change first and then starts a refresh on a background task
        /// that is not awaited. The setter returns before Items is rebuilt and validation has run.
        /// </summary>
        public decimal BreakfastRate
        {
            get
            {
                return Allowance.BreakfastRate;
            }
            set
            {
                Allowance.BreakfastRate = value;
                RaisePropertyChanged(() => BreakfastRate);

                // OnPropertyChangedAsync runs inside the base LaunchServAction wrapper; the same
                // pattern appears in the other rate, dependant, member and spouse setters.
                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });
            }
        }

        /// <summary>
        /// When this flag changes, the Show* properties that depend on it change too, so each of
        /// them is raised here so the bindings read them again.
        /// </summary>
        public bool BreakfastIsInternational
        {
            get
            {
                return _breakfastIsInternational;
            }
            set
            {
                _breakfastIsInternational = value;
                RaisePropertyChanged(() => BreakfastIsInternational);
                RaisePropertyChanged(() => ShowIncidentalAmount);
                RaisePropertyChanged(() => ShowMiscellaneousAmount);
                RaisePropertyChanged(() => ShowCustomIncidentalAmount);
                RaisePropertyChanged(() => ShowCustomMiscellaneousAmount);
                RaisePropertyChanged(() => ShowIncidentalAmountRate);
                RaisePropertyChanged(() => ShowMiscellaneousAmountRate);
                
                // Items is null before RefreshData finishes, and read-only mode never shows custom
                // rates, so the list is rebuilt only when it already exists and the screen is
                // editable.
                if (IsEditable && Items != null) {
                    Items = ComposeEditableList();
                }
            }
        }

        public decimal LunchRate
        {
            get
            {
                return Allowance.LunchRate;
            }
            set
            {
                Allowance.LunchRate = value;
                RaisePropertyChanged(() => LunchRate);

                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });
            }
        }

        /// <summary>
        /// Controls whether the lunch row allows a custom rate and whether a warning row with
        /// SetLunchRateCommand follows it. It also turns on the LunchRate validation rule.
        /// </summary>
        public bool LunchCustomRateVisible
        {
            get
            {
                return _lunchCustomRateVisible;
            }
            set
            {
                _lunchCustomRateVisible = value;
                RaisePropertyChanged(() => LunchCustomRateVisible);

                // The rebuild runs at once on the calling thread, not through the background
                // refresh the rate setters use.
                if (IsEditable && Items != null)
                {
                    Items = ComposeEditableList();
                }
            }
        }

        public decimal DinnerRate
        {
            get
            {
                return Allowance.DinnerRate;
            }
            set
            {
                Allowance.DinnerRate = value;
                RaisePropertyChanged(() => DinnerRate);

                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });
            }
        }

        /// <summary>
        /// Does for dinner what LunchCustomRateVisible does for lunch, including turning on the
        /// DinnerRate validation rule.
        /// </summary>
        public bool DinnerCustomRateVisible
        {
            get
            {
                return _dinnerCustomRateVisible;
            }
            set
            {
                _dinnerCustomRateVisible = value;
                RaisePropertyChanged(() => DinnerCustomRateVisible);

                if (IsEditable && Items != null)
                {
                    Items = ComposeEditableList();
                }
            }
        }
        public int MoveProfileDependantCount { get; set; }

        /// <summary>
        /// Reads _allowance directly, so the list builders and the number picker see the same
        /// count. Setting it starts the background refresh before it raises its own change.
        /// </summary>
        public int NumberOfDependents {
            get { return _allowance.NumberOfDepentants; }
            set {
                _allowance.NumberOfDepentants = value;

                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });

                RaisePropertyChanged(()=> NumberOfDependents);
            }
        }

        /// <summary>
        /// Checkbox value bound by the editable list; writing it changes the allowance and starts
        /// the same refresh as the rate setters.
        /// </summary>
        public bool IsMember
        {
            get { return _allowance.IsMember; }
            set
            {
                _allowance.IsMember = value;

                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });

                RaisePropertyChanged(() => IsMember);
            }
        }

        /// <summary>
        /// The inverse of the allowance's disabled flag, so the view can bind an enabled state
        /// straight to it.
        /// </summary>
        public bool IsMemberEnabled { get { return !_allowance.IsMemberDisabled; } }

        public bool IsSpouse {
            get { return _allowance.IsSpouse; }
            set {
                _allowance.IsSpouse = value;

                Task.Run(async () => {
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);
                });

                RaisePropertyChanged(()=> IsSpouse);
            }
        }

        public bool IsSpouseEnabled { get { return !_allowance.IsSpouseDisabled; } }

        /// <summary>
        /// Reassigned by OnPropertyChangedAsync after each edit, which raises Allowance again for
        /// anything bound to it.
        /// </summary>
        public ClaimMealAllowancesModel Allowance
        {
            get { return _allowance; }
            set
            {
                _allowance = value;
                RaisePropertyChanged(() => Allowance);
            }
        }

        /// <summary>
        /// Id given to the placeholder entry at index 0 of every picker list. Zone ids that are
        /// null or empty are set to it so they match that entry.
        /// </summary>
        private readonly string EmptyValueKey = "";

        /// <summary>
        /// Set once in Prepare and raises no change. Setters check it to choose between the
        /// editable and the read-only list.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; }
        }

        /// <summary>
        /// Replacing the whole list raises a change, so the table reloads all rows and does not
        /// patch them.
        /// </summary>
        public List<Item> Items {
            get { return _items;}
            set {
                _items = value; 

                RaisePropertyChanged(()=> Items);
            }
        }
        
        public string Title { get; set; }
        public SelectableListModel<DictionaryItemStringModel> Zones
        {
            get { return _zones; }
            set
            {
                _zones = value;
                RaisePropertyChanged(() => Zones);
            }
        }
        public SelectableListModel<DictionaryItemStringModel> BreakfastLocations
        {
            get { return _breakfastLocations; }
            set
            {
                _breakfastLocations = value;
                RaisePropertyChanged(() => BreakfastLocations);
            }
        }
        public SelectableListModel<DictionaryItemStringModel> LunchLocations
        {
            get { return _lunchLocations; }
            set
            {
                _lunchLocations = value;
                RaisePropertyChanged(() => LunchLocations);
            }
        }
        public SelectableListModel<DictionaryItemStringModel> DinnerLocations
        {
            get { return _dinnerLocations; }
            set
            {
                _dinnerLocations = value;
                RaisePropertyChanged(() => DinnerLocations);
            }
        }

        /// <summary>
        /// Upper limit given to both the spinner row and the number picker for dependants.
        /// </summary>
        public int MaxNumberOfDepentants { get { return Allowance.MaxNumberOfDepentants; } }
        public bool ShowMiscellaneousAmount { get { return Allowance.ShowMiscellaneousAmount; } }
        /// <summary>
        /// Incidental display rules, for example: if the allowance flag is false and
        /// BreakfastIsInternational is true, ShowIncidentalAmount is true, ShowIncidentalAmountRate
        /// is false and ShowCustomIncidentalAmount is true, so a custom entry row appears instead
        /// of the zone rate row. With both flags false, nothing incidental is shown.
        /// </summary>
        public bool ShowIncidentalAmount { get { return Allowance.ShowIncidentalAmount || BreakfastIsInternational; } }
        /// <summary>
        /// Miscellaneous follows the allowance flag alone. The breakfast flag only picks between
        /// custom entry and rate display.
        /// </summary>
        public bool ShowCustomMiscellaneousAmount { get { return ShowMiscellaneousAmount && BreakfastIsInternational; } }
        public bool ShowMiscellaneousAmountRate { get { return ShowMiscellaneousAmount && !BreakfastIsInternational; } }
        public bool ShowCustomIncidentalAmount { get { return BreakfastIsInternational; } }
        public bool ShowIncidentalAmountRate { get { return ShowIncidentalAmount && !BreakfastIsInternational; } }

        /// <summary>
        /// Finds the zone title for the incidental zone id and returns an empty string when no id
        /// is set.
        /// </summary>
        public string IncindentalZone {
            get {
                if (!string.IsNullOrEmpty(Allowance.IncidentalAmountZoneId)) {
                    return Zones.FirstOrDefault(z => z.Id == Allowance.IncidentalAmountZoneId).Title;
                } else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Does the same lookup as IncindentalZone, but for the miscellaneous zone id.
        /// </summary>
        public string MiscZone {
            get {
                if (!string.IsNullOrEmpty(Allowance.MiscellaneousAmountZoneId)) {
                    return Zones.FirstOrDefault(z => z.Id == Allowance.MiscellaneousAmountZoneId).Title;
                } else {
                    return "";
                }
            }
        }

        public string MealAndIMRatesLookUP { get { return TextSource.GetText("MOBILE_CLAIMS_MEALANDIMRATESLOOKUP"); } }

        public IClaimService ClaimService => _claimService ??= Mvx.IoCProvider.Resolve<IClaimService>();
        /// <summary>
        /// Unlike ClaimService, the dictionary and dialog services are resolved from the IoC
        /// container on every access.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        public IDialogService DialogService => Mvx.IoCProvider.Resolve<IDialogService>();
        public IMvxWebBrowserTask WebBrowser => _webBrowser ??= Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>();

        /// <summary>
        /// Analytics events record the tap and the finish. The finish event and the close happen in
        /// read-only mode too, where the command just dismisses the screen.
        /// </summary>
        public IMvxCommand SaveCommand =>
            _saveCommand ??= new MvxAsyncCommand(async () =>
            {
                Analytics.TrackEvent("SelectAction: OneDayMealAllowanceSave");
                if (IsEditable)
                {
                    // Rebuilds the allowance and the rows before checking, so the rules run on
                    // current values.
                    await LaunchServAction(async () => {
                        await OnPropertyChangedAsync();
                    }, false);

                    // If validation fails, the command returns before the close and the user stays
                    // on the screen to fix the fields that failed.
                    if (!Validate())
                    {
                        return;
                    }

                    // Sends the edited allowance and its validity to whichever screen subscribes
                    // to this message type; this view model does not save the claim itself.
                    var msg = new ClaimOneAllowancesMessage(this)
                    {
                        IsValid = Validate(),
                        OneAllowance = _allowance
                    };
                    Messenger.Publish(msg);
                }

                Analytics.TrackEvent("Result: OneDayMealAllowanceSaveSuccess");
                await Navigator.Close(this);
            });

        /// <summary>
        /// Opens a numeric edit dialog filled with the current breakfast rate. A rate of zero is
        /// passed as null so the field opens empty and does not show 0.
        /// </summary>
        public IMvxCommand SetBreakfastRateCommand => 
            _setBreakfastRateCommand ??= new MvxCommand(() =>
            {
                var param = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MEALRATE"),
                                                               Allowance.BreakfastRate == decimal.Zero ? null : (decimal?)Allowance.BreakfastRate
                                                              );
                DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                                           TextSource.GetText("SUPPLIER_OKBTN"),
                                                           TextSource.GetText("SUPPLIER_CANCELBTN"),
                                                            async (value) =>
                                                            {
                                                                // An empty dialog result is stored as zero. With
                                                                // BreakfastIsInternational true, zero then fails the
                                                                // BreakfastRate rule on the next Validate.
                                                                Allowance.BreakfastRate = value.HasValue ? value.Value : decimal.Zero;

                                                                // Removes a stale error for this key as soon as a
                                                                // value is entered; OnPropertyChangedAsync then runs
                                                                // the full validation again.
                                                                if (value.HasValue && ValidationErrors.ContainsKey("BreakfastRate")) {
                                                                    ValidationErrors.Remove("BreakfastRate");
                                                                }
                                                                await OnPropertyChangedAsync();
                                                            },
                                                            param
                                                           );
            });

        /// <summary>
        /// Same dialog flow as the rate commands. AddValidationRules registers no rule under a
        /// miscellaneous key, so there is no error entry to clear here.
        /// </summary>
        public IMvxCommand SetMiscAmountCommand => _setMiscAmountCommand ??= new MvxCommand(() =>
        {
            var param = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MEALAMOUNT"),
                                                           Allowance.MiscellaneousAmount == decimal.Zero ? null : (decimal?)Allowance.MiscellaneousAmount
                                                          );
            DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                                       TextSource.GetText("SUPPLIER_OKBTN"),
                                                       TextSource.GetText("SUPPLIER_CANCELBTN"),
                                                        async (value) =>
                                                        {
                                                            Allowance.MiscellaneousAmount = value.HasValue ? value.Value : decimal.Zero;
                                                            await OnPropertyChangedAsync();
                                                        },
                                                        param
                                                       );
        });
        /// <summary>
        /// Edits the incidental amount for the custom row shown when BreakfastIsInternational is
        /// true, and clears the IncidentalAmount error once a value is entered.
        /// </summary>
        public IMvxCommand SetIncidentalAmountCommand => _setIncidentalAmountCommand ??= new MvxCommand(() =>
        {
            var param = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MEALAMOUNT"),
                                                           Allowance.IncidentalAmount == decimal.Zero ? null : (decimal?)Allowance.IncidentalAmount
                                                          );
            DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                                       TextSource.GetText("SUPPLIER_OKBTN"),
                                                       TextSource.GetText("SUPPLIER_CANCELBTN"),
                                                        async (value) =>
                                                        {
                                                            Allowance.IncidentalAmount = value.HasValue ? value.Value : decimal.Zero;

                                                            if (value.HasValue && ValidationErrors.ContainsKey("IncidentalAmount")) {
                                                                ValidationErrors.Remove("IncidentalAmount");
                                                            }

                                                            await OnPropertyChangedAsync();
                                                        },
                                                        param
                                                       );
        });

        /// <summary>
        /// Reached from the warning row added after lunch when LunchCustomRateVisible is true. Zero
        /// and null map as in the breakfast dialog.
        /// </summary>
        public IMvxCommand SetLunchRateCommand =>
            _setLunchRateCommand ??= new MvxCommand(() =>
            {
                var param = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MEALRATE"),
                                                               Allowance.LunchRate == decimal.Zero ? null : (decimal?)Allowance.LunchRate
                                                              );
                DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                                           TextSource.GetText("SUPPLIER_OKBTN"),
                                                           TextSource.GetText("SUPPLIER_CANCELBTN"),
                                                            async (value) =>
                                                            {
                                                                Allowance.LunchRate = value.HasValue ? value.Value : decimal.Zero;

                                                                if (value.HasValue && ValidationErrors.ContainsKey("LunchRate")) {
                                                                    ValidationErrors.Remove("LunchRate");
                                                                }

                                                                await OnPropertyChangedAsync();
                                                            },
                                                            param
                                                           );
            });

        /// <summary>
        /// Reached from the warning row added after dinner when DinnerCustomRateVisible is true.
        /// Zero and null map as in the breakfast dialog.
        /// </summary>
        public IMvxCommand SetDinnerRateCommand =>
            _setDinnerRateCommand ??= new MvxCommand(() =>
            {
                var param = new DialogValueViewModel<decimal?>(TextSource.GetText("CLAIMS_MEALRATE"),
                                                               Allowance.DinnerRate == decimal.Zero ? null : (decimal?)Allowance.DinnerRate
                                                              );
                DialogService.ShowEditTextDialog<decimal?>(string.Empty,
                                                           TextSource.GetText("SUPPLIER_OKBTN"),
                                                           TextSource.GetText("SUPPLIER_CANCELBTN"),
                                                            async (value) =>
                                                            {
                                                                Allowance.DinnerRate = value.HasValue ? value.Value : decimal.Zero;

                                                                if (value.HasValue && ValidationErrors.ContainsKey("DinnerRate")) {
                                                                    ValidationErrors.Remove("DinnerRate");
                                                                }

                                                                await OnPropertyChangedAsync();
                                                            },
                                                            param
                                                           );
            });

        /// <summary>
        /// Returns without a picker when the allowance marks dependants as disabled. Otherwise the
        /// picker starts at the current count and is capped at MaxNumberOfDepentants.
        /// </summary>
        public IMvxCommand SetDependentsCommand => _setDependentsCommand ??= new MvxCommand(() =>
        {
            if (Allowance.NumberOfDepentantsDisabled)
                return;

            DialogService.ShowNumberPicker(TextSource.GetText("CLAIMS_DEPENDANTS"), NumberOfDependents, _allowance.MaxNumberOfDepentants, number =>
            {
                // Goes through the NumberOfDependents setter so the value is stored and the
                // refresh and revalidation run.
                NumberOfDependents = number;
            });
        });
        public IMvxCommand BackBtnClickCommand =>
            _backBtnCommand ??= new MvxAsyncCommand(async () =>
            {
                await Navigator.Close(this);
            });
        /// <summary>
        /// Opens a new instance of this screen in edit mode for the same day, leaving this
        /// read-only one in the navigation stack.
        /// </summary>
        public IMvxCommand EditCommand => new MvxAsyncCommand(() =>
        {
            var param = new PageParameter { IsEditable = true, ObjId = _dateAllowance };
            return Navigator.Navigate<ClaimDetailOneAllowanceViewModel, PageParameter>(param);
        });

        public IMvxCommand ShowMealAndIMRatesLookUpLink => new MvxCommand(() =>
        {
            // Appends the current language name in lowercase to the base rates URL and opens it in
            // the platform browser.
            WebBrowser.ShowWebPage(UrlConstants.MealAndIncidentalMiscellaneousRatesLookup + AppSettings.CurrentLanguage.ToString().ToLower());
        });
        /// <summary>
        /// Only CustomRate rows that carry a command react to a tap here; rows of every other type
        /// are ignored by this handler.
        /// </summary>
        public IMvxCommand<Item> SelectedItemCommand => new MvxCommand<Item>(it =>
        {
            if (it.PType == PropertyType.CustomRate && it.Command != null)
            {
                it.Command.Execute(this);
            }
        });
        /// <summary>
        /// The cast needs ObjId to be a boxed DateTime; any other value throws InvalidCastException
        /// before the title is built.
        /// </summary>
        public override void Prepare(PageParameter parameter)
        {
            _claimId = AppSettings.CurrentClaimId;
            IsEditable = parameter.IsEditable;
            _dateAllowance = (DateTime)parameter.ObjId;

            // The localized label, a dash and the date written as a two-digit day, full month name
            // and four-digit year in the current culture.
            Title = string.Format(TextSource.GetText("MOBILE_CLAIM_ALLOWANCE") 
                                  + " - "+ _dateAllowance.ToString("dd MMMM, yyyy"));
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        /// <summary>
        /// Order matters: Claim and Allowance must be set before the dictionary calls, which take
        /// zone ids from the allowance. All four picker lists must exist before a list builder
        /// reads Zones or the location getters.
        /// </summary>
        public async Task RefreshData()
        {
            Claim = await ClaimService.GetClaim(_claimId, true, false);
            // FirstOrDefault gives null when the claim has no allowance for this day, and the zone
            // lookup on the next line then dereferences it.
            Allowance = Claim.MealAllowances.FirstOrDefault(s => s.Date == _dateAllowance);

            IList<DictionaryItem> items = await DictionaryService.GetMealZonesAsync(Allowance.IncidentalAmountZoneId);
            List<DictionaryItemStringModel> listItems = items.Select(d => new DictionaryItemStringModel(d)).ToList();
            // Puts a "pick one" placeholder with EmptyValueKey at the top of each list.
            // ComposeReadOnlyList relies on it being at index 0.
            listItems.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText(LocalizationKeys.SUPPLIER_LIST_PICKERTITLE)));
            Zones = new SelectableListModel<DictionaryItemStringModel>(listItems);

            // Each meal asks for locations with its own meal code and its own meal zone id from
            // the allowance. The lists feed the meal rows through GetDicts.
            items = await DictionaryService.GetMealLocations("BF", Allowance.BreakfastMealZoneId);
            listItems = items.Select(s => new DictionaryItemStringModel(s.Id, s.Title)).ToList();
            listItems.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText(LocalizationKeys.SUPPLIER_LIST_PICKERTITLE)));
            BreakfastLocations = new SelectableListModel<DictionaryItemStringModel>(listItems);

            items = await DictionaryService.GetMealLocations("LUN", Allowance.LunchMealZoneId);
            listItems = items.Select(s => new DictionaryItemStringModel(s.Id, s.Title)).ToList();
            listItems.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText(LocalizationKeys.SUPPLIER_LIST_PICKERTITLE)));
            LunchLocations = new SelectableListModel<DictionaryItemStringModel>(listItems);

            items = await DictionaryService.GetMealLocations("DIN", Allowance.DinnerMealZoneId);
            listItems = items.Select(s => new DictionaryItemStringModel(s.Id, s.Title)).ToList();
            listItems.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText(LocalizationKeys.SUPPLIER_LIST_PICKERTITLE)));
            DinnerLocations = new SelectableListModel<DictionaryItemStringModel>(listItems);

            if (IsEditable) {
                Items = ComposeEditableList();
            } else {
                Items = ComposeReadOnlyList();
            }
        }

        /// <summary>
        /// Each rule applies only while its switch is on. For example, with DinnerCustomRateVisible
        /// false the dinner rule passes even at a rate of zero. With it true, 0 fails with the
        /// positive-amount message and 12.50 passes.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRule("BreakfastRate",
                              () => RuleResult.Assert(!BreakfastIsInternational
                                                        || BreakfastRate > decimal.Zero,
                                                      TextSource.GetText("_MOBILE_CLAIMPOSITIVE")
                                                     ));

            // Incidental amount is checked under the breakfast international flag, which also
            // decides when the custom incidental row is shown.
            Validator.AddRule("IncidentalAmount",
                              () => RuleResult.Assert(!BreakfastIsInternational
                                                        || IncidentalAmount > decimal.Zero,
                                                      TextSource.GetText("_MOBILE_CLAIMPOSITIVE")
                                                     ));

            Validator.AddRule("DinnerRate",
                              () => RuleResult.Assert(!DinnerCustomRateVisible
                                                        || DinnerRate > decimal.Zero,
                                                      TextSource.GetText("_MOBILE_CLAIMPOSITIVE")
                                                     ));

            Validator.AddRule("LunchRate",
                              () => RuleResult.Assert(!LunchCustomRateVisible
                                                        || LunchRate > decimal.Zero,
                                                      TextSource.GetText("_MOBILE_CLAIMPOSITIVE")
                                                     ));
        }

        /// <summary>
        /// Shared refresh after every edit: it looks up the allowance for the day in Claim again,
        /// rebuilds the rows for the current mode and runs all validation rules.
        /// </summary>
        async Task OnPropertyChangedAsync()
        {
            Allowance = Claim.MealAllowances.FirstOrDefault(s => s.Date == _dateAllowance);

            if (IsEditable)
            {
                Items = ComposeEditableList();
            }
            else
            {
                Items = ComposeReadOnlyList();
            }

            // The result is ignored here; the errors it records are what the validated items and
            // SaveCommand see.
            Validate();
        }

        /// <summary>
        /// Builds the editable layout: member and spouse checkboxes, the dependants spinner and a
        /// header that opens the rates link, then breakfast, lunch and dinner rows, each followed
        /// by a warning row when its custom rate is active, the meal amount, and conditional
        /// incidental and miscellaneous rows.
        /// </summary>
        List<Item> ComposeEditableList()
        {
            // The closures on the meal rows capture this reference, so a Rate set from a cell
            // writes into this allowance object.
            var all = Allowance;
            var zones = Zones.ToList();
            var items = new List<Item>()
            {
                new Item
                {
                    // Untitled section rows only separate groups in the table.
                    PType = PropertyType.SectionTitle,
                },
                new Item
                {
                    PType = PropertyType.Checkbox,
                    Title = TextSource.GetText("CLAIMS_MEMBER"),
                    Text = all.IsMember.ToString(),
                    GetCheckBox = () => { return IsMember; },
                    SetCheckBox = (s) => { IsMember = s; },
                },
                new Item
                {
                    PType = PropertyType.SectionTitle,
                },
                new Item
                {
                    PType = PropertyType.Checkbox,
                    Title = TextSource.GetText("CLAIMS_SPOUSE"),
                    GetCheckBox = () => { return IsSpouse; },
                    SetCheckBox = (s) => { IsSpouse = s; },
                },
                new Item
                {
                    PType = PropertyType.SectionTitle,
                },
                new Item
                {
                    PType = PropertyType.Spinner,
                    Title = TextSource.GetText("CLAIMS_DEPENDANTS"),
                    Text = NumberOfDependents.ToString(),
                    GetNumber = () => { return NumberOfDependents; },
                    SetNumber = (s) => { NumberOfDependents = s; },
                    MaxNumber = MaxNumberOfDepentants,
                },
                new Item
                {
                    PType = PropertyType.SectionTitle,
                    Title = MealAndIMRatesLookUP,
                    Command = ShowMealAndIMRatesLookUpLink
                }
            };

            // The breakfast row text uses the localized per-person format with the rate and a
            // dollar sign. Its rate becomes editable only for international breakfasts.
            items.Add(new Item()
            {
                PType = PropertyType.Breakfast,
                Title = TextSource.GetText("CLAIMS_BFLOCATION"),
                Text = string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), Allowance.BreakfastRate, "$"),
                GetDicts = () => BreakfastLocations,
                GetData = () => { return all.BreakfastRate; },
                SetData = (decimal s) => { all.BreakfastRate = s; },
                IsEditableRate = BreakfastIsInternational
            });

            if (BreakfastIsInternational)
            {
                Analytics.TrackEvent("SelectAction: InternationalMeal");
                // Built with the view model and the BreakfastRate key, which matches the key used
                // in AddValidationRules and cleared by SetBreakfastRateCommand.
                items.Add(new Item(this, nameof(Allowance.BreakfastRate))
                {
                    PType = PropertyType.Warning,
                    Title = TextSource.GetText("CLAIMS_NO_INTERNATION_SUPPORT"),
                    Command = SetBreakfastRateCommand,
                });
            }

            // Built like the breakfast row, but its editable rate and warning row follow
            // LunchCustomRateVisible.
            items.Add(new Item()
            {
                PType = PropertyType.Lunch,
                Title = TextSource.GetText("CLAIMS_LAUNCHLOCATION"),
                Text = string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), Allowance.LunchRate, "$"),
                GetDicts = () => LunchLocations,
                GetData = () => { return all.LunchRate; },
                SetData = (decimal s) => { all.LunchRate = s; },
                IsEditableRate = LunchCustomRateVisible,
            });

            if (LunchCustomRateVisible)
            {
                Analytics.TrackEvent("SelectAction: InternationalMeal");
                items.Add(new Item(this, nameof(Allowance.LunchRate))
                {
                    PType = PropertyType.Warning,
                    Title = TextSource.GetText("CLAIMS_NO_INTERNATION_SUPPORT"),
                    Command = SetLunchRateCommand,
                });
            }

            //Dinner
            items.Add(new Item()
            {
                PType = PropertyType.Dinner,
                Title = TextSource.GetText("CLAIMS_DINNERLOCATION"),
                Text = string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), Allowance.DinnerRate, "$"),
                GetDicts = () => DinnerLocations,
                GetData = () => { return all.DinnerRate; },
                SetData = (decimal s) => { all.DinnerRate = s; },
                IsEditableRate = DinnerCustomRateVisible
            });

            if (DinnerCustomRateVisible)
            {
                Analytics.TrackEvent("SelectAction: InternationalMeal");
                items.Add(new Item(this, nameof(Allowance.DinnerRate))
                {
                    PType = PropertyType.Warning,
                    Title = TextSource.GetText("CLAIMS_NO_INTERNATION_SUPPORT"),
                    Command = SetDinnerRateCommand,
                });
            }
            // Meal amount is shown as the raw decimal text, not in the per-person format.
            items.Add(new Item()
            {
                PType = PropertyType.MealAmount,
                Title = TextSource.GetText("CLAIMS_MEALAMOUNT"),
                Text = Allowance.MealAmount.ToString(),
            });
            {
                // Sets a missing incidental zone id to the placeholder key, so a missing zone
                // gives a blank country.
                if (string.IsNullOrEmpty(all.IncidentalAmountZoneId))
                    all.IncidentalAmountZoneId = EmptyValueKey;

                // Branch example: with the allowance flag true and breakfast not international, a
                // rate row with the zone title appears. With breakfast international, the custom
                // row with SetIncidentalAmountCommand appears instead, whatever the allowance flag
                // is.
                if (ShowIncidentalAmount && !BreakfastIsInternational)
                {
                    items.Add(new Item()
                    {
                        PType = PropertyType.IncidentalAmount,
                        Country = all.IncidentalAmountZoneId == EmptyValueKey ? string.Empty :
                                      zones.Where(s => s.Id == all.IncidentalAmountZoneId).FirstOrDefault().Title,
                        Title = TextSource.GetText("CLAIMS_INCIDENTALAMOUNT"),
                        Text = all.IncidentalAmount > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.IncidentalAmount, "$") : string.Empty,
                    });
                }else if (ShowCustomIncidentalAmount) {
                    // Uses the IncidentalAmount key so this row shows errors from the matching
                    // validation rule.
                    items.Add(new Item(this, nameof(Allowance.IncidentalAmount))
                    {
                        PType = PropertyType.CustomRate,
                        Title = TextSource.GetText("CLAIMS_INCIDENTALAMOUNT"),
                        Text = IncidentalAmount.ToString(),
                        Command = SetIncidentalAmountCommand
                    });
                }
            }
            // Miscellaneous rows appear only when the allowance allows them; the breakfast flag
            // then picks custom entry over zone rate display.
            if (ShowMiscellaneousAmount) {
                if (string.IsNullOrEmpty(all.MiscellaneousAmountZoneId))
                    all.MiscellaneousAmountZoneId = EmptyValueKey;

                if (ShowCustomMiscellaneousAmount) {
                    // Unlike the incidental custom row, this one gets no validator key, since
                    // AddValidationRules registers no rule for it.
                    items.Add(new Item()
                    {
                        PType = PropertyType.CustomRate,
                        Title = TextSource.GetText("CLAIMS_MISCALLOWANCE"),
                        Text = Allowance.MiscellaneousAmount.ToString(),
                        Command = SetMiscAmountCommand
                    });
                } else {
                    items.Add(new Item()
                    {
                        PType = PropertyType.MiscellaneousAmount,
                        Country = all.MiscellaneousAmountZoneId == EmptyValueKey ? string.Empty :
                                  zones.Where(s => s.Id == all.MiscellaneousAmountZoneId).FirstOrDefault().Title,
                        Title = TextSource.GetText("CLAIMS_MISCALLOWANCE"),
                        Text = all.MiscellaneousAmount > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.MiscellaneousAmount, "$") : string.Empty,
                    });
                }
                
            }

            return items;
        }

        /// <summary>
        /// Builds the display-only layout from the same allowance: yes/no rows for member and
        /// spouse, the dependant count, the three meals with zone titles, the meal amount, and the
        /// incidental and miscellaneous rows when their Show flags allow.
        /// </summary>
        List<Item> ComposeReadOnlyList()
        {
            var all = Allowance;
            var zones = Zones.ToList();
            // Swaps the picker placeholder at index 0 for an entry with the same key and an empty
            // title, so rows without a zone show a blank country and not the pick prompt.
            zones.RemoveAt(0);
            zones.Insert(0, new DictionaryItemStringModel(EmptyValueKey, string.Empty));
            var items = new List<Item>();

            items.Add(new Item()
            {
                PType = PropertyType.Single,
                Title = TextSource.GetText("CLAIMS_MEMBER"),
                Text = all.IsMember ? TextSource.GetText("_MOBILE_YES") : TextSource.GetText("_MOBILE_NO"),
                IsChecked = all.IsMember,
            });
            items.Add(new Item()
            {
                PType = PropertyType.Single,
                Title = TextSource.GetText("CLAIMS_SPOUSE"),
                Text = all.IsSpouse ? TextSource.GetText("_MOBILE_YES") : TextSource.GetText("_MOBILE_NO"),
                IsChecked = all.IsSpouse,
            });
            items.Add(new Item()
            {
                PType = PropertyType.Single,
                Title = TextSource.GetText("CLAIMS_DEPENDANTS"),
                Text = all.NumberOfDepentants.ToString(),
                Number = all.NumberOfDepentants,
            });

            // Meal zone ids are looked up in the meal zones list, not in the location lists, to
            // get the country title for each meal.
            if (string.IsNullOrEmpty(all.BreakfastMealZoneId))
                all.BreakfastMealZoneId = EmptyValueKey;
            
                items.Add(new Item()
                {
                    PType = PropertyType.Multiline,
                    Country = zones.Where(s => s.Id == all.BreakfastMealZoneId).FirstOrDefault().Title,
                    Title = TextSource.GetText("CLAIMS_BFLOCATION"),
                    Text = all.BreakfastRate > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.BreakfastRate, "$") : string.Empty,
                });

            if (string.IsNullOrEmpty(all.LunchMealZoneId))
                all.LunchMealZoneId = EmptyValueKey;

            items.Add(new Item()
            {
                PType = PropertyType.Multiline,
                Country = zones.Where(s => s.Id == all.LunchMealZoneId).FirstOrDefault().Title,
                Title = TextSource.GetText("CLAIMS_LAUNCHLOCATION"),
                Text = all.LunchRate > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.LunchRate, "$") : string.Empty,
            });

            if (string.IsNullOrEmpty(all.DinnerMealZoneId))
                all.DinnerMealZoneId = EmptyValueKey;
            
            items.Add(new Item()
            {
                PType = PropertyType.Multiline,
                Country = zones.Where(s => s.Id == all.DinnerMealZoneId).FirstOrDefault().Title,
                Title = TextSource.GetText("CLAIMS_DINNERLOCATION"),
                Text = all.DinnerRate > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.DinnerRate, "$") : string.Empty,
            });
            // Unlike the editable list, a zero meal amount shows as empty text here and nonzero
            // values use the per-person format.
            items.Add(new Item()
            {
                PType = PropertyType.Single,
                Title = TextSource.GetText("CLAIMS_MEALAMOUNT"),
                Text = all.MealAmount > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.MealAmount, "$") : string.Empty,
            });
            {
                if (string.IsNullOrEmpty(all.IncidentalAmountZoneId))
                    all.IncidentalAmountZoneId = EmptyValueKey;
               
                // The read-only list checks only ShowIncidentalAmount, so an international
                // breakfast shows the stored incidental amount as a normal rate row.
                if (ShowIncidentalAmount) {
                    items.Add(new Item()
                    {
                        PType = PropertyType.IncidentalAmount,
                        Country = zones.Where(s => s.Id == all.IncidentalAmountZoneId).FirstOrDefault().Title,
                        Title = TextSource.GetText("CLAIMS_INCIDENTALAMOUNT"),
                        Text = all.IncidentalAmount > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.IncidentalAmount, "$") : string.Empty,
                    });
                }
            }
            if (ShowMiscellaneousAmount)
            {
                if (string.IsNullOrEmpty(all.MiscellaneousAmountZoneId))
                    all.MiscellaneousAmountZoneId = EmptyValueKey;
            
                // The miscellaneous row is shown as a multiline zone-and-rate row whatever the
                // breakfast flag is.
                items.Add(new Item()
                {
                    PType = PropertyType.Multiline,
                    Country = zones.Where(s => s.Id == all.MiscellaneousAmountZoneId).FirstOrDefault().Title,
                    Title = TextSource.GetText("CLAIMS_MISCALLOWANCE"),
                    Text = all.MiscellaneousAmount > decimal.Zero ? string.Format(TextSource.GetText("_MOBILE_RATE_PERSON"), all.MiscellaneousAmount, "$") : string.Empty,
                });

            }

            return items;
        }

        #region Item Model
        /// <summary>
        /// Row kinds that decide which table cell a row uses and, through Item.IsEditable and
        /// Item.Clear, how it behaves.
        /// </summary>
        public enum PropertyType
        {
            Single,
            Multiline,
            Checkbox,
            Spinner,
            SectionTitle,
            Rate,
            CustomRate,
            Breakfast,
            Lunch,
            Dinner,
            MealAmount,
            IncidentalAmount,
            MiscellaneousAmount,
            Warning
        }

        /// <summary>
        /// One table row. Title, Text and Country hold the display text. The delegate fields link
        /// the editable values back to the view model or allowance, so a cell never keeps its own
        /// copy of a rate, checkbox or count.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            string _country;
            string _text;

            public string Title { get; set; }
            public ICommand Command { get; set; }
            /// <summary>
            /// Set only on meal rows; Dicts calls it with no null check, so reading Dicts on other
            /// rows throws.
            /// </summary>
            public Func<SelectableListModel<DictionaryItemStringModel>> GetDicts;
            public Action<decimal> SetData;
            public Func<decimal> GetData;
            public Action<bool> SetCheckBox;
            public Func<bool> GetCheckBox;
            public Action<int> SetNumber;
            public Func<int> GetNumber;
            public bool IsEditableRate { get; set; }

            public string Country
            {
                get { return _country; }
                set
                {
                    _country = value;
                    RaisePropertyChanged(() => Country);
                }
            }

            public string Text
            {
                get { return _text; }
                set
                {
                    _text = value;
                    RaisePropertyChanged(() => Text);
                }
            }

            /// <summary>
            /// Upper bound for spinner rows, filled from MaxNumberOfDepentants.
            /// </summary>
            public double MaxNumber { get; set; }
            // Below properties are for governing the table view cell
            public PropertyType PType { get; set; }
            public SelectableListModel<DictionaryItemStringModel> Dicts { get { return GetDicts(); } }
            /// <summary>
            /// Reads through GetData and writes through SetData when one is set, so a cell edit
            /// lands in the captured allowance. Raising Rate afterwards keeps the cell in step with
            /// that allowance.
            /// </summary>
            public decimal Rate
            {
                get { return GetData(); }
                set
                {
                    if (SetData != null)
                        SetData(value);

                    RaisePropertyChanged(() => Rate);
                }
            }
            /// <summary>
            /// Routes checkbox changes to the IsMember or IsSpouse setter, which starts the view
            /// model's background refresh.
            /// </summary>
            public bool IsChecked
            {
                get { return GetCheckBox(); }
                set
                {
                    if (SetCheckBox != null)
                        SetCheckBox(value);

                    RaisePropertyChanged(() => IsChecked);
                }
            }
            /// <summary>
            /// Spinner changes go to the NumberOfDependents setter, which starts the same
            /// background refresh as the other edits.
            /// </summary>
            public int Number
            {
                get { return GetNumber(); }
                set
                {
                    if (SetNumber != null)
                        SetNumber(value);

                    RaisePropertyChanged(() => Number);
                }
            }
            /// <summary>
            /// Row types the table treats as editable. Warning, CustomRate and the amount rows are
            /// not among them.
            /// </summary>
            public bool IsEditable => PType == PropertyType.Rate || PType == PropertyType.Checkbox || PType == PropertyType.Spinner 
                                      || PType == PropertyType.Breakfast || PType == PropertyType.Lunch || PType == PropertyType.Dinner;
            /// <summary>
            /// Clearing a meal row resets its location picker to the default selection; the other
            /// row types ignore the call.
            /// </summary>
            public void Clear()
            {
                if (PType == PropertyType.Breakfast || PType == PropertyType.Lunch || PType == PropertyType.Dinner)
                {
                    Dicts.SelectDefault();
                }
            }

            /// <summary>
            /// Joins the row to the owner's validator under the given key, so errors recorded for
            /// that key show on this row.
            /// </summary>
            public Item(IValidatorOwner validatorOwner, string key) : base(validatorOwner, key, false)
            {
            }

            /// <summary>
            /// Row with no validator key, used for rows without a validation rule of their own.
            /// </summary>
            public Item() : base(false)
            {
            }
        }
        #endregion
    }
}
