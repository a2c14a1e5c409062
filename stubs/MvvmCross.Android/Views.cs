// Replacement for MvvmCross (Android layer): activities and fragments that hold a view model in their binding context, take the exact instance the presenter sent (or build one), and pass their lifecycle to it; the splash screen that runs the setup once and starts the app; the view pager adapter and the drawer toggle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// Finds the view model type of a view class (the type argument of its generic Mvx base) and
    /// builds view models for views that were not sent one.
    /// </summary>
    internal static class MvxViewModelLoader
    {
        private static readonly Type[] GenericViews = { typeof(MvxActivity<>), typeof(MvxFragment<>), typeof(MvxDialogFragment<>) };

        public static Type FindViewModelType(Type viewType)
        {
            for (var type = viewType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && GenericViews.Contains(type.GetGenericTypeDefinition()))
                {
                    return type.GetGenericArguments()[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the view model through IoC and runs Start, Prepare and Initialize (not awaited).
        /// </summary>
        public static IMvxViewModel Load(Type viewModelType)
        {
            if (viewModelType == null || viewModelType.IsAbstract || viewModelType.ContainsGenericParameters)
            {
                return null;
            }
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Start();
            viewModel.Prepare();
            MvxNotifyTask.Create(viewModel.Initialize);
            return viewModel;
        }
    }

    /// <summary>
    /// An activity showing a view model: the one the presenter put in its intent, else one built
    /// for its type. SetContentView(layout) inflates with bindings.
    /// </summary>
    public class MvxActivity : AppCompatActivity, IMvxView, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        public MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => ((IMvxAndroidBindingContext)BindingContext).BindingInflate(resourceId, viewGroup);

        public override void SetContentView(int layoutResID) => SetContentView(BindingInflate(layoutResID, null));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ViewModel ??= MvxViewModelRequestStore.Take(Intent) ?? MvxViewModelLoader.Load(MvxViewModelLoader.FindViewModelType(GetType()));
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        protected override void OnStart()
        {
            base.OnStart();
            ViewModel?.ViewAppearing();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy();
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }
    }

    /// <summary>
    /// The launcher: OnCreate runs the setup (once per process, see MvxAndroidSetupSingleton),
    /// OnResume starts the app's IMvxAppStart unless it has started.
    /// </summary>
    public class MvxSplashScreenActivity : MvxActivity
    {
        protected const int NoContent = 0;

        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = NoContent)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            MvxAndroidSetupSingleton.EnsureInitialized(this);
            base.OnCreate(savedInstanceState);
            if (_resourceId != NoContent)
            {
                SetContentView(_resourceId);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            TriggerFirstNavigate();
        }

        protected virtual void TriggerFirstNavigate()
        {
            if (!Mvx.IoCProvider.TryResolve(out IMvxAppStart appStart))
            {
                MvxLog.Info("No IMvxAppStart is registered: the app has no first screen");
                return;
            }
            if (!appStart.IsStarted)
            {
                appStart.Start();
            }
        }
    }

    /// <summary>
    /// Registers the app's setup type, so the splash screen's setup is the app's own.
    /// </summary>
    public class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvvmCross.Platforms.Android.Core.MvxAndroidSetup<TApplication>, new()
        where TApplication : class, IMvxApplication
    {
        public MvxAndroidApplication(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            MvxAndroidSetupSingleton.RegisterSetupType<TMvxAndroidSetup>();
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    /// <summary>
    /// What MvxFragment and MvxDialogFragment pass of their lifecycle to their view model (each of
    /// their lifecycle overrides runs its step here, which calls base): a fragment given no data
    /// context gets a view model built for its type, the view model hears of the view's creation,
    /// appearing, disappearing and destruction, and the bindings go with the fragment's view.
    /// </summary>
    internal static class MvxFragmentLifecycle
    {
        public static void OnCreate<TFragment>(TFragment fragment, Action baseOnCreate) where TFragment : IMvxView, IMvxBindingContextOwner
        {
            baseOnCreate();
            if (fragment.BindingContext.DataContext == null)
            {
                fragment.ViewModel = MvxViewModelLoader.Load(MvxViewModelLoader.FindViewModelType(fragment.GetType()));
            }
            fragment.ViewModel?.ViewCreated();
        }

        public static void OnStart(IMvxView fragment, Action baseOnStart)
        {
            baseOnStart();
            fragment.ViewModel?.ViewAppearing();
        }

        public static void OnResume(IMvxView fragment, Action baseOnResume)
        {
            baseOnResume();
            fragment.ViewModel?.ViewAppeared();
        }

        public static void OnPause(IMvxView fragment, Action baseOnPause)
        {
            fragment.ViewModel?.ViewDisappearing();
            baseOnPause();
        }

        public static void OnStop(IMvxView fragment, Action baseOnStop)
        {
            fragment.ViewModel?.ViewDisappeared();
            baseOnStop();
        }

        public static void OnDestroyView(IMvxBindingContextOwner fragment, Action baseOnDestroyView)
        {
            fragment.BindingContext.ClearAllBindings();
            baseOnDestroyView();
        }

        public static void OnDestroy(IMvxView fragment, Action baseOnDestroy)
        {
            fragment.ViewModel?.ViewDestroy();
            baseOnDestroy();
        }
    }

    /// <summary>
    /// A fragment showing a view model (set by the presenter, a pager or the app before it is
    /// added; else one built for its type). Bindings made while its view exists are cleared when
    /// the view goes.
    /// </summary>
    public class MvxFragment : Fragment, IMvxView, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        public MvxFragment()
        {
            EnsureBindingContextIsSet();
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set
            {
                DataContext = value;
                OnViewModelSet();
            }
        }

        public virtual void OnViewModelSet()
        {
        }

        /// <summary>
        /// A binding set on this fragment (TTarget is its own type or an interface of it).
        /// </summary>
        public MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>() where TTarget : class, IMvxBindingContextOwner =>
            new MvxFluentBindingDescriptionSet<TTarget, TSource>((TTarget)(object)this);

        LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => RequireActivity().LayoutInflater;

        public void EnsureBindingContextIsSet() => BindingContext ??= new MvxAndroidBindingContext(null, this);

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => ((IMvxAndroidBindingContext)BindingContext).BindingInflate(resourceId, viewGroup);

        public override void OnCreate(Bundle savedInstanceState) => MvxFragmentLifecycle.OnCreate(this, () => base.OnCreate(savedInstanceState));

        public override void OnStart() => MvxFragmentLifecycle.OnStart(this, base.OnStart);

        public override void OnResume() => MvxFragmentLifecycle.OnResume(this, base.OnResume);

        public override void OnPause() => MvxFragmentLifecycle.OnPause(this, base.OnPause);

        public override void OnStop() => MvxFragmentLifecycle.OnStop(this, base.OnStop);

        public override void OnDestroyView() => MvxFragmentLifecycle.OnDestroyView(this, base.OnDestroyView);

        public override void OnDestroy() => MvxFragmentLifecycle.OnDestroy(this, base.OnDestroy);
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }
    }

    /// <summary>
    /// A dialog fragment showing a view model (or another data context the app sets); as
    /// MvxFragment.
    /// </summary>
    public class MvxDialogFragment : DialogFragment, IMvxView, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        public MvxDialogFragment()
        {
            EnsureBindingContextIsSet();
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => RequireActivity().LayoutInflater;

        public void EnsureBindingContextIsSet() => BindingContext ??= new MvxAndroidBindingContext(null, this);

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => ((IMvxAndroidBindingContext)BindingContext).BindingInflate(resourceId, viewGroup);

        public override void OnCreate(Bundle savedInstanceState) => MvxFragmentLifecycle.OnCreate(this, () => base.OnCreate(savedInstanceState));

        public override void OnStart() => MvxFragmentLifecycle.OnStart(this, base.OnStart);

        public override void OnResume() => MvxFragmentLifecycle.OnResume(this, base.OnResume);

        public override void OnPause() => MvxFragmentLifecycle.OnPause(this, base.OnPause);

        public override void OnStop() => MvxFragmentLifecycle.OnStop(this, base.OnStop);

        public override void OnDestroyView() => MvxFragmentLifecycle.OnDestroyView(this, base.OnDestroyView);

        public override void OnDestroy() => MvxFragmentLifecycle.OnDestroy(this, base.OnDestroy);
    }

    public class MvxDialogFragment<TViewModel> : MvxDialogFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => base.ViewModel as TViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    /// <summary>
    /// One page: its title, fragment tag, fragment class and the view model request it shows.
    /// </summary>
    public class MvxViewPagerFragmentInfo
    {
        public MvxViewPagerFragmentInfo(string title, string tag, Type fragmentType, MvxViewModelRequest request)
        {
            Title = title;
            Tag = tag;
            FragmentType = fragmentType;
            Request = request;
        }

        public string Title { get; }
        public string Tag { get; }
        public Type FragmentType { get; }
        public MvxViewModelRequest Request { get; }
    }

    /// <summary>
    /// Pages made of fragments: each page's fragment is built once, given the request's view model
    /// and added to the fragment manager in the pager under the page's tag (its own, else the
    /// pager's id and the position). A page whose fragment the manager already holds with the same
    /// view model (the pager's view made again) gets that fragment back.
    /// </summary>
    public class MvxCachingFragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        private readonly FragmentManager _fragmentManager;
        private readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        public MvxCachingFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<MvxViewPagerFragmentInfo> fragments)
        {
            _fragmentManager = fragmentManager;
            FragmentsInfo = fragments;
        }

        public List<MvxViewPagerFragmentInfo> FragmentsInfo { get; }

        public override int Count => FragmentsInfo.Count;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (_fragments.TryGetValue(position, out var cached))
            {
                return cached;
            }
            var info = FragmentsInfo[position];
            var instance = (info.Request as MvxViewModelInstanceRequest)?.ViewModelInstance;
            var tag = string.IsNullOrEmpty(info.Tag) ? "android:switcher:" + container.Id + ":" + position : info.Tag;
            if (_fragmentManager.FindFragmentByTag(tag) is IMvxView kept && kept.ViewModel == instance)
            {
                return _fragments[position] = (Fragment)kept;
            }
            var fragment = (Fragment)Activator.CreateInstance(info.FragmentType);
            if (fragment is IMvxView view)
            {
                view.ViewModel = instance ?? MvxViewModelLoader.Load(info.Request?.ViewModelType);
            }
            _fragments[position] = fragment;
            _fragmentManager.BeginTransaction().Add(container.Id, fragment, tag).Commit();
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position) => new Java.Lang.String(FragmentsInfo[position].Title);
    }
}

namespace MvvmCross.Platforms.Android.Views.AppCompat
{
    /// <summary>
    /// The drawer toggle with the DrawerOpened event (the stand-in's drawer stays closed).
    /// </summary>
    public class MvxActionBarDrawerToggle : ActionBarDrawerToggle
    {
        public MvxActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
            : base(activity, drawerLayout, toolbar, openDrawerContentDescRes, closeDrawerContentDescRes)
        {
        }

        public event EventHandler DrawerOpened;
    }
}
