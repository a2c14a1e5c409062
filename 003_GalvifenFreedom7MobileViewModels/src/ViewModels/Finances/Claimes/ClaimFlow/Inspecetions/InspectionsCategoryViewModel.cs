/*
 * Shows a multi-select list of inspection categories for a home-expenses claim and stores the
 * user's picks in the draft. OnLoad fetches screen buttons for the current move and claim, then
 * SetCategories builds the list for an HP or HS draft: some categories are always added, others
 * only when a matching button points at web screen "b1s4". OnRefresh copies the saved Inspections
 * flags onto the buttons. OnNext and OnBack build a fresh Inspections from the buttons, write it
 * with the next or previous step, save the draft and navigate. SetCategories reads ButtonList, so
 * GetButtons is awaited before it.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Constants;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    public class InspectionsCategoryViewModel : ClaimBaseViewModel
    {

        IScreenButtonsService _dataService;
        /// <summary>
        /// The service is resolved from the MvvmCross IoC container on first access and cached in
        /// the field after that.
        /// </summary>
        public IScreenButtonsService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IScreenButtonsService>());

        /// <summary>
        /// Each button's Data holds its InspectionsType; OnRefresh and CreateInspectionsData switch
        /// on it to map buttons to Inspections flags.
        /// </summary>
        RadioGroup<InspectionsType> _claimCategoryList;
        public RadioGroup<InspectionsType> ClaimCategoryList { get => _claimCategoryList; set => SetProperty(ref _claimCategoryList, value); }

        RadioGroup<int> _progressStepList;
        /// <summary>
        /// SetCategories sets this with CreateProgressStepList(3, 4) for an HP draft and (3, 5) for
        /// an HS draft.
        /// </summary>
        public RadioGroup<int> ProgressStepList { get => _progressStepList; set => SetProperty(ref _progressStepList, value); }

        List<ScreenButton> _buttonList;
        /// <summary>
        /// Starts as an empty list in the constructor, so SetCategories can query it even before
        /// GetButtons assigns it.
        /// </summary>
        public List<ScreenButton> ButtonList { get => _buttonList; set => SetProperty(ref _buttonList, value); }

        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        public InspectionsCategoryViewModel()
        {
            ClaimCategoryList = new RadioGroup<InspectionsType>();
            // Multi-select lets each category be toggled on its own, and each selection maps to
            // one boolean-style flag in Inspections.
            ClaimCategoryList.IsMultiSelect = true;
            ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
            ButtonList = new List<ScreenButton>();
        }

        private void ClaimCategoryList_ButtonClicked(object sender, InspectionsType e)
        {
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("INSPECTIONS_TITLE");
            Instruction = TextSource.GetText("INSPECTIONS_SUBTITLE");
            await GetButtons();
            SetCategories();
            await base.OnLoad();
        }

        async Task GetButtons()
        {
            var buttonsList = await DataService.GetSessionsAsync(AppSettings.CurrentMove.MoveId, AppSettings.CurrentClaimId);
            // If the service returns null, ButtonList becomes an empty list, so SetCategories shows
            // no optional categories.
            ButtonList = buttonsList?.ToList() ?? new List<ScreenButton>();
        }

        private void SetCategories()
        {
            // Clearing first keeps repeated loads from adding the same categories twice.
            ClaimCategoryList.ClearButtons();
            // HP and HS drafts get different fixed and optional sets. Any other draft type,
            // including null, leaves the list empty and ProgressStepList unchanged.
            if (HomeExpensesDraftState is HPDraftState)
            {
                ProgressStepList = CreateProgressStepList(3, 4);

                // These six categories are always added for HP, in this display order.
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_HOME_BUILDING_TITLE"), "", InspectionsType.hibs);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_SURVEY_LOCATION_TITLE"), "", InspectionsType.scl);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_SPECIALIZED_TITLE"), "", InspectionsType.si);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_WATER_POTABILITY_TITLE"), "", InspectionsType.wwp);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_SEPTIC_SYSTEM_TITLE"), "", InspectionsType.ssi);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_PYRITE_TITLE"), "", InspectionsType.pi);

                // This is an optional category. The first button whose ButtonID matches is
                // checked, and the category is added only if that button's WebScreenID is "b1s4".
                // No match or another screen id omits it; for example, a button "HVAC" on "b1s4"
                // adds HVAC.
                if (ButtonList.Where(y => y.ButtonID == "HVAC Inspection" || y.ButtonID == "HVAC")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_HVAC_TITLE"), "", InspectionsType.hvac);

                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_TERMITE_TITLE"), "", InspectionsType.ti);

                if (ButtonList.Where(y => y.ButtonID == "Radon Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_RADON_TITLE"), "", InspectionsType.rd);

                // Either button name enables wood basement for HP.
                if (ButtonList.Where(y => y.ButtonID == "Wood Basement" || y.ButtonID == "Wood Basement Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_WOOD_BASEMENT_TITLE"), "", InspectionsType.wb);
            }
            else if (HomeExpensesDraftState is HSDraftState)
            {
                ProgressStepList = CreateProgressStepList(3, 5);

                // Only these two and pyrite are always added for HS; every other HS category
                // depends on a button.
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_HOME_BUILDING_TITLE"), "", InspectionsType.hibs);
                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_SURVEY_LOCATION_TITLE"), "", InspectionsType.scl);

                if (ButtonList.Where(y => y.ButtonID == "Wood Energy Technology Transfer")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_WOOD_ENERGY_TITLE"), "", InspectionsType.wett);

                if (ButtonList.Where(y => y.ButtonID == "Well/Water Potability")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_WATER_POTABILITY_TITLE"), "", InspectionsType.wwp);

                if (ButtonList.Where(y => y.ButtonID == "Septic System Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_SEPTIC_SYSTEM_TITLE"), "", InspectionsType.ssi);

                ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_PYRITE_TITLE"), "", InspectionsType.pi);

                if (ButtonList.Where(y => y.ButtonID == "Termite Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_TERMITE_TITLE"), "", InspectionsType.ti);

                // HS accepts only "HVAC Inspection" here, while HP also accepts "HVAC".
                if (ButtonList.Where(y => y.ButtonID == "HVAC Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_HVAC_TITLE"), "", InspectionsType.hvac);

                if (ButtonList.Where(y => y.ButtonID == "Radon Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("INSPECTIONS_RADON_TITLE"), "", InspectionsType.rd);

                // HS matches only "Wood Basement Inspection" and uses the TITLE_WOOD_BASEMENT text
                // key, unlike the HP branch.
                if (ButtonList.Where(y => y.ButtonID == "Wood Basement Inspection")?.FirstOrDefault()?.WebScreenID == "b1s4")
                    ClaimCategoryList.Add(TextSource.GetText("TITLE_WOOD_BASEMENT"), "", InspectionsType.wb);
            }
        }

        protected override Task OnRefresh()
        {
            // Each button takes its saved flag. A button whose Data matches no case keeps its
            // current selection, and categories that have no button are not touched.
            var dataModel = HomeExpensesDraftState.GetInspections();

            foreach (var item in ClaimCategoryList.Buttons)
            {
                switch (item.Data)
                {
                    case InspectionsType.hibs:
                        item.IsSelected = dataModel.hibs;
                        break;
                    case InspectionsType.scl:
                        item.IsSelected = dataModel.scl;
                        break;
                    case InspectionsType.si:
                        item.IsSelected = dataModel.si;
                        break;
                    case InspectionsType.wwp:
                        item.IsSelected = dataModel.wwp;
                        break;
                    case InspectionsType.ssi:
                        item.IsSelected = dataModel.ssi;
                        break;
                    case InspectionsType.pi:
                        item.IsSelected = dataModel.pi;
                        break;
                    case InspectionsType.ti:
                        item.IsSelected = dataModel.ti;
                        break;
                    case InspectionsType.hvac:
                        item.IsSelected = dataModel.hvac;
                        break;
                    case InspectionsType.rd:
                        item.IsSelected = dataModel.rd;
                        break;
                    case InspectionsType.wb:
                        item.IsSelected = dataModel.wb;
                        break;
                    case InspectionsType.wett:
                        item.IsSelected = dataModel.wett;
                        break;
                }
            }

            return base.OnRefresh();
        }

        /// <summary>
        /// There is no validation step: the current selection, even an empty one, is written and
        /// saved.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                var dataModel = CreateInspectionsData();

                HomeExpensesDraftState?.UpdateInspections(dataModel, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private Inspections CreateInspectionsData()
        {
            // The record starts from a new Inspections, so a category that has no button in the
            // current list keeps the object's default value, not the previously saved one. For
            // example, an HS draft without a "Radon Inspection" button on "b1s4" never sets rd
            // here.
            var inspections = new Inspections();

            foreach (var item in ClaimCategoryList.Buttons)
            {
                switch (item.Data)
                {
                    case InspectionsType.hibs:
                        inspections.hibs = item.IsSelected;
                        break;
                    case InspectionsType.scl:
                        inspections.scl = item.IsSelected;
                        break;
                    case InspectionsType.si:
                        inspections.si = item.IsSelected;
                        break;
                    case InspectionsType.wwp:
                        inspections.wwp = item.IsSelected;
                        break;
                    case InspectionsType.ssi:
                        inspections.ssi = item.IsSelected;
                        break;
                    case InspectionsType.pi:
                        inspections.pi = item.IsSelected;
                        break;
                    case InspectionsType.ti:
                        inspections.ti = item.IsSelected;
                        break;
                    case InspectionsType.hvac:
                        inspections.hvac = item.IsSelected;
                        break;
                    case InspectionsType.rd:
                        inspections.rd = item.IsSelected;
                        break;
                    case InspectionsType.wb:
                        inspections.wb = item.IsSelected;
                        break;
                    case InspectionsType.wett:
                        inspections.wett = item.IsSelected;
                        break;
                }
            }

            return inspections;
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back also records the current selection, with the previous step, before
                // saving.
                var dataModel = CreateInspectionsData();

                HomeExpensesDraftState?.UpdateInspections(dataModel, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
