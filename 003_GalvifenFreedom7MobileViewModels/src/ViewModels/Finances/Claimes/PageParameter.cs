using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Navigation parameter of the claim detail pages: whether the page may edit, the object it
    /// opens (a category id, an allowance date), the allowance period and one flag.
    /// </summary>
    public class PageParameter
    {
        public bool IsEditable { get; set; }
        public object ObjId { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public bool BoolValue { get; set; }
    }
}
