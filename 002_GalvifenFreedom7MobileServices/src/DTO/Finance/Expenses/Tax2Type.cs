namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses
{
    public enum Tax2Type
    {
        /// <summary>
        /// Implicit numbers: PST is 0 and QST is 1.
        /// </summary>
        PST,
        QST,
        /// <summary>
        /// The names the expense screen lists for numbers 0 and 1.
        /// </summary>
        Federal,
        Provincial
    }
}
