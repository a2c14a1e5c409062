using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Presentation
{
    /// <summary>
    /// Asks the presenter to close the modal the current page is shown in.
    /// </summary>
    public class CloseModalHint : MvxPresentationHint
    {
    }
}
