namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax
{
    /// <summary>
    /// The legal and tax expenses; each value is named after its flag in the draft's legal and tax selection.
    /// </summary>
    public enum LegalAndTaxType
    {
        ldf,
        afpaf,
        ti,
        ltwt,
        mltt,
        ltc,
        cs
    }
}
