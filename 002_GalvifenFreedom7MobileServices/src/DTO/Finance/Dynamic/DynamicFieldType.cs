namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    /// <summary>
    /// BooleanAndTooltip (100) and Divider (101) are set apart from the 0 to 13 range of the other
    /// kinds.
    /// </summary>
    public enum DynamicFieldType
    {
        String = 0,
        Integer = 1,
        Decimal = 2,
        Date = 3,
        Boolean = 4,
        Dropdown = 5,
        StaticInstruction = 6,
        BooleanReceiptRequired = 7,
        BooleanTripPersonSelect = 8,
        BooleanRequired = 9,
        MultiSelectDropDown = 10,
        FileUpload = 11,
        SupportDates = 12,
        Amount = 13,
        BooleanAndTooltip = 100,
        Divider = 101
    }
}
