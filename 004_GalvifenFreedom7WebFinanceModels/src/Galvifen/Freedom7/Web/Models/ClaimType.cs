namespace Galvifen.Freedom7.Web.Models
{
    /// <summary>
    /// Kind of claim that decides where the expense details step goes next: Mobile and Financial
    /// claims end on the start-over summary.
    /// </summary>
    public enum ClaimType
    {
        Mobile,
        Financial
    }
}
