namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    /// <summary>
    /// Number 4 and the numbers 15 to 19 are not used; Title and CheckBox start at 20.
    /// </summary>
    public enum QuestionType
    {
        Undefined = 0,
        Text = 1,
        RadioButton = 2,
        DropdownList = 3,
        Date = 5,
        ListOfDependants = 6,
        ListOfVehicles = 7,
        Number = 8,
        Decimal = 9,
        YesNoBool = 10,
        Address = 11,
        Textarea = 12,
        AddressOptional = 13,
        Currency = 14,
        Title = 20,
        CheckBox = 21,
        /// <summary>
        /// Never sent by the server: the confirmation that the app adds at the end of the PRA
        /// preview.
        /// </summary>
        PraConfirmationText = 22
    }
}
