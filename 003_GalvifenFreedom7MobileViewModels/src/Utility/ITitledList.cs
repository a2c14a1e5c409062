using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// A section of a table with its title.
    /// </summary>
    public interface ITitledList
    {
        string ListTitle { get; }

        bool HasPagePreviewTitle { get; }
    }

    /// <summary>
    /// A section whose title carries a command, such as removing the section's entry.
    /// </summary>
    public interface IHasTitleAndCommandList
    {
        IMvxCommand Command { get; }
    }
}
