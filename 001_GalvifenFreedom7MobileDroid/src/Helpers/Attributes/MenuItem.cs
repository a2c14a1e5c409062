using System;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Attributes
{
    /// <summary>
    /// Menu Item.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MenuItem : Attribute
    {
        #region PROPERTIES        
        /// <summary>
        /// Icon.
        /// </summary>
        public int Icon { get; set; }
        /// <summary>
        /// Text.
        /// </summary>
        public string Text { get; set; } = string.Empty;
        #endregion
    }
}
