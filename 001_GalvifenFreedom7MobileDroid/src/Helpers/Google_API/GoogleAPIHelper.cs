/*
 * Builds, once, a table that maps place-type ids to readable names, by reflecting over the integer
 * constants of the Android Place class. Lookups afterwards only read that table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Google_API
{
    public static class GoogleAPIHelper
    {
        private static Dictionary<int, string> placeTypes = new Dictionary<int, string>();

        static GoogleAPIHelper()
        {
            // IsLiteral together with not IsInitOnly selects const fields. FlattenHierarchy also
            // includes constants declared on base types.
            var fieldInfoList = typeof(Android.Gms.Location.Places.Place).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Where(fi => fi.IsLiteral && !fi.IsInitOnly).ToList();
            foreach (var fieldInfo in fieldInfoList)
            {
                if (fieldInfo.Name.StartsWith("Type"))
                {
                    string _type = fieldInfo.Name.Remove(0, 4);
                    // This splits camel case: a constant named TypeCityHall loses its prefix to
                    // become CityHall, then becomes City Hall.
                    _type = Regex.Replace(_type, "([a-z])([A-Z])", "$1 $2");
                    // The constant must be an int for this cast. A repeated id makes Add throw,
                    // which fails the static constructor and every later use of the class.
                    placeTypes.Add((int)fieldInfo.GetRawConstantValue(), _type);
                }
            }
        }

        public static string GetPlaceTypeById(int typeID)
        {
            if (placeTypes.ContainsKey(typeID))
            {
                return placeTypes[typeID];
            }

            // An unknown id returns null instead of throwing.
            return null;
        }
    }
}
