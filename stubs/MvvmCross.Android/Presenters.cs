// Replacement for MvvmCross (Android layer): the presentation attributes and the view presenter that finds the view class of a view model in the app's view assemblies, starts activities (their intent carries the view model instance), shows fragments in their host activity's container and dialog fragments, and closes them again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Exceptions;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public enum MvxPopBackStack
    {
        Inclusive = FragmentManager.PopBackStackInclusive
    }

    /// <summary>
    /// The view is an activity of its own (also the default for activities).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : Attribute
    {
    }

    /// <summary>
    /// The view is a fragment shown in the view with id fragmentContentId of the activity whose view
    /// model is activityHostViewModelType (the current activity when null), added or replacing
    /// what is there, optionally on the back stack (covering the fragments of the other containers
    /// until it is popped). Animations and caching do nothing here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        /// <summary>
        /// Only the host view model type, the container id, AddToBackStack, the tag, the
        /// pop-back-stack name and flag, and AddFragment are kept. Unlike MvvmCross, whose
        /// attribute also stores the transition style, the host fragment type and the cacheable
        /// flag, this stub drops them without looking at them, so a fragment marked for a host
        /// fragment still goes into the activity's container.
        /// </summary>
        public MvxFragmentPresentationAttribute(
            Type activityHostViewModelType = null,
            int fragmentContentId = global::Android.Resource.Id.Content,
            bool addToBackStack = false,
            int enterAnimation = int.MinValue,
            int exitAnimation = int.MinValue,
            int popEnterAnimation = int.MinValue,
            int popExitAnimation = int.MinValue,
            int transitionStyle = int.MinValue,
            Type fragmentHostViewType = null,
            bool isCacheableFragment = false,
            string tag = null,
            string popBackStackImmediateName = "",
            MvxPopBackStack popBackStackImmediateFlag = MvxPopBackStack.Inclusive,
            bool addFragment = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
            Tag = tag;
            PopBackStackImmediateName = popBackStackImmediateName;
            PopBackStackImmediateFlag = popBackStackImmediateFlag;
            AddFragment = addFragment;
        }

        public Type ActivityHostViewModelType { get; set; }
        public int FragmentContentId { get; set; }
        public bool AddToBackStack { get; set; }
        public string Tag { get; set; }
        public string PopBackStackImmediateName { get; set; }
        public MvxPopBackStack PopBackStackImmediateFlag { get; set; }
        public bool AddFragment { get; set; }
        public bool NoHistory { get; set; }
        public int CustomAnimations { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    /// <summary>
    /// Keeps the view models sent to activities until the activity is created (an intent carries
    /// only the id).
    /// </summary>
    internal static class MvxViewModelRequestStore
    {
        public const string IdExtra = "MvxViewModelRequestId";

        private static readonly Dictionary<int, IMvxViewModel> Pending = new Dictionary<int, IMvxViewModel>();
        private static int _lastId;

        public static void Put(Intent intent, IMvxViewModel viewModel)
        {
            lock (Pending)
            {
                Pending[++_lastId] = viewModel;
                intent.PutExtra(IdExtra, _lastId);
            }
        }

        public static IMvxViewModel Take(Intent intent)
        {
            lock (Pending)
            {
                if (intent?.Extras?.Get(IdExtra) is int id && Pending.Remove(id, out var viewModel))
                {
                    return viewModel;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Shows a view model in the view class made for it: an MvxActivity&lt;TViewModel&gt;,
    /// MvxFragment&lt;TViewModel&gt; or MvxDialogFragment&lt;TViewModel&gt; (or a subclass) of the view
    /// assemblies. A fragment whose host activity is not shown waits until the presenter has
    /// started it.
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        private readonly IEnumerable<Assembly> _viewAssemblies;
        private readonly List<(Type HostViewModelType, Type ViewType, IMvxViewModel ViewModel)> _waitingForHost =
            new List<(Type, Type, IMvxViewModel)>();
        private readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _hintHandlers =
            new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();
        private Dictionary<Type, Type> _viewTypes;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            _viewAssemblies = androidViewAssemblies.ToList();
            AndroidHost.Shown += OnShown;
        }

        protected Activity CurrentActivity => AndroidHost.CurrentActivity;

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
        {
            lock (_hintHandlers)
            {
                _hintHandlers[typeof(THint)] = hint => action((THint)hint);
            }
        }

        public virtual Task<bool> Show(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType)
                           ?? throw new MvxException("No view found for {0} in {1}", request.ViewModelType.Name, string.Join(", ", _viewAssemblies.Select(a => a.GetName().Name)));
            var viewModel = (request as MvxViewModelInstanceRequest)?.ViewModelInstance ?? MvxViewModelLoader.Load(request.ViewModelType);
            if (typeof(Activity).IsAssignableFrom(viewType))
            {
                ShowActivity(viewType, viewModel);
            }
            else if (typeof(DialogFragment).IsAssignableFrom(viewType))
            {
                var fragment = (DialogFragment)CreateFragment(viewType, viewModel);
                fragment.Show(CurrentFragmentActivity(viewType).SupportFragmentManager, viewType.FullName);
            }
            else
            {
                ShowFragment(viewType, viewModel);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// The view class for a view model type (or for its nearest base type that has one).
        /// </summary>
        public virtual Type GetViewType(Type viewModelType)
        {
            lock (_viewAssemblies)
            {
                _viewTypes ??= _viewAssemblies
                    .SelectMany(assembly =>
                    {
                        try
                        {
                            return assembly.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(t => t != null).ToArray();
                        }
                    })
                    .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && (typeof(Activity).IsAssignableFrom(t) || typeof(Fragment).IsAssignableFrom(t)))
                    .Select(t => (View: t, ViewModel: MvxViewModelLoader.FindViewModelType(t)))
                    .Where(p => p.ViewModel != null)
                    .GroupBy(p => p.ViewModel)
                    .ToDictionary(g => g.Key, g => g.First().View);
            }
            for (var type = viewModelType; type != null; type = type.BaseType)
            {
                if (_viewTypes.TryGetValue(type, out var viewType))
                {
                    return viewType;
                }
            }
            return null;
        }

        protected virtual void ShowActivity(Type activityType, IMvxViewModel viewModel)
        {
            Context context = CurrentActivity ?? Application.Context;
            var intent = new Intent(context, activityType);
            MvxViewModelRequestStore.Put(intent, viewModel);
            if (context == null)
            {
                AndroidHost.Launch(activityType, intent);
                return;
            }
            context.StartActivity(intent);
        }

        protected virtual void ShowFragment(Type fragmentType, IMvxViewModel viewModel)
        {
            var hostViewModelType = fragmentType.GetCustomAttribute<MvxFragmentPresentationAttribute>(true)?.ActivityHostViewModelType;
            if (hostViewModelType != null && !hostViewModelType.IsInstanceOfType((CurrentActivity as IMvxView)?.ViewModel))
            {
                bool hostStarting;
                lock (_waitingForHost)
                {
                    hostStarting = _waitingForHost.Any(w => w.HostViewModelType == hostViewModelType);
                    _waitingForHost.Add((hostViewModelType, fragmentType, viewModel));
                }
                if (!hostStarting)
                {
                    var hostType = GetViewType(hostViewModelType) ?? throw new MvxException("No activity found for {0}", hostViewModelType.Name);
                    ShowActivity(hostType, MvxViewModelLoader.Load(hostViewModelType));
                }
                return;
            }
            ShowFragmentIn(CurrentFragmentActivity(fragmentType), fragmentType, viewModel);
        }

        private FragmentActivity CurrentFragmentActivity(Type fragmentType) =>
            CurrentActivity as FragmentActivity ?? throw new MvxException("No activity to show {0} in", fragmentType.Name);

        private void OnShown(object shown)
        {
            if (!(shown is FragmentActivity activity) || !(activity is IMvxView view) || view.ViewModel == null)
            {
                return;
            }
            List<(Type HostViewModelType, Type ViewType, IMvxViewModel ViewModel)> ready;
            lock (_waitingForHost)
            {
                ready = _waitingForHost.Where(w => w.HostViewModelType.IsInstanceOfType(view.ViewModel)).ToList();
                _waitingForHost.RemoveAll(ready.Contains);
            }
            foreach (var waiting in ready)
            {
                ShowFragmentIn(activity, waiting.ViewType, waiting.ViewModel);
            }
        }

        private void ShowFragmentIn(FragmentActivity host, Type fragmentType, IMvxViewModel viewModel)
        {
            var attribute = fragmentType.GetCustomAttribute<MvxFragmentPresentationAttribute>(true) ?? new MvxFragmentPresentationAttribute();
            var fragmentManager = host.SupportFragmentManager;
            if (!string.IsNullOrEmpty(attribute.PopBackStackImmediateName))
            {
                fragmentManager.PopBackStack(attribute.PopBackStackImmediateName, (int)attribute.PopBackStackImmediateFlag);
            }
            var tag = attribute.Tag ?? fragmentType.FullName;
            var transaction = fragmentManager.BeginTransaction();
            var fragment = CreateFragment(fragmentType, viewModel);
            if (attribute.AddFragment)
            {
                transaction.Add(attribute.FragmentContentId, fragment, tag);
            }
            else
            {
                transaction.Replace(attribute.FragmentContentId, fragment, tag);
            }
            if (attribute.AddToBackStack)
            {
                // The page covers the pages of the other containers until back takes it away: hidden, they are not
                // asked for the toolbar's items (Android asks only shown fragments), so its own items reach it.
                foreach (var covered in fragmentManager.Fragments.Where(f => f.Id != 0 && f.Id != attribute.FragmentContentId && !f.IsHidden))
                {
                    transaction.Hide(covered);
                }
                transaction.AddToBackStack(tag);
            }
            transaction.Commit();
        }

        private static Fragment CreateFragment(Type fragmentType, IMvxViewModel viewModel)
        {
            var fragment = (Fragment)Activator.CreateInstance(fragmentType);
            if (fragment is IMvxView view)
            {
                view.ViewModel = viewModel;
            }
            return fragment;
        }

        /// <summary>
        /// Finishes the activity showing the view model, or dismisses, pops or removes its fragment.
        /// </summary>
        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            foreach (var activity in AndroidHost.Activities.Reverse())
            {
                if ((activity as IMvxView)?.ViewModel == viewModel)
                {
                    activity.Finish();
                    return Task.FromResult(true);
                }
                var fragment = activity is FragmentActivity fragmentActivity ? FindFragment(fragmentActivity.SupportFragmentManager, viewModel) : null;
                if (fragment is DialogFragment dialog)
                {
                    dialog.Dismiss();
                }
                else if (fragment != null && fragment.GetType().GetCustomAttribute<MvxFragmentPresentationAttribute>(true)?.AddToBackStack == true)
                {
                    fragment.FragmentManager.PopBackStack(fragment.Tag, FragmentManager.PopBackStackInclusive);
                }
                else
                {
                    fragment?.FragmentManager.BeginTransaction().Remove(fragment).Commit();
                }
                if (fragment != null)
                {
                    return Task.FromResult(true);
                }
            }
            return Task.FromResult(false);
        }

        private static Fragment FindFragment(FragmentManager fragmentManager, IMvxViewModel viewModel)
        {
            foreach (var fragment in fragmentManager.Fragments)
            {
                var found = (fragment as IMvxView)?.ViewModel == viewModel ? fragment : FindFragment(fragment.ChildFragmentManager, viewModel);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the handler added for the hint's type; false (nothing changed) when there is none.
        /// </summary>
        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            Func<MvxPresentationHint, Task<bool>> handler;
            lock (_hintHandlers)
            {
                _hintHandlers.TryGetValue(hint.GetType(), out handler);
            }
            if (handler == null)
            {
                MvxLog.Info("Presentation hint not handled: " + hint.GetType().Name);
                return false;
            }
            return await handler(hint);
        }
    }
}
