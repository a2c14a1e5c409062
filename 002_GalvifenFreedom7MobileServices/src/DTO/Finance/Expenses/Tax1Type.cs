namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    public enum Tax1Type
    {
        /// <summary>
        /// Implicit numbers: GST is 0 and HST is 1.
        /// </summary>
        GST,
        HST
    }
}
