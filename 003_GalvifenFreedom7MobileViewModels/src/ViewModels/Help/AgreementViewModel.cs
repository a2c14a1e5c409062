/*
 * Knowledge-center page for the agreements document: Initialize points the inherited URL property
 * at the agreements address, which the bound view loads, and the back command closes the page.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help
{
    public class AgreementViewModel : ViewModels.KnowlegeCenter.KCViewModel
    {
        public override string Title => TextSource.GetText("MENU_AGREEMENTS");
        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
        public override async Task Initialize()
        {
            URL = UrlConstants.AgreementssUrl;
            await CompletedTask;
        }
    }
}
