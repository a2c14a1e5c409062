namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// What a row or menu entry is, so the view picks its cell and the view model its action.
    /// </summary>
    public enum ItemType
    {
        Undefined,
        Add,
        Advances,
        Button,
        Check,
        Checklist,
        Choice,
        Claims,
        Collection,
        Comment,
        Confirm,
        Date,
        Decimal,
        Destination,
        Document,
        DropDown,
        Edit,
        Email,
        Expenses,
        FinalStatement,
        Info,
        Label,
        Language,
        Link,
        MapDestination,
        MyBudget,
        Number,
        Origin,
        Password,
        Payments,
        Picker,
        Question,
        Read,
        Receipts,
        Select,
        Show,
        Status,
        Switch,
        Tasks,
        Text,
        Title,
        Trips
    }
}
