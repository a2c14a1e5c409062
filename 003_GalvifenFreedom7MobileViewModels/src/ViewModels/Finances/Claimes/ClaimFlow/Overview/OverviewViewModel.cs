/*
 * Drives the overview step of a claim flow, where the claimant picks how they travelled to the
 * destination, how they got around on site, where they lodged, whether to take the meal allowance
 * and which other expenses apply. OnLoad builds the groups and yes/no rows, OnRefresh restores
 * them from the draft's overview data, and ViewAppearing wires click handlers that recompute
 * IsValid. CreateOverviewDataModel snapshots the answers for UpdateDraft, OnNext and OnBack.
 * OnNext turns that snapshot into an ordered list of expense pages, inserts them after this page,
 * appends the other-expense and submit pages at the root, then saves and navigates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// Selection state lives in RadioGroup and YesNoModel instances bound to the view. A group that
    /// is null counts as having nothing selected in the Required checks, and ViewAppearing skips it
    /// because there is nothing to subscribe to.
    /// </summary>
    public class OverviewViewModel : ClaimBaseViewModel
    {
        private string _errorMessage = string.Empty;
        /// <summary>
        /// The page type added after the other-expense page when OnNext rebuilds the flow. It is
        /// handed straight to GetClaimStep and is not assigned anywhere in this class.
        /// </summary>
        protected Type SubmitClaimViewModelType { get; set; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// Only the first three groups are created in OnLoad; the groups declared after them are
        /// left null here, and every member of this class that reads them tolerates null.
        /// </summary>
        private RadioGroup<TravelMode> _travelModes;
        private RadioGroup<TransportMode> _transportModes;
        private RadioGroup<Lodging> _lodging;

        private RadioGroup<TransportDocuments> _travelDocs;
        private RadioGroup<ForeignExchangeFees> _forexFees;
        private RadioGroup<ForeignCostsOthers> _others;

        private RadioGroup<Medical> _medical;

        private RadioGroup<Sundry> _sundry;

        private RadioGroup<HydroWaterGas> _hydro;
        private RadioGroup<PhoneInternetTV> _phone;
        private RadioGroup<OtherUS> _otherUS;

        private RadioGroup<VehicleDocumentation> _veDocs;
        private RadioGroup<VehicleShipping> _veShipping;

        private RadioGroup<TDRA> _tdra;

        private RadioGroup<SEEExpenses> _seeExpenses;

        private RadioGroup<RentalEnum> _rental;

        private RadioGroup<OthersEnum> _othersRental;

        public RadioGroup<TravelMode> TravelModes
        {
            get => _travelModes;
            set => SetProperty(ref _travelModes, value);
        }

        public RadioGroup<TransportMode> TransportModes
        {
            get => _transportModes;
            set => SetProperty(ref _transportModes, value);
        }

        public RadioGroup<Lodging> Lodging
        {
            get => _lodging;
            set => SetProperty(ref _lodging, value);
        }

        public RadioGroup<TransportDocuments> TravelDocs
        {
            get => _travelDocs;
            set => SetProperty(ref _travelDocs, value);
        }

        public RadioGroup<ForeignExchangeFees> ForexFees
        {
            get => _forexFees;
            set => SetProperty(ref _forexFees, value);
        }

        public RadioGroup<ForeignCostsOthers> Others
        {
            get => _others;
            set => SetProperty(ref _others, value);
        }

        public RadioGroup<Medical> Medical
        {
            get => _medical;
            set => SetProperty(ref _medical, value);
        }

        public RadioGroup<Sundry> Sundry
        {
            get => _sundry;
            set => SetProperty(ref _sundry, value);
        }

        public RadioGroup<HydroWaterGas> Hydro
        {
            get => _hydro;
            set => SetProperty(ref _hydro, value);
        }

        public RadioGroup<PhoneInternetTV> Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        public RadioGroup<OtherUS> OtherUS
        {
            get => _otherUS;
            set => SetProperty(ref _otherUS, value);
        }

        public RadioGroup<VehicleDocumentation> VEDocs
        {
            get => _veDocs;
            set => SetProperty(ref _veDocs, value);
        }

        public RadioGroup<VehicleShipping> VEShipping
        {
            get => _veShipping;
            set => SetProperty(ref _veShipping, value);
        }

        public RadioGroup<TDRA> Tdra
        {
            get => _tdra;
            set => SetProperty(ref _tdra, value);
        }

        public RadioGroup<SEEExpenses> SEEExpenses
        {
            get => _seeExpenses;
            set => SetProperty(ref _seeExpenses, value);
        }

        public RadioGroup<RentalEnum> Rental
        {
            get => _rental;
            set => SetProperty(ref _rental, value);
        }

        public RadioGroup<OthersEnum> OthersRental
        {
            get => _othersRental;
            set => SetProperty(ref _othersRental, value);
        }

        /// <summary>
        /// OnLoad fills these rows, each pairing a description with one of the YesNoModel answers
        /// below. Toggling a row therefore changes the same object that CreateOverviewDataModel
        /// later reads.
        /// </summary>
        public MvxObservableCollection<OtherExpenseItem> OtherExpenses { get; set; } = new MvxObservableCollection<OtherExpenseItem>();

        /// <summary>
        /// Each read builds a new collection, so bindings get a snapshot rather than a live filter.
        /// Together with OtherExpensesBtns it splits OtherExpenses by whether Options is null, and
        /// every item lands in exactly one of the two.
        /// </summary>
        public MvxObservableCollection<OtherExpenseItem> OtherExpensesOptions =>
            new MvxObservableCollection<OtherExpenseItem>(OtherExpenses.Where(t => t.Options != null));

        public MvxObservableCollection<OtherExpenseItem> OtherExpensesBtns =>
            new MvxObservableCollection<OtherExpenseItem>(OtherExpenses.Where(t => t.Options == null));

        /// <summary>
        /// Requires at least one on-site transport mode, at least one lodging option and a travel
        /// mode. The ?? fallback applies only when TravelModes or its Buttons is null; the travel
        /// part is then true exactly when ShowTravelModes is false. A non-null group with nothing
        /// selected gives false and does not fall back. Example: TravelModes null, ShowTravelModes
        /// false, with Pmv and Private selected, gives true.
        /// </summary>
        public virtual bool RequiredSelectionsMade =>
            TransportModes?.Buttons?.Any(x => x.IsSelected) == true &&
            (TravelModes?.Buttons?.Any(x => x.IsSelected) ?? !ShowTravelModes) &&
                   Lodging?.Buttons?.Any(x => x.IsSelected) == true;

        /// <summary>
        /// Unlike RequiredSelectionsMade, this check is an OR: one selection in any of the four
        /// foreign-cost groups is enough. A null group counts as unselected because == true turns a
        /// null result into false.
        /// </summary>
        public virtual bool RequiredForeignCostsSelectionsMade =>
            TravelDocs?.Buttons?.Any(x => x.IsSelected) == true ||
            ForexFees?.Buttons?.Any(x => x.IsSelected) == true ||
            Others?.Buttons?.Any(x => x.IsSelected) == true ||
            Medical?.Buttons?.Any(x => x.IsSelected) == true;

        public virtual bool RequiredSundryCostsSelectionsMade =>
            Sundry?.Buttons?.Any(x => x.IsSelected) == true;

        public virtual bool RequiredUtilitiesSelectionsMade =>
            Hydro?.Buttons?.Any(x => x.IsSelected) == true ||
            Phone?.Buttons?.Any(x => x.IsSelected) == true ||
            OtherUS?.Buttons?.Any(x => x.IsSelected) == true;

        public virtual bool RequiredVehicleSelectionsMade =>
            VEDocs?.Buttons?.Any(x => x.IsSelected) == true ||
            VEShipping?.Buttons?.Any(x => x.IsSelected) == true;

        public virtual bool RequiredTDRASelectionsMade =>
            Tdra?.Buttons?.Any(x => x.IsSelected) == true;

        public virtual bool RequiredSEESelectionsMade =>
            SEEExpenses?.Buttons?.Any(x => x.IsSelected) == true;

        /// <summary>
        /// A selection in either rental group alone satisfies this.
        /// </summary>
        public virtual bool RequiredRentalSelectionsMade =>
            Rental?.Buttons?.Any(x => x.IsSelected) == true ||
            OthersRental?.Buttons?.Any(x => x.IsSelected) == true;

        /// <summary>
        /// OnLoad sets this to the inverse of the parameter's IsInternational flag. When it is
        /// false, CreateOverviewDataModel ignores the ReceiveMealAllowance answer and
        /// AddStepsForMeals picks the custom meals page.
        /// </summary>
        private bool _askForMealAllowance;
        public bool AskForMealAllowance
        {
            get => _askForMealAllowance;
            set => SetProperty(ref _askForMealAllowance, value);
        }

        /// <summary>
        /// Each YesNoModel is exposed directly, so the view and the OtherExpenses rows bind to the
        /// same instance. The constructor preselects No on the first five; TPSPClaim keeps the
        /// default of a new YesNoModel.
        /// </summary>
        public YesNoModel ReceiveMealAllowance { get; set; } = new YesNoModel();
        public YesNoModel ModifiedTravelDates { get; set; } = new YesNoModel();
        public YesNoModel UsedDependentCare { get; set; } = new YesNoModel();
        public YesNoModel UsedPetBoardingServices { get; set; } = new YesNoModel();
        public YesNoModel UsedPhoneFaxIntServices { get; set; } = new YesNoModel();
        public YesNoModel TPSPClaim { get; set; } = new YesNoModel();

        private string _mealsInfo;
        public string MealsInfo
        {
            get => _mealsInfo;
            set => SetProperty(ref _mealsInfo, value);
        }

        private string _toDestinationInstruction;

        public string TravelInstruction
        {
            get => _toDestinationInstruction;
            set => SetProperty(ref _toDestinationInstruction, value);
        }

        private string _transportationInstruction;

        public string TransportationInstruction
        {
            get => _transportationInstruction;
            set => SetProperty(ref _transportationInstruction, value);
        }

        private string _travelSubTitle;
        public string TravelSubTitle
        {
            get => _travelSubTitle;
            set => SetProperty(ref _travelSubTitle, value);
        }


        private bool _showTransportationModes;
        public bool ShowTransportationModes
        {
            get => _showTransportationModes;
            set
            {
                SetProperty(ref _showTransportationModes, value);

                // The combined flag is recomputed from the other backing field and the new value,
                // so ShowTransportationOrTravelModes stays the OR of both. Example: with travel
                // modes shown, setting transportation to false still leaves the combined flag
                // true.
                ShowTransportationOrTravelModes = _showTravelModes || value;
            }
        }

        private bool _showTravelModes;
        public bool ShowTravelModes
        {
            get => _showTravelModes;
            set
            {
                SetProperty(ref _showTravelModes, value);

                // The same rule seen from the other side: the combined flag turns false only once
                // both ShowTravelModes and ShowTransportationModes are false.
                ShowTransportationOrTravelModes = value || _showTransportationModes;
            }
        }

        private bool _showOtherExpenses;
        public bool ShowOtherExpenses
        {
            get => _showOtherExpenses;
            set => SetProperty(ref _showOtherExpenses, value);
        }

        /// <summary>
        /// Starts true, as ShowMeals does, while the other Show flags start false. Lodging is
        /// therefore shown unless something turns it off.
        /// </summary>
        bool _showLodging = true;

        public bool ShowLodging
        {
            get => _showLodging;
            set => SetProperty(ref _showLodging, value);
        }

        bool _showMeals = true;

        public bool ShowMeals
        {
            get => _showMeals;
            set => SetProperty(ref _showMeals, value);
        }

        private bool _showProgressList;
        public bool ShowProgressList
        {
            get => _showProgressList;
            set => SetProperty(ref _showProgressList, value);
        }


        private bool _showForeignCostsExpenses;
        public bool ShowForeignCostsExpenses
        {
            get => _showForeignCostsExpenses;
            set => SetProperty(ref _showForeignCostsExpenses, value);
        }

        private bool _showTDRAExpenses;
        public bool ShowTDRAExpenses
        {
            get => _showTDRAExpenses;
            set => SetProperty(ref _showTDRAExpenses, value);
        }

        private bool _showVehicleDocsExpenses;
        public bool ShowVehicleDocsExpenses
        {
            get => _showVehicleDocsExpenses;
            set => SetProperty(ref _showVehicleDocsExpenses, value);
        }

        private bool _showVehicleShippingExpenses;
        public bool ShowVehicleShippingExpenses
        {
            get => _showVehicleShippingExpenses;
            set => SetProperty(ref _showVehicleShippingExpenses, value);
        }

        private bool _showRentalExpenses;
        public bool ShowRentalExpenses
        {
            get => _showRentalExpenses;
            set => SetProperty(ref _showRentalExpenses, value);
        }

        private bool _showTransportationOrTravelModes;
        public bool ShowTransportationOrTravelModes
        {
            get => _showTransportationOrTravelModes;
            set => SetProperty(ref _showTransportationOrTravelModes, value);
        }

        private bool _showTPSPClaim;
        public bool ShowTPSPClaim
        {
            get => _showTPSPClaim;
            set => SetProperty(ref _showTPSPClaim, value);
        }

        private bool _showSeeExpenses;
        public bool ShowSeeExpenses
        {
            get => _showSeeExpenses;
            set => SetProperty(ref _showSeeExpenses, value);
        }

        private bool _showUtilitiesExpenses;
        public bool ShowUtilitiesExpenses
        {
            get => _showUtilitiesExpenses;
            set => SetProperty(ref _showUtilitiesExpenses, value);
        }

        private bool _showSSExpenses;
        public bool ShowSSExpenses
        {
            get => _showSSExpenses;
            set => SetProperty(ref _showSSExpenses, value);
        }

        /// <summary>
        /// Sets the instruction texts and the No defaults before any draft data is read. Running
        /// NoSelectedCommand puts each of the five answers in the No state, which is what
        /// CreateOverviewDataModel reports if OnRefresh never restores them.
        /// </summary>
        public OverviewViewModel()
        {
            MealsInfo = TextSource.GetText("WHEN_YOU_GOTO_SECTION");
            TravelInstruction = TextSource.GetText("HOW_DID_TRAVEL_DESTINATION");
            TransportationInstruction = TextSource.GetText("WHAT_MODE_DID_ONSITE");

            // ModifiedTravelDates is set to No even when OnLoad does not add its row, so a
            // question that was never shown is saved as No unless OnRefresh restores Yes from the
            // draft.
            ReceiveMealAllowance.NoSelectedCommand.Execute();
            ModifiedTravelDates.NoSelectedCommand.Execute();
            UsedDependentCare.NoSelectedCommand.Execute();
            UsedPetBoardingServices.NoSelectedCommand.Execute();
            UsedPhoneFaxIntServices.NoSelectedCommand.Execute();
        }

        /// <summary>
        /// Attaches a click handler to each group that exists at this moment. Removing before
        /// adding keeps exactly one subscription per handler when the view appears more than once.
        /// A group replaced later through its setter is a new object and carries no handlers until
        /// the next ViewAppearing.
        /// </summary>
        public override void ViewAppearing()
        {
            if (TravelModes != null)
            {
                TravelModes.ButtonClicked -= TravelModes_ButtonClicked;
                TravelModes.ButtonClicked += TravelModes_ButtonClicked;
            }
            if (TransportModes != null)
            {
                TransportModes.ButtonClicked -= TransportModes_ButtonClicked;
                TransportModes.ButtonClicked += TransportModes_ButtonClicked;
            }
            if (Lodging != null)
            {
                Lodging.ButtonClicked -= Lodging_ButtonClicked;
                Lodging.ButtonClicked += Lodging_ButtonClicked;
            }

            // Groups that OnLoad does not create are skipped here while null, so their handlers
            // attach only if the group was assigned before the view appears.
            if (TravelDocs != null)
            {
                TravelDocs.ButtonClicked -= TravelDocs_ButtonClicked;
                TravelDocs.ButtonClicked += TravelDocs_ButtonClicked;
            }
            if (ForexFees != null)
            {
                ForexFees.ButtonClicked -= ForexFees_ButtonClicked;
                ForexFees.ButtonClicked += ForexFees_ButtonClicked;
            }
            if (Others != null)
            {
                Others.ButtonClicked -= Others_ButtonClicked;
                Others.ButtonClicked += Others_ButtonClicked;
            }
            if (Medical != null)
            {
                Medical.ButtonClicked -= Medical_ButtonClicked;
                Medical.ButtonClicked += Medical_ButtonClicked;
            }

            if (Sundry != null)
            {
                Sundry.ButtonClicked -= Sundry_ButtonClicked;
                Sundry.ButtonClicked += Sundry_ButtonClicked;
            }

            if (Hydro != null)
            {
                Hydro.ButtonClicked -= Hydro_ButtonClicked;
                Hydro.ButtonClicked += Hydro_ButtonClicked;
            }
            if (Phone != null)
            {
                Phone.ButtonClicked -= Phone_ButtonClicked;
                Phone.ButtonClicked += Phone_ButtonClicked;
            }
            if (OtherUS != null)
            {
                OtherUS.ButtonClicked -= OtherUS_ButtonClicked;
                OtherUS.ButtonClicked += OtherUS_ButtonClicked;
            }

            if (VEDocs != null)
            {
                VEDocs.ButtonClicked -= VEDocs_ButtonClicked;
                VEDocs.ButtonClicked += VEDocs_ButtonClicked;
            }

            if (Tdra != null)
            {
                Tdra.ButtonClicked -= Tdra_ButtonClicked;
                Tdra.ButtonClicked += Tdra_ButtonClicked;
            }

            if (SEEExpenses != null)
            {
                SEEExpenses.ButtonClicked -= SEEExpenses_ButtonClicked;
                SEEExpenses.ButtonClicked += SEEExpenses_ButtonClicked;
            }

            if (Rental != null)
            {
                Rental.ButtonClicked -= Rental_ButtonClicked;
                Rental.ButtonClicked += Rental_ButtonClicked;
            }

            if (OthersRental != null)
            {
                OthersRental.ButtonClicked -= OthersRental_ButtonClicked;
                OthersRental.ButtonClicked += OthersRental_ButtonClicked;
            }

            base.ViewAppearing();
        }

        /// <summary>
        /// This handler and the ones after it recompute IsValid from the check for their own
        /// section and ignore the clicked value. The result reflects only that section, not the
        /// others.
        /// </summary>
        private void Rental_ButtonClicked(object sender, RentalEnum e)
        {
            IsValid = RequiredRentalSelectionsMade;
        }

        private void OthersRental_ButtonClicked(object sender, OthersEnum e)
        {
            IsValid = RequiredRentalSelectionsMade;
        }

        private void SEEExpenses_ButtonClicked(object sender, SEEExpenses e)
        {
            IsValid = RequiredSEESelectionsMade;
        }

        private void VEDocs_ButtonClicked(object sender, VehicleDocumentation e)
        {
            IsValid = true;
        }

        private void Tdra_ButtonClicked(object sender, TDRA e)
        {
            IsValid = RequiredTDRASelectionsMade;
        }

        private void Sundry_ButtonClicked(object sender, Sundry e)
        {
            IsValid = RequiredSundryCostsSelectionsMade;
        }

        private void Hydro_ButtonClicked(object sender, HydroWaterGas e)
        {
            IsValid = RequiredUtilitiesSelectionsMade;
        }

        private void Phone_ButtonClicked(object sender, PhoneInternetTV e)
        {
            IsValid = RequiredUtilitiesSelectionsMade;
        }

        private void OtherUS_ButtonClicked(object sender, OtherUS e)
        {
            IsValid = RequiredUtilitiesSelectionsMade;
        }

        private void Medical_ButtonClicked(object sender, Medical e)
        {
            IsValid = RequiredForeignCostsSelectionsMade;
        }

        private void Others_ButtonClicked(object sender, ForeignCostsOthers e)
        {
            IsValid = RequiredForeignCostsSelectionsMade;
        }

        private void ForexFees_ButtonClicked(object sender, ForeignExchangeFees e)
        {
            IsValid = RequiredForeignCostsSelectionsMade;
        }

        private void TravelDocs_ButtonClicked(object sender, TransportDocuments e)
        {
            IsValid = RequiredForeignCostsSelectionsMade;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }

        /// <summary>
        /// Keeps None exclusive in the multi-select lodging group: clicking None deselects
        /// Commercial, RecreationalVehicle and Private, and clicking any of those deselects None.
        /// Example: with Commercial and Private selected, clicking None leaves only None selected.
        /// </summary>
        private void Lodging_ButtonClicked(object sender, Lodging e)
        {
            IsValid = RequiredSelectionsMade;

            if (e == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None)
            {
                foreach (var selection in Lodging.Buttons.Where(x => x.Data != ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None))
                {
                    selection.IsSelected = false;
                }
            }
            else if (e != ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None)
            {
                foreach (var selection in Lodging.Buttons.Where(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None))
                {
                    selection.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Both mode groups feed RequiredSelectionsMade, so a click in either one updates the same
        /// overall validity.
        /// </summary>
        private void TransportModes_ButtonClicked(object sender, TransportMode e)
        {
            IsValid = RequiredSelectionsMade;
        }

        private void TravelModes_ButtonClicked(object sender, TravelMode e)
        {
            IsValid = RequiredSelectionsMade;
        }

        /// <summary>
        /// Builds the page from the navigation parameter: title and instruction, visibility flags,
        /// the three groups with their buttons, and the OtherExpenses rows. Options are listed in
        /// the order of the Add calls. OnRefresh later looks up each of these buttons by value, so
        /// removing an Add here makes First throw there.
        /// </summary>
        protected override Task OnLoad()
        {
            // The draft state's LongName fills the title's format placeholder; if it is null,
            // string.Format renders it as empty text.
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");

            // Setting both the travel and transportation flags to true also sets
            // ShowTransportationOrTravelModes to true through their setters.
            ShowTravelModes = true;
            ShowTransportationModes = true;
            ShowForeignCostsExpenses = false;
            ShowRentalExpenses = false;
            ShowTDRAExpenses = false;
            ShowProgressList = false;
            ShowVehicleDocsExpenses = false;
            ShowVehicleShippingExpenses = false;
            TravelModes = new RadioGroup<TravelMode>();
            // TravelModes is created without IsMultiSelect, while transport modes and lodging are
            // set to allow several answers at once.
            TransportModes = new RadioGroup<TransportMode> { IsMultiSelect = true };
            Lodging = new RadioGroup<Lodging> { IsMultiSelect = true };

            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"), ClaimFlow.Overview.TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"), ClaimFlow.Overview.TravelMode.Pmv);
            TravelModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), ClaimFlow.Overview.TravelMode.RentalCar);

            TransportModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"), ClaimFlow.Overview.TransportMode.RentalCar);
            TransportModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"), ClaimFlow.Overview.TransportMode.Pmv);
            TransportModes.Add(TextSource.GetText("CLAIMS_PMVPASSENGER"), ClaimFlow.Overview.TransportMode.PmvPassenger);
            TransportModes.Add(TextSource.GetText("CLAIMS_TAXITITLE"), ClaimFlow.Overview.TransportMode.TaxiService);
            TransportModes.Add(TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"), ClaimFlow.Overview.TransportMode.PublicTransportation);
            TransportModes.Add(TextSource.GetText("KC_OTHERLABEL"), ClaimFlow.Overview.TransportMode.Other);

            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None);

            AskForMealAllowance = !_parameter.IsInternational;

            // The changed-dates row is added only when the draft state is a TravelDraftState whose
            // ShowModifiedTravelDates is true. Any other draft state gets only the three remaining
            // rows.
            if (_parameter?.DraftState is TravelDraftState ? (_parameter.DraftState as TravelDraftState).ShowModifiedTravelDates : false)
            {
                OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("CLAIMS_OTHERSSUBTITLEA"), YesOrNo = ModifiedTravelDates });
            }
            OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("CLAIMS_OTHERSSUBTITLEB"), YesOrNo = UsedDependentCare });
            OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("CLAIMS_OTHERSSUBTITLEC"), YesOrNo = UsedPetBoardingServices });
            OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("CLAIMS_OTHERSSUBTITLED"), YesOrNo = UsedPhoneFaxIntServices });

            ShowOtherExpenses = true;

            return base.OnLoad();
        }

        /// <summary>
        /// Copies the saved overview data from the draft state into the buttons and yes/no answers,
        /// then recomputes IsValid. When _blockRefresh is set, all of that is skipped and only the
        /// base refresh runs. The groups from OnLoad must already exist: each First call throws if
        /// no button carries its value.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            // The overview data is read fresh on every refresh, so whatever the draft state holds
            // now replaces the selections on screen.
            var overviewData = _parameter.DraftState.GetOverviewData();

            // IsSelected is written for every button, so a saved false clears a selection just as
            // a saved true sets one.
            TravelModes.Buttons.First(x => x.Data == ClaimFlow.Overview.TravelMode.CommercialTransportation).IsSelected = overviewData.IsTravelModeCommercialTransportationSelected;
            TravelModes.Buttons.First(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.TravelMode.Pmv).IsSelected = overviewData.IsTravelModePmvSelected;
            TravelModes.Buttons.First(x => x.Data == ClaimFlow.Overview.TravelMode.RentalCar).IsSelected = overviewData.IsTravelModeRentalCarSelected;

            TransportModes.Buttons.First(x => x.Data == TransportMode.RentalCar).IsSelected = overviewData.IsTransportModeRentalCarSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Pmv).IsSelected = overviewData.IsTransportModePmvSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PmvPassenger).IsSelected = overviewData.IsTransportModePmvPassengerSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.TaxiService).IsSelected = overviewData.IsTransportModeTaxiServiceSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PublicTransportation).IsSelected = overviewData.IsTransportModePublicTransportationSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Other).IsSelected = overviewData.IsTransportModeOtherSelected;

            Lodging.Buttons.First(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial).IsSelected = overviewData.IsLodgingCommercialSelected;
            Lodging.Buttons.First(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle).IsSelected = overviewData.IsLodgingRecreationalVehicleSelected;
            Lodging.Buttons.First(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private).IsSelected = overviewData.IsLodgingPrivateSelected;
            Lodging.Buttons.First(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None).IsSelected = overviewData.IsLodgingNoneSelected;

            // Each answer is replayed through its Yes or No command, the same commands the
            // constructor uses for its defaults, rather than by setting flags on the model.
            if (overviewData.IsReceiveMealAllowanceSelected)
            {
                ReceiveMealAllowance.YesSelectedCommand.Execute();
            }
            else
            {
                ReceiveMealAllowance.NoSelectedCommand.Execute();
            }

            if (overviewData.IsModifiedTravelDatesSelected)
            {
                ModifiedTravelDates.YesSelectedCommand.Execute();
            }
            else
            {
                ModifiedTravelDates.NoSelectedCommand.Execute();
            }

            if (overviewData.IsUsedDependentCareSelected)
            {
                UsedDependentCare.YesSelectedCommand.Execute();
            }
            else
            {
                UsedDependentCare.NoSelectedCommand.Execute();
            }

            if (overviewData.IsUsedPetBoardingServicesSelected)
            {
                UsedPetBoardingServices.YesSelectedCommand.Execute();
            }
            else
            {
                UsedPetBoardingServices.NoSelectedCommand.Execute();
            }

            if (overviewData.IsUsedPhoneFaxIntServicesSelected)
            {
                UsedPhoneFaxIntServices.YesSelectedCommand.Execute();
            }
            else
            {
                UsedPhoneFaxIntServices.NoSelectedCommand.Execute();
            }


            // After a refresh, only the main travel, transport and lodging rule decides validity.
            IsValid = RequiredSelectionsMade;
            return base.OnRefresh();
        }

        /// <summary>
        /// Writes the current selections to the draft without a step argument, unlike OnNext and
        /// OnBack. CreateOverviewDataModel is virtual, and a null result from it skips the write.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            var overviewData = CreateOverviewDataModel();
            if (overviewData == null)
            {
                return;
            }
            _parameter.DraftState.UpdateOverview(overviewData);
        }

        /// <summary>
        /// Rebuilds the flow from this page onward before it navigates. The pages under the current
        /// page are cleared and replaced with the GetPageSteps result, anything after the current
        /// page is dropped, and the other-expense and submit steps are appended at the root. Only
        /// then is the draft updated and saved, and the manager moved forward.
        /// </summary>
        protected override async Task OnNext()
        {
            var overviewData = CreateOverviewDataModel();
            if (overviewData == null)
            {
                return;
            }

            // Clearing first stops pages built on an earlier pass with different answers from
            // surviving; the new steps are then added fresh.
            _pageNodeManager.ClearPagesAtCurrentPage();

            var steps = GetPageSteps(overviewData);
            _pageNodeManager.AddPagesInCurrentPage(steps);
            _pageNodeManager.RemovePagesAfterCurrentPage();

            // These two steps go to the root rather than under the current page. Example: with Pmv
            // travel, Private lodging and every yes/no at No, GetPageSteps yields the
            // Pmv-to-destination page, additional fees, private lodging and one meals page, and
            // these two steps are added at the root.
            var submitViewSteps = new List<ClaimStep>();
            submitViewSteps.Add(_parameter.DraftState.GetClaimStep(typeof(OtherExpenseViewModel)));
            submitViewSteps.Add(_parameter.DraftState.GetClaimStep(SubmitClaimViewModelType));

            _pageNodeManager.AddPagesToRoot(submitViewSteps);
            _pageNodeManager.SetPagesWithFixedNumberOfChildren(_parameter.DraftState);

            try
            {
                IsBusy = true;
                // NextStep is read after the pages were rebuilt, so it reflects the new flow.
                // ClearAllExpensesFlow is called before SaveDraft, so the save includes its
                // effect.
                _parameter.DraftState.UpdateOverview(overviewData, _pageNodeManager.NextStep);
                _parameter.DraftState.ClearAllExpensesFlow();

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            catch (Exception)
            {
                // On any failure, the pages inserted under the current page and any after it are
                // removed again before the exception is rethrown.
                _pageNodeManager.ClearPagesAtCurrentPage();
                _pageNodeManager.RemovePagesAfterCurrentPage();
                throw;
            }
            finally
            {
                // IsBusy is reset whether navigation succeeded or threw.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the current answers with the previous step and moves back without rebuilding any
        /// pages, so the flow built by an earlier OnNext stays in place.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateOverview( CreateOverviewDataModel(), _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads only the three groups and the yes/no answers and does not check validity, so it
        /// can produce a model with nothing selected. Each flag is true when a selected button
        /// carries that value.
        /// </summary>
        protected virtual OverviewDataModel CreateOverviewDataModel()
        {
            OverviewDataModel result = new OverviewDataModel();

            var travelModesData = TravelModes.Buttons.Where(x => x.IsSelected);

            result.IsTravelModeCommercialTransportationSelected = travelModesData.Any(x => x.Data == ClaimFlow.Overview.TravelMode.CommercialTransportation);
            result.IsTravelModePmvSelected = travelModesData.Any(x => x.Data == ClaimFlow.Overview.TravelMode.Pmv);
            result.IsTravelModeRentalCarSelected = travelModesData.Any(x => x.Data == ClaimFlow.Overview.TravelMode.RentalCar);

            var transportModelsData = TransportModes.Buttons.Where(x => x.IsSelected);

            result.IsTransportModeRentalCarSelected = transportModelsData.Any(x => x.Data == TransportMode.RentalCar);
            result.IsTransportModePmvSelected = transportModelsData.Any(x => x.Data == TransportMode.Pmv);
            result.IsTransportModePmvPassengerSelected = transportModelsData.Any(x => x.Data == TransportMode.PmvPassenger);
            result.IsTransportModeTaxiServiceSelected = transportModelsData.Any(x => x.Data == TransportMode.TaxiService);
            result.IsTransportModePublicTransportationSelected = transportModelsData.Any(x => x.Data == TransportMode.PublicTransportation);
            result.IsTransportModeOtherSelected = transportModelsData.Any(x => x.Data == TransportMode.Other);

            var lodgingData = Lodging.Buttons.Where(x => x.IsSelected);

            result.IsLodgingCommercialSelected = lodgingData.Any(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Commercial);
            result.IsLodgingRecreationalVehicleSelected = lodgingData.Any(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.RecreationalVehicle);
            result.IsLodgingPrivateSelected = lodgingData.Any(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.Private);
            result.IsLodgingNoneSelected = lodgingData.Any(x => x.Data == ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging.None);

            // When the allowance question is not asked, a Yes left in ReceiveMealAllowance is
            // discarded. Example: an international claim whose refresh restored Yes still gives
            // IsReceiveMealAllowanceSelected false.
            if (AskForMealAllowance)
            {
                result.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                result.IsReceiveMealAllowanceSelected = false;
            }

            // These four are read whether or not their rows were shown; an unshown
            // ModifiedTravelDates stays at the constructor's No unless a refresh restored Yes.
            result.IsModifiedTravelDatesSelected = ModifiedTravelDates.IsYesSelected;
            result.IsUsedDependentCareSelected = UsedDependentCare.IsYesSelected;
            result.IsUsedPetBoardingServicesSelected = UsedPetBoardingServices.IsYesSelected;
            result.IsUsedPhoneFaxIntServicesSelected = UsedPhoneFaxIntServices.IsYesSelected;

            return result;
        }

        /// <summary>
        /// Produces the expense pages in a fixed section order: travel to destination, on-site
        /// transport, additional fees, lodging, meals, then other expenses. Within each section,
        /// pages follow the order of the if blocks. The meals section always adds one page, so the
        /// list is never empty even when every other answer is off.
        /// </summary>
        protected virtual IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            List<ClaimStep> steps = new List<ClaimStep>();

            AddStepsForHhtDitToDestination(overviewDataModel, steps);
            AddStepsForHhtDitTransportModes(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            AddStepsForHhtDitOthers(overviewDataModel, steps);
            return steps;
        }

        /// <summary>
        /// Each selected travel mode adds its own pages independently. Commercial transportation
        /// adds two, carrier type before carrier travel; Pmv and rental car add one each.
        /// </summary>
        protected void AddStepsForHhtDitToDestination(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }

            if (overviewDataModel.IsTravelModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }

            if (overviewDataModel.IsTravelModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }
        }

        /// <summary>
        /// Each selected on-site mode adds one page independently. Example: taxi and public
        /// transportation together yield two pages, taxi first.
        /// </summary>
        protected void AddStepsForHhtDitTransportModes(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTransportModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            }

            if (overviewDataModel.IsTransportModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvOnSiteExpenseViewModel)));
            }

            if (overviewDataModel.IsTransportModePmvPassengerSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            }

            if (overviewDataModel.IsTransportModeTaxiServiceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            }

            if (overviewDataModel.IsTransportModePublicTransportationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            }

            if (overviewDataModel.IsTransportModeOtherSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
            }
        }

        /// <summary>
        /// Adds at most one additional-fees page and records on the parameter whether rental car
        /// fees apply. The flag is reset first so a previous pass cannot leave it true. Rental in
        /// either group takes priority over Pmv: rental travel with Pmv on site gives one page and
        /// AddRentalCarFees true; Pmv alone gives one page and the flag stays false; neither gives
        /// no page.
        /// </summary>
        protected void AddStepsForAdditionalFees(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            _parameter.AddRentalCarFees = false;
            if (overviewDataModel.IsTravelModeRentalCarSelected || overviewDataModel.IsTransportModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                _parameter.AddRentalCarFees = true;
            }
            else if (overviewDataModel.IsTravelModePmvSelected || overviewDataModel.IsTransportModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }
        }

        /// <summary>
        /// Commercial lodging leads to the asking page when the parameter has dependents and to the
        /// expense page otherwise. None has no branch here, so selecting only None adds no lodging
        /// page.
        /// </summary>
        protected void AddStepsForLodging(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsLodgingCommercialSelected)
            {
                if (_parameter.HasDependents)
                {
                    steps.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                else
                {
                    steps.Add(_parameter.DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                }
            }

            if (overviewDataModel.IsLodgingRecreationalVehicleSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }

            if (overviewDataModel.IsLodgingPrivateSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }
        }

        /// <summary>
        /// Always adds exactly one meals page. The draft state's override sends the claim to the
        /// custom page whatever the answers; otherwise the standard page is used only when the
        /// question is asked and answered Yes. Example: a claim without IsInternational that
        /// answered Yes gets MealsAndIncViewModel; a No, or any claim whose parameter has
        /// IsInternational set, gets MealsAndIncCustomViewModel.
        /// </summary>
        protected void AddStepsForMeals(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            // TravelDraftState may be null; == true treats that as no override.
            if (TravelDraftState?.OverrideAndNavigateToCustomMeals == true)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
            }
            else if (AskForMealAllowance)
            {
                if (overviewDataModel.IsReceiveMealAllowanceSelected)
                {
                    steps.Add(_parameter.DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                }
                else
                {
                    steps.Add(_parameter.DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                }
            }
            else
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
            }
        }

        /// <summary>
        /// Each Yes among the four other-expense answers adds one page, in the same order as the
        /// OtherExpenses rows.
        /// </summary>
        protected void AddStepsForHhtDitOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsModifiedTravelDatesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ChangeFeeExpenseViewModel)));
            }

            if (overviewDataModel.IsUsedDependentCareSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
            }

            if (overviewDataModel.IsUsedPetBoardingServicesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PetBoardingViewModel)));
            }

            if (overviewDataModel.IsUsedPhoneFaxIntServicesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PhoneFaxIntViewModel)));
            }
        }
    }
}
