/*
 * A screen view model that declares only an empty constructor and adds nothing to what
 * BaseViewModel already supplies.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System.Linq.Expressions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options
{
    public class LanguageViewModel : BaseViewModel
    {
        public LanguageViewModel()
        {

        }
    }
}
