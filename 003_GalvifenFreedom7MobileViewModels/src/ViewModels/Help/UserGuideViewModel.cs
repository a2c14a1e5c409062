/*
 * Knowledge-center page for the user guide: Initialize sets the inherited URL to the guide
 * address, which the bound view loads, and Title supplies the localized heading.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help
{
    public class UserGuideViewModel : ViewModels.KnowlegeCenter.KCViewModel
    {
        public UserGuideViewModel()
        {

        }      
        public override string Title => TextSource.GetText("MENU_USERGUIDE");
        public override async Task Initialize()
        {
            URL =  UrlConstants.UserGuideUrl ;
            await CompletedTask;
        } 
    }
}
