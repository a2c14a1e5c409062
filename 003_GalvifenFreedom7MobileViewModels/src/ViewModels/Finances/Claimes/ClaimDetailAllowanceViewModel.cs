/*
 * Presents a claim's meal allowances as a list of days sorted by date, with totals for the meal,
 * incidental and miscellaneous amounts, and opens a per-day view when a day is tapped. Prepare
 * subscribes to ClaimOneAllowancesMessage and stores the page parameters. OnCurrentMoveSettingInit
 * stores the current move in cpk and loads the claim through RefreshData. An edited day that comes
 * back by message replaces the matching entry in Claim, which is then passed back to the claim
 * service. The back command publishes the allowances before closing.
 * ClaimExpenseReadonlyModelWrapper formats one read-only expense or allowance line and passes
 * comment and expense views to its owning view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimExpenseReadonlyModelWrapper
    {
        readonly ClaimDetailAllowancesExpensesViewModel _viewModel;

        readonly ClaimExpenseReadonlyModel _dto;
        public ClaimExpenseReadonlyModelWrapper(ClaimDetailAllowancesExpensesViewModel viewModel, ClaimExpenseReadonlyModel dto)
        {
            _viewModel = viewModel;

            _dto = dto;
        }


        public ClaimExpenseReadonlyModel Item => _dto;

        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        /// <summary>
        /// A null or zero ExpenseId makes the line an allowance, so IsAllowance is true for both.
        /// </summary>
        public bool IsExpense => _dto.ExpenseId != null && _dto.ExpenseId.GetValueOrDefault() != 0;

        public bool IsAllowance => !IsExpense;

        public string Name => _dto.Name;

        public string Subtype => $"{TextSource.GetText("CLAIMS_COLSUBTYPE")}: {_dto.ExpenseSubTypeName}";

        public string Funding => $"{TextSource.GetText("CLAIMS_COLFUNDING")}: {_dto.FundingEnvelope.ToString()}";

        /// <summary>
        /// "#,#.##" adds group separators and rounds to at most two decimals, so 1234.567 shows as
        /// "1,234.57". A zero amount prints nothing after "CAD$ ".
        /// </summary>
        public string RequestedAmount => $"{TextSource.GetText("_MOBILE_TOTALREQUESTEDAMOUNT")}: CAD$ {_dto.RequestedAmount.ToString("#,#.##")}";

        public string EligibleAmount => $"{TextSource.GetText("_MOBILE_TOTALELIGIBLEAMOUNT")}: CAD$ {_dto.EligibleAmount.ToString("#,#.##")}";

        public bool HasComment => !string.IsNullOrEmpty(_dto.Comment);

        public string SubtypeLabel => $"{TextSource.GetText("CLAIMS_COLSUBTYPE")}:";

        public string FundingLabel => $"{TextSource.GetText("CLAIMS_COLFUNDING")}:";

        public string RequestedAmountLabel => $"{TextSource.GetText("CLAIMS_COLREQAMOUNT")}:";

        public string EligibleAmountLabel => $"{TextSource.GetText("CLAIMS_COLELIGBLEAMOUNT")}:";

        IMvxAsyncCommand _viewCommentCommand;
        /// <summary>
        /// The command is built on first read and cached. An empty or null comment makes it do
        /// nothing.
        /// </summary>
        public IMvxAsyncCommand ViewCommentCommand => _viewCommentCommand
            ?? (_viewCommentCommand = new MvxAsyncCommand(async () =>
            {
                if (string.IsNullOrEmpty(_dto.Comment))
                {
                    return;
                }
                
                await _viewModel.ViewComment(_dto.Comment);
            }));

        IMvxAsyncCommand _viewExpenseCommand;
        public IMvxAsyncCommand ViewExpenseCommand => _viewExpenseCommand
            ?? (_viewExpenseCommand = new MvxAsyncCommand(async () =>
            {
                // Only a null id is skipped here, so an ExpenseId of 0 is still passed to
                // ViewExpense even though IsExpense reads false for it.
                if (_dto.ExpenseId == null)
                {
                    return;
                }
                
                await _viewModel.ViewExpense(_dto.ExpenseId);
            }));
    }

    public class ClaimDetailAllowanceViewModel : BaseViewModel<PageParameter>
    {
        public ClaimModel Claim { get; private set; }
        private int _claimId;
        MvxSubscriptionToken _token;

        DateTimeOffset _startDate;
        DateTimeOffset _endDate;

        private List<Item> _items;
        public List<Item> Items { get { return _items; } set { this.SetProperty(ref _items, value); } }

        public bool IsEditable { get; set; }

        IClaimService _claimService;
        public IClaimService ClaimService => _claimService
            ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        public string TotalMealAmountTitle => TextSource.GetText("_MOBILE_TOTALMEALAMOUNT");

        public string TotalIncidentalAmountTitle => TextSource.GetText("_MOBILE_TOTALINCIDENTALAMOUNT");

        public string TotalMiscAllowancesTitle => TextSource.GetText("_MOBILE_TOTALMISCALLOWANCES");

        /// <summary>
        /// These totals read Claim.MealAllowances directly, so they need RefreshData to have set
        /// Claim with a non-null list. For example, two days with meal amounts 20.50 and 30 give
        /// 50.50.
        /// </summary>
        public decimal TotalMealAmount => Claim.MealAllowances.Select(s => s.MealAmount).DefaultIfEmpty().Sum();

        public decimal TotalIncidentalAmount => Claim.MealAllowances.Select(s => s.IncidentalAmount).DefaultIfEmpty().Sum();

        public decimal TotalMiscAllowances => Claim.MealAllowances.Select(s => s.MiscellaneousAmount).DefaultIfEmpty().Sum();

        public string Title => TextSource.GetText("CLAIMS_MEAL_ALLOWANCES");

        public string AllowanceTitle => TextSource.GetText("_MOBILE_MEALS_ALLOWANCE_TITLE").ToUpper();

        /// <summary>
        /// FirstOrDefault yields null when the claim has no meal allowances, so this flag then
        /// reads false; the first day's setting is taken to stand for every day.
        /// </summary>
        public bool ShowMiscellaneousAmount => Claim.MealAllowances.FirstOrDefault()?.ShowMiscellaneousAmount ?? false;

        public bool ShowIncidentalAmount => Claim.MealAllowances.FirstOrDefault()?.ShowIncidentalAmount ?? false;

        /// <summary>
        /// The getter builds a new command on every read. The allowances are published in a
        /// ClaimAllowanceMessage before Navigator.Close runs.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () =>
      {
          var claimmessage = new ClaimAllowanceMessage(this)
          {
              MealAllowances = Claim.MealAllowances
          };
          Messenger.Publish(claimmessage);
          await Navigator.Close(this);
          });

        IMvxAsyncCommand<Item> _itemClickCommand;
        public IMvxAsyncCommand<Item> ItemClickCommand => _itemClickCommand
            ?? (_itemClickCommand = new MvxAsyncCommand<Item>(async (item) =>
            {
                // The tapped day is passed to the next view model by its date, carried in ObjId,
                // together with the current editability.
                var data = new PageParameter()
                {
                    IsEditable = this.IsEditable,
                    ObjId = item.Date
                };
                await Navigator.Navigate<ClaimDetailOneAllowanceViewModel, PageParameter>(data);
            }));

        /// <summary>
        /// The message subscription is made here, before Initialize, so edits sent back from the
        /// per-day view are caught. The claim id comes from AppSettings, not from the parameter.
        /// </summary>
        public override void Prepare(PageParameter pp)
        {
            InitializeMessenger();
            IsEditable = pp.IsEditable;
            _startDate = pp.StartDate;
            _endDate = pp.EndDate;
            _claimId = AppSettings.CurrentClaimId;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        public async Task RefreshData()
        {
            // cpk must already hold the current move, which OnCurrentMoveSettingInit sets just
            // before calling this method.
            Claim = await ClaimService.GetCurrentClaim(cpk.MoveId, false);
            // If the claim has no allowance list, Items keeps its previous value. Otherwise each
            // day becomes a Select row, ordered by date.
            if (Claim.MealAllowances != null)
            {
                Items = Claim.MealAllowances.Select(s => new Item
                {
                    Date = s.Date,
                    ItemType = Utility.ItemType.Select
                }).OrderBy(s => s.Date).ToList();
            }

            // The totals, titles and flags are computed getters without setters, so a full
            // property refresh is what makes the view re-read them after Claim changes.
            RaiseAllPropertiesChanged();
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            await LaunchServAction(async () => await RefreshData(), false);
        }

        private void InitializeMessenger()
        {
            _token = Messenger.Subscribe((ClaimOneAllowancesMessage message) =>

            {
                OnMessage(message);
            });
        }

        private void OnMessage(ClaimOneAllowancesMessage message)
        {
            // The day is matched on exact Date equality, and only the first match is replaced. If
            // no day matches, FindIndex returns -1 and the indexer throws
            // ArgumentOutOfRangeException.
            var index = Claim.MealAllowances.FindIndex(m => m.Date == message.OneAllowance.Date);
            Claim.MealAllowances[index] = message.OneAllowance;
            // The updated claim goes back to the service before the view is refreshed, so that the
            // service's current claim holds the edited day.
            ClaimService.UpdateCurrentClaim(Claim);
            RaiseAllPropertiesChanged();
        }

        public override void ViewDestroy()
        {
            // The token is null if Prepare never ran. In that case there is no subscription to
            // remove.
            if (_token != null)
            {
                Messenger.Unsubscribe<ClaimOneAllowancesMessage>(_token);
            }
            base.ViewDestroy();
        }

        /// <summary>
        /// A row for one allowance day. RefreshData sets only its Date and ItemType.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public ItemType ItemType { get; set; }

            public string Title { get; set; }

            public string Text { get; set; }

            public DateTime Date { get; set; }
        }
    }
}
