using System;
using System.IO;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Tells the kind of a file from its name's extension, ignoring case: the images the app
    /// accepts (jpeg, png, bmp, gif) and PDF. A null name is neither.
    /// </summary>
    public static class FileType
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        public static bool IsImage(this string fileName)
        {
            return fileName != null && ImageExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }

        public static bool IsPDF(this string fileName)
        {
            return fileName != null && string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsImageOrPDF(this string fileName)
        {
            return IsImage(fileName) || IsPDF(fileName);
        }
    }
}
