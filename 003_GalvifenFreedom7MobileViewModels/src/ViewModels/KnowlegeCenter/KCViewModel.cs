/*
 * Base types for knowledge-center pages: KCParameter carries a content id, a URL and a file name
 * between pages, KCViewModel exposes a change-notifying URL and an overridable Title, and the
 * generic variant makes subclasses implement Prepare for a reference-type parameter.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class KCParameter
    {
        public string ContentId { get; set; }
        public string URL { get; set; }
        public string FileName { get; set; }
    }
    public class KCViewModel : BaseViewModel
    {
        private string _url;

        public virtual string URL
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }

        public virtual string Title { get; }
    }
    public abstract class KCViewModel<TParameter> : KCViewModel, IMvxViewModel<TParameter> where TParameter : class
    {
        public abstract void Prepare(TParameter parameter);
    }
}
