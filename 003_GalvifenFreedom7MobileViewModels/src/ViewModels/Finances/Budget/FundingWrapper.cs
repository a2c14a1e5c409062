/*
 * Turns one funding envelope's claimed and limit figures into display strings and a progress value
 * for the budget screen, and handles its info button. The constructor does all the formatting
 * once. Core envelopes get fixed no-limit texts and a full bar in place of the computed ones. The
 * envelope type kept in a field drives both the labels and the info action: a dialog for Core, or
 * navigation to the budget info screen filtered to that envelope.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class FundingWrapper : MvxNotifyPropertyChanged
    {
        private IMvxLanguageBinder _textSource;
        private FundingEnvelopeType _fundingEnvelopeType;
        private IDialogService _dialogService;


        public IMvxLanguageBinder TextSource => _textSource ??= new MvxLanguageBinder();


        public string ExpensesClaimedString => TextSource.GetText("STATEMENT_EXPENSES_CLAIMED");

        public string ExpensesClaimedAmount { get; set; }

        public string TotalFundingAmount { get; set; }

        public string TotalFundingString => TextSource.GetText("STATEMENT_TOTAL_FUNDING");

        public string FundingType { get; set; }

        public bool HasNoLimit { get; set; }

        public string AvailableFunding { get; set; }

        public int ClaimedPercentage { get; set; }

        /// <summary>
        /// The claimed share as a fraction, normally 0 to 1 but above 1 when claims exceed the
        /// limit.
        /// </summary>
        public float iOSClaimedPercentage { get; set; }

        public FundingWrapper(FundingEnvelopeType fundingEnvelopeType, double claimed, double limit)
        {
            _fundingEnvelopeType = fundingEnvelopeType;
            FundingType = GetTranslatedString();

            // Available funding uses the raw figures, before they are truncated below. For limit
            // 1000 and claimed 250.456 it is 749.54, shown as "$749.54" plus the localized suffix,
            // with "N" separators from the current culture. A negative difference shows "$0.00".
            double availableFunding = TruncateToCents(limit - claimed);
            AvailableFunding = (limit - claimed < 0 ? "$0.00" : "$" + availableFunding.ToString("N")) + " " + TextSource.GetText("RECEIPTS_AVAILABLEST");

            claimed = TruncateToCents(claimed);
            limit = TruncateToCents(limit);

            // Negative amounts display as "$0.00", while ClaimedPercentage still uses the signed
            // value.
            ExpensesClaimedAmount = claimed < 0 ? "$0.00" : "$" + claimed.ToString("N");
            TotalFundingAmount = limit < 0 ? "$0.00" : "$" + limit.ToString("N");

            // With the truncated figures, 250.45 claimed of 1000 gives 25.045, which
            // Convert.ToInt32 rounds to 25. A zero limit counts as fully claimed instead of
            // dividing.
            if (limit != 0)
            {
                //Claimed*100/Limit
                ClaimedPercentage = Convert.ToInt32(100 * claimed / limit);
            }
            else
            {
                ClaimedPercentage = 100;
            }

            // Core overwrites the values computed above, so its card shows no-limit texts and a
            // full bar whatever the figures are.
            if (fundingEnvelopeType == FundingEnvelopeType.Core)
            {
                AvailableFunding = TextSource.GetText("MY_BUDGET_FUNDING_NO_LIMIT_ON_AVAILABILITY");
                TotalFundingAmount = TextSource.GetText("MY_BUDGET_FUNDING_NO_LIMIT");
                ClaimedPercentage = 100;
            }

            // Derived last so it reflects the Core override. For example, 25 becomes 0.25.
            iOSClaimedPercentage = ClaimedPercentage / 100f;
        }

        /// <summary>
        /// Cuts an amount to whole cents. The cents are rounded to six places first, so a binary
        /// floating-point error such as 8500.05 * 100 = 850004.99... does not lose a cent.
        /// </summary>
        private static double TruncateToCents(double amount) => Math.Truncate(Math.Round(amount * 100, 6)) / 100;

        public IDialogService DialogService => _dialogService ??= Mvx.IoCProvider.Resolve<IDialogService>();


        /// <summary>
        /// A new command is built on each get, and each run reads the envelope type stored by the
        /// constructor.
        /// </summary>
        public IMvxCommand InfoBtnClickCommand => new MvxAsyncCommand(async () => await InfoButtonPressedHandler());


        private string GetTranslatedString()
        {
            // Any value outside the three cases falls through to the Personalized label.
            switch (_fundingEnvelopeType)
            {
                case FundingEnvelopeType.Core:
                    return TextSource.GetText("STATEMENT_CORE");
                case FundingEnvelopeType.Custom:
                    return TextSource.GetText("STATEMENT_CUSTOM");
                case FundingEnvelopeType.Personalized:
                    return TextSource.GetText("STATEMENT_PERSONALIZED");
            }

            return TextSource.GetText("STATEMENT_PERSONALIZED");
        }

        private async Task InfoButtonPressedHandler()
        {
            MyBudgetFilterParameter parameter;
            // Core only shows an information dialog. Custom and Personalized navigate with a
            // filter naming that envelope, and any other value is treated as Personalized.
            switch (_fundingEnvelopeType)
            {
                case FundingEnvelopeType.Core:
                    DialogService.ShowInformationDialog(TextSource.GetText("_MOBILE_AMOUNTBYCLAIMS"), "OK");
                    break;
                case FundingEnvelopeType.Custom:
                    var navigationCustom = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                    parameter = new MyBudgetFilterParameter()
                    {
                        Funding = FundingEnvelopeType.Custom
                    };
                    await navigationCustom.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameter);
                    break;
                case FundingEnvelopeType.Personalized:
                default:
                    var navigationPersonalized = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
                    parameter = new MyBudgetFilterParameter()
                    {
                        Funding = FundingEnvelopeType.Personalized
                    };
                    await navigationPersonalized.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameter);
                    break;
            }
        }
    }
}
