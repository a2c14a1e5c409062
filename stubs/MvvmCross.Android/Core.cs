// Replacement for MvvmCross (Android layer): the Android setup (the MvvmCross setup with the app's first-chance registrations, the Android presenter and target bindings) and the process-wide singleton that creates and runs it once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android
{
    /// <summary>
    /// The one setup of the process: the type the application registered (else the one setup
    /// class of the launching activity's assembly), created and initialized on first use.
    /// </summary>
    public static class MvxAndroidSetupSingleton
    {
        private static readonly object Gate = new object();
        private static Type _setupType;

        public static MvxAndroidSetup Instance { get; private set; }

        public static void RegisterSetupType<TMvxAndroidSetup>() where TMvxAndroidSetup : MvxAndroidSetup, new()
        {
            _setupType = typeof(TMvxAndroidSetup);
        }

        public static MvxAndroidSetup EnsureInitialized(Context context)
        {
            lock (Gate)
            {
                if (Instance == null)
                {
                    var setupType = _setupType
                                    ?? context.GetType().Assembly.GetTypes().SingleOrDefault(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract)
                                    ?? throw new MvxException("No setup registered or found for {0}", context.GetType().Assembly.GetName().Name);
                    var setup = (MvxAndroidSetup)Activator.CreateInstance(setupType);
                    setup.ApplicationContext = context.ApplicationContext;
                    // MvvmCross runs the app's initialization on a background task: what it sets in the flowing
                    // context (the culture) stays out of the UI thread's later taps.
                    Task.Run(setup.Initialize).GetAwaiter().GetResult();
                    Instance = setup;
                }
                return Instance;
            }
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>
    /// Registers the Android presenter (views found in AndroidViewAssemblies, by default the
    /// setup's own assembly) and the default Android target bindings; an app's setup overrides
    /// FillTargetFactories and FillValueConverters for its own.
    /// </summary>
    public abstract class MvxAndroidSetup : MvxSetup
    {
        public Context ApplicationContext { get; internal set; }

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        public override void Initialize()
        {
            InitializeFirstChance(Mvx.IoCProvider);
            base.Initialize();
        }

        /// <summary>
        /// Runs before the app is created: the app's setup registers its platform services here.
        /// </summary>
        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        protected override IMvxViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            MvxAndroidBindingBuilder.FillTargetFactories(registry);
            base.FillTargetFactories(registry);
        }
    }

    public abstract class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication
    {
        protected override IMvxApplication CreateApp() => Mvx.IoCProvider.IoCConstruct<TApplication>();
    }
}
