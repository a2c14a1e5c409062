namespace Galvifen.Freedom7.Mobile.ViewModels.Localization
{
    /// <summary>
    /// The namespace key under which the view models ask the text provider for their texts.
    /// </summary>
    public static class FreedomConstants
    {
        public const string VMNameSpace = "Galvifen.Freedom7.Mobile.ViewModels";
    }
}
