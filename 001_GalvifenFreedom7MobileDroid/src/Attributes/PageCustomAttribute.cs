using System;

namespace Galvifen.Freedom7.Mobile.Droid.Attributes
{
    /// <summary>
    /// Page Attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PageCustomAttribute : Attribute
    {
        #region CONSTANTS
        /// <summary>
        /// Class Suffix.
        /// </summary>
        public const string CLASS_SUFFIX = "Activity";
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Generic with children page.
        /// </summary>
        public bool GenericWithChildrenPage { get; set; } = false;
        #endregion
    }
}
