namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    /// <summary>
    /// The mortgage and financing expenses; each value is named after its flag in the draft's mortgage and financing selection.
    /// </summary>
    public enum MortgageAndFinancingType
    {
        maf,
        mdi,
        smur,
        bfi,
        stli,
        mird,
        hea,
        mdf,
        merp
    }
}
