namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare
{
    /// <summary>
    /// Where dependent care was given.
    /// </summary>
    public enum DependentCareType
    {
        Commercial,
        Private
    }
}
