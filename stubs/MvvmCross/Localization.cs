// Replacement for MvvmCross (Localization): the language binder that looks texts up in the IMvxTextProvider registered in Mvx.IoCProvider.
using MvvmCross.Exceptions;

namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
    }

    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);

        /// <summary>
        /// The text with the arguments put in its {0}, {1}... places.
        /// </summary>
        string GetText(string entryKey, params object[] args);
    }

    /// <summary>
    /// Asks the registered text provider on every call, so a provider registered (or replaced)
    /// after the binder was made is used.
    /// </summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName = null, string typeName = null)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        public virtual string GetText(string entryKey)
        {
            if (!Mvx.IoCProvider.TryResolve(out IMvxTextProvider textProvider))
            {
                throw new MvxException("No IMvxTextProvider is registered; texts cannot be looked up (key {0})", entryKey);
            }
            return textProvider.GetText(_namespaceName, _typeName, entryKey);
        }

        public virtual string GetText(string entryKey, params object[] args)
        {
            return string.Format(GetText(entryKey), args);
        }
    }
}
