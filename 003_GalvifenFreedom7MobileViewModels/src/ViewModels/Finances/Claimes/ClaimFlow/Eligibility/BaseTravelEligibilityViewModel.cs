/*
 * Provides the shared base for the travel eligibility steps of a claim flow: a start/end travel
 * date pair plus a signed form built from attached receipts or documents. Whenever the dates or
 * the attachments change, it revalidates through the subclass's ValidateEligibility. Prepare
 * stores the flow parameter and builds the localized form text, and RefreshEligibilityFromDraft
 * copies dates and documents back from the draft's eligibility model. The date and collection
 * handlers are wired in ViewAppearing and removed in ViewDisappearing, so the automatic validation
 * runs only while the view is shown. EligibilityModel is the flat carrier read from and written to
 * the draft.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility.Constants;
using Galvifen.Freedom7.Web.Finance1Models;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    /// <summary>
    /// Subclasses supply UpdateDraftEligibility, which writes this step's answers into the draft,
    /// and ValidateEligibility, which the change handlers here call with the name of the property
    /// that changed.
    /// </summary>
    public abstract class BaseTravelEligibilityViewModel : ClaimBaseViewModel
    {
        private IDialogService _dialogService;
        private string _formHeader;
        private string _formInstructions;
        private string _formSubInstructions;
        private bool _isFormAttached;
        private string _missingFormError;

        public StartEndDateModel TravelDates { get; set; }

        /// <summary>
        /// Images (jpg, jpeg, png), PDF, and Word, Excel and PowerPoint files in both their newer
        /// and older formats.
        /// </summary>
        public override string[] AcceptedFileTypes()
        {
            return new string[] { "image/jpg", "image/jpeg", "image/png", "application/pdf", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "application/msword", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "application/vnd.ms-excel", "application/vnd.openxmlformats-officedocument.presentationml.presentation", "application/vnd.ms-powerpoint", };
        }

        public string FormHeader
        {
            get => _formHeader;
            set => SetProperty(ref _formHeader, value);
        }

        public string FormInstructions
        {
            get => _formInstructions;
            set => SetProperty(ref _formInstructions, value);
        }

        public string FormSubInstructions
        {
            get => _formSubInstructions;
            set => SetProperty(ref _formSubInstructions, value);
        }


        public bool IsFormAttached
        {
            get { return _isFormAttached; }
            // CanExecuteChanged is raised on every set, even when SetProperty finds the value
            // unchanged, so the pick command's enabled state is always re-evaluated.
            set
            {
                SetProperty(ref _isFormAttached, value);
                PickDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        public string MissingFormError
        {
            get => _missingFormError;
            set => SetProperty(ref _missingFormError, value);
        }

        /// <summary>
        /// The shown code never reassigns Form, so the CollectionChanged subscription on its
        /// AttachedReceipts stays attached to the list that receives new items.
        /// </summary>
        public ExpenseReceiptModel Form { get; private set; } = new ExpenseReceiptModel();

        public BaseTravelEligibilityViewModel(IDialogService dialogService) : base()
        {
            _dialogService = dialogService;
            TravelDates = new StartEndDateModel(_dialogService)
            {
                StartTitle = TextSource.GetText("CLAIMS_TRAVELSTARTLABEL"),
                EndTitle = TextSource.GetText("CLAIMS_TRAVELENDLABEL"),
            };
        }

        /// <summary>
        /// Requires Prepare to have set a parameter carrying a draft state, because the result is
        /// dereferenced right away.
        /// </summary>
        protected virtual EligibilityModel RefreshEligibilityFromDraft()
        {
            var res = _parameter?.DraftState?.GetEligibilityModel();

            // Only dates present in the draft overwrite TravelDates, so a date the draft lacks
            // keeps its current value.
            if (res.StartDate.HasValue)
            {
                TravelDates.StartDate = res.StartDate;
            }
            if (res.EndDate.HasValue)
            {
                TravelDates.EndDate = res.EndDate;
            }

            // Current attachments are cleared only when the draft has at least one document; a
            // null or empty list leaves them in place.
            if (res.documents != null && res.documents.Count > 0)
            {
                Form.AttachedReceipts.Clear();

                foreach (var doc in res.documents)
                {
                    Form?.AttachDocument(new DocumentItemModel
                    {
                        Filename = doc.fileName,
                        ReceiptId = doc.documentId,
                    });
                    IsFormAttached = true;
                }
            }

            // The whole model is returned so subclasses can read the fields this base ignores.
            return res;
        }

        protected override async Task UpdateDraft()
        {
            // No next step is passed, which matches the Back path in subclasses rather than the
            // Next path.
            await UpdateDraftEligibility();
        }

        protected override Task OnLoad()
        {
            return base.OnLoad();
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;

            // Each localized template gets the localized short name of the draft inserted into its
            // placeholder.
            FormHeader = String.Format(TextSource.GetText("DYNAMIC_TEXT_FORM"), ClaimDraftShortName.ShortNameToLocalizedString(TextSource));
            FormInstructions = String.Format(TextSource.GetText("DYNAMIC_PLEASE_ATTACHA_SIGNED_FORM"), ClaimDraftShortName.ShortNameToLocalizedString(TextSource));
        }


        /// <summary>
        /// Each date is reduced to its UTC calendar date and turned into a JSON string, or into
        /// "null" when the date is unset. A value late in the evening at an offset west of UTC
        /// therefore lands on the next day. The .Value reads throw if either date is missing, so
        /// this must run only after both dates are set.
        /// </summary>
        protected void UpdateClaimFlowTravelDates()
        {
            var startDateJson = JsonConvert.SerializeObject(TravelDates.StartDate?.UtcDateTime.Date.ToString());
            var endDateJson = JsonConvert.SerializeObject(TravelDates.EndDate?.UtcDateTime.Date.ToString());

            AppSettings.CurrentClaimTravelStart = startDateJson;
            AppSettings.CurrentClaimTravelEnd = endDateJson;

            _parameter.StartDate = TravelDates.StartDate.Value;
            _parameter.EndDate = TravelDates.EndDate.Value;
        }

        /// <summary>
        /// The move counts as international when either country differs from the localized name for
        /// Canada, compared in lower case. It also counts as international when either province is
        /// non-blank and, once upper-cased, is not in DomesticProvinces. For example, two Canadian
        /// countries with blank provinces give a domestic move. With no current move, both
        /// countries are null and differ from the localized name, so the result is international.
        /// </summary>
        protected void SetIsInternational()
        {
            string originProvince = AppSettings.CurrentMove?.OriginProvince ?? String.Empty;
            string destProvince = AppSettings.CurrentMove?.DestinationProvince ?? String.Empty;
            var canadaString = TextSource.GetText("COUNTRY_CANADA")?.ToLowerInvariant();
            var originCountry = AppSettings.CurrentMove?.OriginCountry.ToLowerInvariant();
            var destCountry = AppSettings.CurrentMove?.DestinationCountry.ToLowerInvariant();

            // If the country isn't Canada in either place, it's definitely international
            _parameter.IsInternational = originCountry != canadaString || destCountry != canadaString
                                    || (!String.IsNullOrWhiteSpace(originProvince) && !SharedConstants.DomesticProvinces.Contains(originProvince.ToUpperInvariant()))
                                    || (!String.IsNullOrWhiteSpace(destProvince) && !SharedConstants.DomesticProvinces.Contains(destProvince.ToUpperInvariant()));
                                    
            // The draft's domestic meal flag is kept as the inverse of the result, when a travel
            // draft exists.
            if (TravelDraftState != null) TravelDraftState.IsDomesticMealTravel = !_parameter.IsInternational;
        }

        public override void ViewAppearing()
        {
            // Handlers are attached here and detached on disappearing, so repeated appearances do
            // not stack duplicate subscriptions.
            SetupValidationTriggers();
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            TeardownValidationTriggers();
            base.ViewDisappearing();
        }

        private void SetupValidationTriggers()
        {
            TravelDates.DateChanged += StartEndDate_DateChanged;
            if (Form?.AttachedReceipts != null) Form.AttachedReceipts.CollectionChanged += Forms_CollectionChanged;
        }

        private void TeardownValidationTriggers()
        {
            TravelDates.DateChanged -= StartEndDate_DateChanged;
            if (Form?.AttachedReceipts != null) Form.AttachedReceipts.CollectionChanged -= Forms_CollectionChanged;
        }

        private void StartEndDate_DateChanged(object sender, EventArgs e)
        {
            // Validation waits until both dates exist. The rules are registered under StartDate
            // together with EndDate, so passing StartDate re-runs both date rules.
            if (TravelDates.StartDate.HasValue && TravelDates.EndDate.HasValue)
            {
                ValidateEligibility(nameof(TravelDates.StartDate));
            }
        }

        private void Forms_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The flag is recomputed from the actual list, so removing the last attachment turns
            // it back to false.
            IsFormAttached = Form?.AttachedReceipts?.Any() == true;
            ValidateEligibility(nameof(IsFormAttached));
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // This rule requires both dates. The next rule checks their order only when both are
            // present, so a missing date reports only this message.
            Validator.AddRule(nameof(TravelDates.StartDate), nameof(TravelDates.EndDate), () =>
            {
                return MvvmValidation.RuleResult.Assert(TravelDates.StartDate.HasValue && TravelDates.EndDate.HasValue,
                    TextSource.GetText("SELECT_ENTER_DATE"));
            });

            Validator.AddRule(nameof(TravelDates.StartDate), nameof(TravelDates.EndDate), () =>
            {
                // The order rule allows equal dates; it fails only when the start is strictly
                // later than the end.
                return MvvmValidation.RuleResult.Assert(TravelDates.StartDate == null || TravelDates.EndDate == null || TravelDates.StartDate <= TravelDates.EndDate,
                        TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE"));
            });
        }

        protected abstract Task UpdateDraftEligibility(ClaimStep? nextStep = null);
        protected abstract void ValidateEligibility(string propertyName);

        /// <summary>
        /// Each uploaded receipt is attached under its own id and the file name of its first page,
        /// or a null name when it has no pages. The flag is refreshed and validation re-run per
        /// item, and an empty sequence changes nothing.
        /// </summary>
        protected override void AttachDocuments(IEnumerable<ReceiptModel> documents)
        {
            foreach (var document in documents)
            {
                var receipt = new ClaimReceipt
                {
                    receiptId = document.ReceiptId,
                    fileName = document.Pages?.FirstOrDefault()?.FileName
                };

                Form?.AttachReceipt(new ReceiptItemModel
                {
                    Filename = receipt.fileName,
                    ReceiptId = receipt.receiptId
                });
                IsFormAttached = Form?.AttachedReceipts?.Any() == true;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        
        private void Validation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(e.PropertyName);
        }
        
        /// <summary>
        /// Synced upload documents use FileId as the receipt id and go through AttachDocument. The
        /// attached flag is still read from AttachedReceipts.
        /// </summary>
        protected override void AttachDocumentsByUploadSync(IEnumerable<DocumentListModel> documents)
        {
            foreach (var document in documents)
            {
                Form?.AttachDocument(new DocumentItemModel
                {
                    ReceiptId = document.FileId,
                    Filename = document.FileName
                });
                IsFormAttached = Form?.AttachedReceipts?.Any() == true;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

    }

    /// <summary>
    /// A single flat model shared by all eligibility steps, each filling just the fields it needs.
    /// FCEligibilityViewModel, for example, sets only AddressDetails. Nullable members let an
    /// unanswered question stay distinct from a false or zero answer.
    /// </summary>
    public class EligibilityModel
    {
        public DateTimeOffset? StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public List<ClaimReceipt> Receipts { get; set; }
        public List<ClaimDocument> documents { get; set; }
        public string ThirdLocation { get; set; }
        public string Destination { get; set; }
        public ClaimStep? NextStep { get; set; }
        public AddressDetails AddressDetails { get; set; }
        public bool? IsCrownPayingStorageFees { get; set; }
        public bool? HgeStorage { get; set; }
        public bool? IsOriginHomeFurnished { get; set; }
        public bool? IsDestinationHomeFurnished { get; set; }
        public DateTimeOffset? LeaveDate { get; set; }
        public DateTimeOffset? ArriveDate { get; set; }
        public DateTimeOffset? PackDate { get; set; }
        public DateTimeOffset? LoadDate { get; set; }
        public DateTimeOffset? CleanDate { get; set; }
        public DateTimeOffset? UnloadDate { get; set; }
        public DateTimeOffset? UnpackDate { get; set; }
        public DateTimeOffset? LtsStartDate { get; set; }
        public DateTimeOffset? LtsEndDate { get; set; }
        public bool ShipPmvToDest { get; set; }
        public bool RequestedAdditionalPackLoadCleanDate { get; set; }
        public bool LtsStorage { get; set; }
        public DateTimeOffset? ClosingDate { get; set; }
        public DateTimeOffset? ListAgreementDate { get; set; }
        public decimal AppraisedValue { get; set; }
        public decimal ListPrice { get; set; }
        public DateTimeOffset? PosessionDate { get; set; }
        public AddressDetails DestinationAddressDetails { get; set; }
        public AddressDetails OriginAddressDetails { get; set; }
        public List<Mobile.Services.DTO.MoveProfile.VehicleInfo> Vehicles { get; set; }
        public DateTimeOffset? AppraisalDate { get; set; }
        public DateTimeOffset? COSDate { get; set; }
        public bool ImmediateOccuppied { get; set; }
        public bool IsCoOwned { get; set; }
        public bool IncomeProducing { get; set; }
        public DateTimeOffset? WaiverSignDate { get; set; }
        public decimal AppraisalValue { get; set; }
        public decimal PercentOfResidenceOwned { get; set; }
        public decimal OccupiedAsPrincipalResidencePercent { get; set; }
        public bool? IsDepHge { get; set; }
        public string SpouseFirstName { get; set; }
        public string SpouseLastName { get; set; }
        public DateTimeOffset? SpouseDateOfBirth { get; set; }
        public string SpouseLocation { get; set; }
        public DateTimeOffset? LeaseStartDate { get; set; }
        public DateTimeOffset? LeaseEndDate { get; set; }
        public bool? IsHomeOwner { get; set; }
        /// <summary>
        /// Starts as an empty instance, unlike the other AddressDetails members, which start null.
        /// </summary>
        public AddressDetails DepHgeAddress { get; set; } = new AddressDetails();
        public string IntentionId { get; set; }
        public string DestIntentionId { get; set; }

    }
}
