/*
 * A plain data holder with one settable IsLoginPage flag.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    public class LoginMenuParameter
    {
        public LoginMenuParameter()
        {
        }

        public bool IsLoginPage { get; set; }
    }
}
