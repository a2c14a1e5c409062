/*
 * Parses fixed colour values once, when the class is first used, so code can apply them without
 * reading resources.
 */
using Android.Graphics;

namespace Galvifen.Freedom7.Mobile.Droid
{
    /// <summary>
    /// Colours set from code (the same values as the colour resources they stand beside).
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// ParseColor reads a "#RRGGBB" string as a fully opaque colour. GALVIFEN_Blue and
        /// PrimaryButtonBackground parse the same string.
        /// </summary>
        public static readonly Color GALVIFEN_Blue = Color.ParseColor("#3F51B5");
        public static readonly Color GALVIFEN_Gray = Color.ParseColor("#9E9E9E");
        public static readonly Color PrimaryText = Color.ParseColor("#000000");
        public static readonly Color DisabledText = Color.ParseColor("#BDBDBD");
        public static readonly Color PrimaryButtonBackground = Color.ParseColor("#3F51B5");
        public static readonly Color DisabledButtonBackground = Color.ParseColor("#E0E0E0");
        public static readonly Color PrimaryButtonText = Color.ParseColor("#FFFFFF");
        public static readonly Color DisabledButtonText = Color.ParseColor("#616161");
    }
}
