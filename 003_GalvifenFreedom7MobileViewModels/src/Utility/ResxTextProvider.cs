using System.Resources;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Texts from a resource file, in the current UI culture. A name the file lacks gives null.
    /// </summary>
    public class ResxTextProvider : IMvxTextProvider
    {
        private readonly ResourceManager _resourceManager;

        public ResxTextProvider(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        /// <summary>
        /// The namespace and type keys are not used; every text is looked up by its name.
        /// </summary>
        public string GetText(string namespaceKey, string typeKey, string name)
        {
            return _resourceManager.GetString(name);
        }
    }
}
