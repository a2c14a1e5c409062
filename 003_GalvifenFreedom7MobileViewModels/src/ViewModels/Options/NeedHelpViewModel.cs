/*
 * Shows the help content for a screen. Initialize awaits RefreshData, which fetches the help info
 * through the common service and puts its HtmlContent into Text. The Text setter raises a change
 * notification so that bound views redraw. Title is a fixed localized string.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options
{
    public class NeedHelpViewModel : BaseViewModel
    {
        private readonly ICommonService _commonService;
        private IMvxCommand _backCommand;

        private string _text;

        public NeedHelpViewModel(
            ICommonService commonService)
        {
            _commonService = commonService;
        }

        public string Title
        {
            get
            {
                return TextSource.GetText("ACCOUNT_NEEDHELP");
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // The notification is raised on every set, with no equality check, so a refresh
                // that returns the same content still notifies bindings.
                RaisePropertyChanged(() => Text);
            }
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            var data = await _commonService.GetNeedHelpInfo();

            Text = data.HtmlContent;
        }
    }

    /// <summary>
    /// Adds no members and behaves exactly as its base.
    /// </summary>
    public class NeedHelpRegistrationViewModel : NeedHelpViewModel
    {
        public NeedHelpRegistrationViewModel(ICommonService commonService)
            : base(commonService)
        {
        }
    }
}
