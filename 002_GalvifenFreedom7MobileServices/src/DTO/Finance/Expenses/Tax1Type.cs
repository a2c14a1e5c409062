namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    public enum Tax1Type
    {
        /// <summary>
        /// Implicit numbers: GST is 0 and HST is 1.
        /// </summary>
        GST,
        HST,
        /// <summary>
        /// The names the expense screen lists for numbers 0 and 1.
        /// </summary>
        Federal,
        Provincial
    }
}
