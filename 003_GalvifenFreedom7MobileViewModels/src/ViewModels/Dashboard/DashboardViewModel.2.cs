using System;
using System.Windows.Input;

using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Application;
using Galvifen.Freedom7.Mobile.Services.DTO.Claim;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.EntryForm;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.LanguageModels;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.ExpenseClaims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard
{
    /// <summary>
    /// Binds one knowledge-centre item to an icon and to a tap action that either downloads its
    /// file or opens the detail page for its template.
    /// </summary>
    public class KCItemWrapper
    {
        public KCItemWrapper(DashboardViewModel dashboardViewModel, DashboardItem item, string fileName = "", string fileURL = "")
        {
            DashboardViewModel = dashboardViewModel;
            Item = item;
            FileName = fileName;
            FileURL = fileURL;
            // A null item leaves IconName null, and NavigateToOrDownloadItem would then throw on
            // Item.TemplateCode.
            if (Item != null)
                switch (Item.TemplateCode)
                {
                    case TemplaceCode.FAQ:
                        IconName = "faq";
                        break;
                    case TemplaceCode.QuickTips:
                        IconName = "quick_tips";
                        break;
                    case TemplaceCode.VIP:
                        IconName = "vip";
                        break;
                    // Any template code without a case of its own, including Factsheet, gets the
                    // factsheet icon.
                    case TemplaceCode.Factsheet:
                    default:
                        IconName = "factsheets";
                        break;
                }
        }

        public string IconName { get; set; }

        public string FileName { get; set; }

        public string FileURL { get; set; }

        public DashboardItem Item { get; set; }

        public DashboardViewModel DashboardViewModel { get; set; }

        /// <summary>
        /// A new command is built on every read of this property, so bindings that read it twice
        /// get two separate instances.
        /// </summary>
        public ICommand NavigateToOrDownloadItem =>
            new MvxAsyncCommand(async () =>
            {
                switch (Item.TemplateCode)
                {
                    case TemplaceCode.Factsheet:
                        // Only factsheets download; DownloadFile may be unset, and then the tap
                        // does nothing.
                        DashboardViewModel.DownloadFile?.Invoke(FileName, UrlConstants.GetKCDownloadLink(FileURL));
                        break;
                    case TemplaceCode.FAQ:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<FAQViewModel, KCParameter>(new KCParameter(){ ContentId = Item.Id.ToString() });
                        break;
                    case TemplaceCode.QuickTips:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<QuickTipViewModel, KCParameter>(new KCParameter() { ContentId = Item.Id.ToString() });
                        break;
                    // Any other template code matches no case, so the command completes without
                    // navigating or downloading.
                    case TemplaceCode.VIP:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<VIPViewModel, KCParameter>(new KCParameter() { ContentId = Item.Id.ToString() });
                        break;
                }
            });
    }

    public class DashboardPlanningSessionCellInfo
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public DashboardViewModel Model { get; set; }
    }
}
