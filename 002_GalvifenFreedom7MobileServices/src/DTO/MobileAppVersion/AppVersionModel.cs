namespace Galvifen.Freedom7.Mobile.Services.DTO.MobileAppVersion
{
    /// <summary>
    /// Version model. Allows to handle force updates.
    /// </summary>
    public class AppVersionModel
    {
        /// <summary>
        /// Mobile app version
        /// </summary>
        public int MobileAppVersion { get; set; }

        /// <summary>
        /// Force download
        /// </summary>
        public bool ForceDownload { get; set; }
    }
}
