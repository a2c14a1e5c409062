using Galvifen.Freedom7.Mobile.Droid.Helpers.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Enum
{
    /// <summary>
    /// Login Navigation Menu.
    /// </summary>
    public enum LoginNavigationMenu
    {
        /// <summary>
        /// Privacy Policy.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.icon_privacypolicy, Text = "MENUFOOTER_PRIVACY")]
        PrivacyPolicy,
        /// <summary>
        /// Need help.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.icon_help, Text = "ACCOUNT_NEEDHELP")]
        NeedHelp
    }
}
