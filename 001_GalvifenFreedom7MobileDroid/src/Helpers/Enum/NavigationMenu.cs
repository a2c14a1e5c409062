using Galvifen.Freedom7.Mobile.Droid.Helpers.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Enum
{
    /// <summary>
    /// Home Navigation Menu.
    /// </summary>
    public enum NavigationMenu
    {
        /// <summary>
        /// Dashboard.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Dashboard,
        /// <summary>
        /// Notifications.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Notifications,
        /// <summary>
        /// Tasks.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Tasks,
        /// <summary>
        /// Correspondences.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Correspondence,
        /// <summary>
        /// Planning Sessions.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        PlanningSessions,
        /// <summary>
        /// Recordings.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Recordings,
        /// <summary>
        /// My Relocation Policy.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        MyRelocationPolicy,
        /// <summary>
        /// Documents.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Documents,
        /// <summary>
        /// Knowledge Center.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        KnowledgeCenter,
        /// <summary>
        /// Help.
        /// </summary>
        [MenuItem(Icon = Resource.Drawable.menu_dashboard)]
        Help
    }
}
