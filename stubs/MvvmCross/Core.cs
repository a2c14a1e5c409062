// Replacement for MvvmCross (Core): setup bootstrapping that registers the core services and plugins, creates the app, runs its Initialize and registers the view presenter.
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.PhoneCall;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Core
{
    /// <summary>
    /// A platform setup (the Android layer) derives from this, supplies the app and the
    /// presenter and calls Initialize once; then resolves IMvxAppStart and starts it.
    /// </summary>
    public abstract class MvxSetup
    {
        /// <summary>
        /// Registers what is not registered yet: messenger, navigation, the plugin tasks (the
        /// plugins' own registration) and the binding registries. Safe to call more than once.
        /// </summary>
        public static void RegisterCoreServices()
        {
            var ioc = Mvx.IoCProvider;
            lock (ioc)
            {
                if (!ioc.CanResolve<IMvxMessenger>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
                if (!ioc.CanResolve<IMvxNavigationService>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
                if (!ioc.CanResolve<IMvxWebBrowserTask>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxWebBrowserTask, MvxWebBrowserTask>();
                if (!ioc.CanResolve<IMvxComposeEmailTask>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxComposeEmailTask, MvxComposeEmailTask>();
                if (!ioc.CanResolve<IMvxPhoneCallTask>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxPhoneCallTask, MvxPhoneCallTask>();
                if (!ioc.CanResolve<IMvxValueConverterRegistry>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxValueConverterRegistry, MvxValueConverterRegistry>();
                if (!ioc.CanResolve<IMvxTargetBindingFactoryRegistry>())
                    ioc.LazyConstructAndRegisterSingleton<IMvxTargetBindingFactoryRegistry, MvxTargetBindingFactoryRegistry>();
            }
        }

        public IMvxApplication App { get; private set; }

        public virtual void Initialize()
        {
            RegisterCoreServices();
            App = CreateApp();
            Mvx.IoCProvider.RegisterSingleton(App);
            FillValueConverters(Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>());
            FillTargetFactories(Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>());
            var presenter = CreateViewPresenter();
            if (presenter != null)
            {
                Mvx.IoCProvider.RegisterSingleton(presenter);
            }
            App.Initialize();
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual IMvxViewPresenter CreateViewPresenter() => null;

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { App.GetType().Assembly, GetType().Assembly };

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            if (registry is MvxValueConverterRegistry fillable)
            {
                foreach (var assembly in ValueConverterAssemblies)
                {
                    fillable.Fill(assembly);
                }
            }
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }
    }
}
