namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance
{
    public enum FundingEnvelopeType : int
    {
        Core = 0,        
        Custom = 1,
        Personalized = 2
    }

    /// <summary>
    /// Same numbers as FundingEnvelopeType without Personalized, so casting between the two keeps
    /// their meaning.
    /// </summary>
    public enum FundingEnvelopeTypeNoPersonalized : int
    {
        Core = 0,
        Custom = 1
    }
}
