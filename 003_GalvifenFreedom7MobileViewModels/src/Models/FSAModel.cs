/*
 * Describes one card in a stepped flow: a title, a subtitle, the step it belongs to, step-specific
 * texts and, for a button card, the commands its button chooses between. Each constructor fills
 * only the fields its kind of card uses. SubTitle carries a different thing in each: a subtitle,
 * an amount or a button title. BtnCommand routes a tap to SubmitCommand only when the card is
 * editable and the switch is on, and to CantSubmitCommand otherwise.
 */
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class FSAModel
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public Steps Step { get; set; }
        public bool IsEditable{get;set;}
        public bool SwitchToggledOn{ get; set; }

        public string StepTwoAmountDesc { get; set; }
        public string StepTwoBalanceDesc { get; set; }
        public string BreakdownText { get; set; }
        public string MemberClaimText { get; set; }
        public string MemberClaimValue { get; set; }
        public string TPSPClaimText { get; set; }
        public string TPSPClaimValue { get; set; }

        public IMvxCommand SubmitCommand { get; set; }
        public IMvxCommand CantSubmitCommand { get; set; }

        /// <summary>
        /// A new command is built on every read, and it checks the flags at tap time, not when it
        /// is read. Both SubmitCommand and CantSubmitCommand must be assigned before the button
        /// runs. Since SwitchToggledOn starts false, a fresh card takes the CantSubmitCommand path.
        /// </summary>
        public IMvxCommand BtnCommand => new MvxCommand(() => 
        {
            if (IsEditable && SwitchToggledOn)
            {
                SubmitCommand.Execute();
            }
            else
            {
                CantSubmitCommand.Execute();
            }
        });

        /// <summary>
        /// Numbered from 1, so an unset Step (0) matches none of the members.
        /// </summary>
        public enum Steps
        {
            StepOne = 1,
            StepTwo = 2,
            StepThree = 3
        }

        public FSAModel(string title)
        {
            Title = title;
        }

        public FSAModel(string title, Steps step, string subTitle)
        {
            Title = title;
            Step = step;
            SubTitle = subTitle;
        }

        public FSAModel(string title, Steps step, 
                        string stepTwoAmount, string stepTwoAmountDesc, string stepTwoBalanceDesc)
        {
            Title = title;
            Step = step;
            SubTitle = stepTwoAmount;
            StepTwoAmountDesc = stepTwoAmountDesc;
            StepTwoBalanceDesc = stepTwoBalanceDesc;
        }

        public FSAModel(string title, Steps step,
                        string stepThreeAmount, string breakdownText,
                        string memberClaimText, string memberClaimValue,
                        string tpspClaimText, string tpspClaimValue)
        {
            Title = title;
            Step = step;
            SubTitle = stepThreeAmount;
            BreakdownText = breakdownText;
            MemberClaimText = memberClaimText;
            MemberClaimValue = memberClaimValue;
            TPSPClaimText = tpspClaimText;
            TPSPClaimValue = tpspClaimValue;
        }

        /// <summary>
        /// Only this constructor supplies the two commands that BtnCommand needs.
        /// </summary>
        public FSAModel(string title, 
                        bool isEditable, string buttonTitle, 
                        IMvxCommand submitCommand, IMvxCommand cantSubmitCommand)
        {
            Title = title;
            IsEditable = isEditable;
            SubTitle = buttonTitle;
            SubmitCommand = submitCommand;
            CantSubmitCommand = cantSubmitCommand;
        }

        public FSAModel()
        {
        }
    }
}
