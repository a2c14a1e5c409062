namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    /// <summary>
    /// Possible menu options.
    /// </summary>
    public enum MenuType
    {
        /// <summary>
        /// Dashboard option.
        /// </summary>
        Dashboard,

        /// <summary>
        /// Notification option.
        /// </summary>
        Notification,

        /// <summary>
        /// Move planner option.
        /// </summary>
        MovePlanner,

        /// <summary>
        /// Task option.
        /// </summary>
        Tasks,

        /// <summary>
        /// Trips option.
        /// </summary>
        Trips,

        /// <summary>
        /// Finances option.
        /// </summary>
        Finances,

        /// <summary>
        /// Suppliers option.
        /// </summary>
        Suppliers,

        /// <summary>
        /// Destination option.
        /// </summary>
        Destination,

        /// <summary>
        /// Communication option.
        /// </summary>
        Communication,

        /// <summary>
        /// Planing sessions.
        /// </summary>
        PlanningSessions,

        /// <summary>
        /// Correspondence.
        /// </summary>
        Correspondence,

        /// <summary>
        /// Recordings.
        /// </summary>
        Recordings,

        /// <summary>
        /// Notifications option.
        /// </summary>
        Notifications,

        /// <summary>
        /// MyRelocationPolicy option.
        /// </summary>
        MyRelocationPolicy,

        /// <summary>
        /// Documents option.
        /// </summary>
        Documents,

        /// <summary>
        /// Knowledge Center option.
        /// </summary>
        KC,

        /// <summary>
        /// FactSheets option. Members take implicit values by position from zero, so this one is
        /// 16. Inserting or reordering any member above shifts every later value, which matters
        /// wherever a MenuType is stored or sent as a number.
        /// </summary>
        FactSheets,

        /// <summary>
        /// QuickTips option, value 17.
        /// </summary>
        QuickTips,

        /// <summary>
        /// VIPs option, value 18.
        /// </summary>
        VIPs,

        /// <summary>
        /// FAQs option, value 19. Help, Support and SignOut follow as 20, 21 and 22.
        /// </summary>
        FAQs,

        /// <summary>
        /// Help option.
        /// </summary>
        Help,

        /// <summary>
        /// Support option.
        /// </summary>
        Support,

        /// <summary>
        /// SignOut option.
        /// </summary>
        SignOut,

        /// <summary>
        /// SearchKC option, value 23. It is last, so appending new members after it keeps existing
        /// values stable.
        /// </summary>
        SearchKC
    }
}
