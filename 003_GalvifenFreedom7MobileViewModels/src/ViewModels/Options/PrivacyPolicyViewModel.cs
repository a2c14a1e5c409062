/*
 * Shows the privacy policy text and lets the user leave the screen. Initialize awaits RefreshData,
 * which fetches the policy info through the common service and stores its HtmlContent in Text. The
 * Text setter raises a change notification for bound views. The back command closes this view
 * model through the navigator. The two subclasses add no members and share all of this behaviour.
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
    public class PrivacyPolicyViewModel : BaseViewModel
    {
        private readonly ICommonService _commonService;
        private IMvxCommand _backCommand;

        private string _text;

        public PrivacyPolicyViewModel(
            ICommonService commonService)
        {
            _commonService = commonService;
        }

        public string Title
        {
            get
            {
                return TextSource.GetText("MENUFOOTER_PRIVACY");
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
                // The notification is raised on every assignment, with no equality check.
                RaisePropertyChanged(() => Text);
            }
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            var data = await _commonService.GetPrivacyPolicyInfo();

            Text = data.HtmlContent;
        }

        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                // The command is built on the first read and then cached, so bindings that read
                // the property more than once get the same instance.
                return _backCommand
                       ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this)));
            }
        }
    }

    public class PrivacyPolicyLoginMenuViewModel : PrivacyPolicyViewModel
    {
        public PrivacyPolicyLoginMenuViewModel(ICommonService commonService)
            : base(commonService)
        {
        }
    }

    public class PrivacyPolicyRegistrationMenuViewModel : PrivacyPolicyViewModel
    {
        public PrivacyPolicyRegistrationMenuViewModel(ICommonService commonService)
            : base(commonService)
        {
        }
    }
}
