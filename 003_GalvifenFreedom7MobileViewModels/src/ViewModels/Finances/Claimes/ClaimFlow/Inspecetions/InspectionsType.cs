namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions
{
    /// <summary>
    /// The inspections of a home purchase or sale; each value is named after its flag in the draft's inspections.
    /// </summary>
    public enum InspectionsType
    {
        hibs,
        scl,
        si,
        wwp,
        ssi,
        pi,
        ti,
        hvac,
        rd,
        wb,
        wett
    }
}
