/*
 * Empty class with no members, declared as a contract type.
 */
namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public class Claim
    {
    }
}
