/*
 * Attribute, placed at most once per field, that carries an integer Icon and a Text string.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class MenuItemAttribute : Attribute
    {
        public int Icon { get; set; }
        public string Text { get; set; }
    }
}
