using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Raised when an expense card of the page grows or shrinks, so the view can lay it out again.
    /// </summary>
    public interface INotifyCardHeightChanged
    {
        event EventHandler OnCardHeightChanged;
    }
}
