/*
 * Validation kinds for dynamic fields; Required, at zero, is the only one.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    public enum DynamicFieldValidationType
    {
        Required = 0,
    }
}
