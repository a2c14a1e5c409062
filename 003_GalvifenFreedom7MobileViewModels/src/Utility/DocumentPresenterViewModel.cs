using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Base of the screens that show stored documents, receipts and reports, which they download
    /// and open themselves.
    /// </summary>
    public abstract class DocumentPresenterViewModel : BaseViewModel
    {
    }

    /// <summary>
    /// A document screen opened with a parameter.
    /// </summary>
    public abstract class DocumentPresenterViewModel<TParameter> : DocumentPresenterViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
