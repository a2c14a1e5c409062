using System.Linq;
using System.Net.Mail;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Checks of typed e-mail addresses and passwords.
    /// </summary>
    public static class DataValidationHelper
    {
        public const int PasswordMinLength = 8;

        /// <summary>
        /// A single address with a dotted domain, written without display name or spaces.
        /// </summary>
        public static bool IsEmail(this string email)
        {
            return !string.IsNullOrEmpty(email)
                && MailAddress.TryCreate(email, out var address)
                && address.Address == email
                && address.Host.Contains('.');
        }

        /// <summary>
        /// The four password rules shown on the password screens: at least eight characters, an
        /// upper-case letter, a lower-case letter and a digit.
        /// </summary>
        public static bool IsPasswordMatchPolicy(string password)
        {
            return password != null
                && password.Length >= PasswordMinLength
                && password.Any(char.IsUpper)
                && password.Any(char.IsLower)
                && password.Any(char.IsDigit);
        }
    }
}
