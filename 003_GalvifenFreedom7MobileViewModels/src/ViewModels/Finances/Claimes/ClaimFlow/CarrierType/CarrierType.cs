namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType
{
    /// <summary>
    /// The commercial carriers a member can have travelled with.
    /// </summary>
    public enum CarrierType
    {
        Air,
        Train,
        QueenMary
    }
}
