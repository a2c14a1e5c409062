/*
 * Reads the single attribute of type TAttribute declared on an enum member, using reflection on
 * the field that backs that member.
 */
using System;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Extensions
{
    public static class EnumExtensions
    {
        public static TAttribute GetAttribute<TAttribute>(this System.Enum value) where TAttribute : Attribute
        {
            var type = value.GetType();
            var name = System.Enum.GetName(type, value);
            // Returns null when the member has no such attribute. SingleOrDefault throws if the
            // attribute is declared more than once.
            return type.GetField(name)
                .GetCustomAttributes(false)
                .OfType<TAttribute>()
                .SingleOrDefault();
        }
    }
}
