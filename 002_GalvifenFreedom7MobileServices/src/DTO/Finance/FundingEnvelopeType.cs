/*
 * Funding envelope kinds as ints from 0 to 7. The second enum keeps only Core and Custom, with the
 * same numbers.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance
{
    public enum FundingEnvelopeType : int
    {
        Core = 0,        
        Custom = 1,
        Personalized = 2,
        BusinessMissions = 3,
        CostCenterOrBudget = 4,
        PersonalDevelopment = 5,
        EmployeeWellBeing = 6,
        SharedCars = 7
    }

    public enum FundingEnvelopeTypeNoPersonalized : int
    {
        Core = 0,
        Custom = 1
    }
}
