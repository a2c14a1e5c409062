/*
 * Displays tooltip text with a title taken from a TooltipParameter, and closes through the back
 * command. PRATooltipViewModel only forwards Prepare to the base class and adds no behaviour of
 * its own.
 */
using System;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared
{
    public class TooltipParameter
    {
        public TooltipParameter(string text, string title = null)
        {
            Text = text;
            Title = title;
        }

        public string Title { get; set; }
        public string Text { get; set; }
    }
    public class TooltipViewModel : BaseViewModel<TooltipParameter>
    {
        public string Title { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// param is dereferenced directly, so Prepare needs a non-null TooltipParameter.
        /// </summary>
        public override void Prepare(TooltipParameter param)
        {
            Text = param.Text;
            Title = param.Title;
            // A null or empty title falls back to the localized _MOBILE_INFO text.
            if (String.IsNullOrEmpty(Title))
            {
                Title = TextSource.GetText("_MOBILE_INFO");
            }
        }


        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                // A new command is built on every read, and each one closes this view model.
                return new MvxAsyncCommand(() => Navigator.Close(this));
            }
        }
    }

    public class PRATooltipViewModel : TooltipViewModel
    {
        public override void Prepare(TooltipParameter param)
        {

            base.Prepare(param);

        }
    }
}
