/*
 * Kinds of form row, numbered upward from 30 in groups: editable, read-only and tooltip variants
 * per field type.
 */
namespace Galvifen.Freedom7.Mobile.Droid.Adapters.PRA
{
    /// <summary>
    /// View Type.
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// Later members count on by one: EditText is 31, AddressReadonly 53. Inserting a member
        /// shifts every later value.
        /// </summary>
        TextReadonly = 30,
        EditText,
        EditTextTooltip,

        RadioButton,
        RadioButtonReadonly,

        Dropdown,
        DropdownReadonly,

        Date,
        DateReadonly,

        Number,
        NumberTooltip,
        NumberReadonly,

        Decimal,
        DecimalReadonly,
        DecimalPercentageReadonly,

        ListOfDependents,
        ListofDependentsReadonly,

        ListOfVehicles,
        ListOfVehiclesReadonly,

        Switch,
        SwitchReadonly,
        SwitchTooltip,

        Address,
        AddressReadonly
    }
}
