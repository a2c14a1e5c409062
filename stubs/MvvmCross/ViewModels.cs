// Replacement for MvvmCross (ViewModels): property-change notification, view models and their lifecycle, interactions, observable collection, application and app start, navigation requests.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public enum MvxInpcInterceptionResult
    {
        NotIntercepted,
        RaisePropertyChanged,
        DoNotRaisePropertyChanged
    }

    public interface IMvxInpcInterceptor
    {
        MvxInpcInterceptionResult Intercept(IMvxNotifyPropertyChanged sender, PropertyChangedEventArgs args);
    }

    public class MvxPropertyChangingEventArgs<T> : PropertyChangingEventArgs
    {
        public MvxPropertyChangingEventArgs(string propertyName, T newValue) : base(propertyName)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
        public bool Cancel { get; set; }
    }

    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged, INotifyPropertyChanging
    {
        bool ShouldAlwaysRaiseInpcOnUserInterfaceThread();
        void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value);
        Task RaisePropertyChanged<T>(Expression<Func<T>> property);
        Task RaisePropertyChanged(string whichProperty);
        Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs);
        bool ShouldRaisePropertyChanging();
        void ShouldRaisePropertyChanging(bool value);
        bool RaisePropertyChanging<T>(T newValue, Expression<Func<T>> property);
        bool RaisePropertyChanging<T>(T newValue, string whichProperty);
        bool RaisePropertyChanging<T>(MvxPropertyChangingEventArgs<T> changingArgs);
    }

    /// <summary>
    /// Raises PropertyChanged synchronously on the calling thread (there is no UI thread to
    /// marshal to here); the returned tasks are already complete.
    /// </summary>
    public abstract class MvxNotifyPropertyChanged : IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// This flag is stored but never read, so PropertyChanged is never marshalled. In
        /// MvvmCross, when it is true, PropertyChanged is raised through the main-thread
        /// dispatcher.
        /// </summary>
        private bool _shouldAlwaysRaiseInpcOnUserInterfaceThread = true;
        private bool _shouldRaisePropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread() => _shouldAlwaysRaiseInpcOnUserInterfaceThread;

        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value) => _shouldAlwaysRaiseInpcOnUserInterfaceThread = value;

        public bool ShouldRaisePropertyChanging() => _shouldRaisePropertyChanging;

        public void ShouldRaisePropertyChanging(bool value) => _shouldRaisePropertyChanging = value;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            return RaisePropertyChanged(this.GetPropertyNameFromExpression(property));
        }

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public virtual Task RaiseAllPropertiesChanged()
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (InterceptRaisePropertyChanged(changedArgs) != MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
            {
                PropertyChanged?.Invoke(this, changedArgs);
            }
            return Task.CompletedTask;
        }

        public bool RaisePropertyChanging<T>(T newValue, Expression<Func<T>> property)
        {
            return RaisePropertyChanging(newValue, this.GetPropertyNameFromExpression(property));
        }

        public bool RaisePropertyChanging<T>(T newValue, [CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanging(new MvxPropertyChangingEventArgs<T>(whichProperty, newValue));
        }

        /// <summary>
        /// Returns false when a handler cancelled the change.
        /// </summary>
        public virtual bool RaisePropertyChanging<T>(MvxPropertyChangingEventArgs<T> changingArgs)
        {
            if (_shouldRaisePropertyChanging)
            {
                PropertyChanging?.Invoke(this, changingArgs);
            }
            return !changingArgs.Cancel;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            if (!RaisePropertyChanging(value, propertyName))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            var interceptor = MvxSingleton<IMvxSingletonCache>.Instance?.InpcInterceptor;
            return interceptor?.Intercept(this, changedArgs) ?? MvxInpcInterceptionResult.NotIntercepted;
        }
    }

    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        /// <summary>
        /// Takes no argument here. MvvmCross's ViewDestroy has a viewFinishing flag, which its
        /// result view model checks before completing the close task.
        /// </summary>
        void ViewDestroy();
        void Start();
        void Prepare();
        Task Initialize();
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    /// <summary>
    /// Navigation calls Start, Prepare, Prepare(parameter) and Initialize; the view layer calls
    /// the View* methods.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    /// <summary>
    /// When the view goes away without a result (back key), the waiting Navigate gets default.
    /// </summary>
    public abstract class MvxViewModelResult<TResult> : MvxViewModel, IMvxViewModelResult<TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy()
        {
            CloseCompletionSource?.TrySetResult(null);
            base.ViewDestroy();
        }
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModelResult<TResult>, IMvxViewModel<TParameter, TResult>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public interface IMvxInteraction
    {
    }

    public class MvxInteraction : IMvxInteraction
    {
        public event EventHandler Requested;

        public void Raise()
        {
            Requested?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface IMvxInteraction<T>
    {
        event EventHandler<MvxValueEventArgs<T>> Requested;
    }

    public class MvxInteraction<T> : IMvxInteraction<T>
    {
        public event EventHandler<MvxValueEventArgs<T>> Requested;

        public void Raise(T request)
        {
            Requested?.Invoke(this, new MvxValueEventArgs<T>(request));
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Adds all items and raises one Reset instead of one event per item.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }
            CheckReentrancy();
            foreach (var item in items.ToList())
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// Runs a task and observes its failure (logged, never rethrown to the caller).
    /// </summary>
    public sealed class MvxNotifyTask
    {
        /// <summary>
        /// Only Task is exposed here. MvvmCross's MvxNotifyTask also raises PropertyChanged and has
        /// status properties such as IsCompleted, IsFaulted and ErrorMessage.
        /// </summary>
        private MvxNotifyTask(Task task)
        {
            Task = task;
        }

        public Task Task { get; }

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            Task task;
            try
            {
                task = asyncAction() ?? Task.CompletedTask;
            }
            catch (Exception exception)
            {
                task = Task.FromException(exception);
            }
            task.ContinueWith(t =>
            {
                var exception = t.Exception?.GetBaseException();
                MvxLog.Info("MvxNotifyTask failed: " + exception);
                onException?.Invoke(exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
            return new MvxNotifyTask(task);
        }
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle presentationBundle = null)
        {
            ViewModelType = viewModelType;
            PresentationValues = presentationBundle?.Data;
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>
    /// A request for a view model that already exists (navigation builds it before presenting).
    /// </summary>
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance, IMvxBundle presentationBundle = null)
            : base(viewModelInstance?.GetType(), presentationBundle)
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }

    public class MvxPresentationHint
    {
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>
    /// Creating the application registers it as IMvxApplication and registers the core services
    /// and plugins (the bootstrapping that MvxSetup also does).
    /// </summary>
    public class MvxApplication : IMvxApplication
    {
        public MvxApplication()
        {
            MvxSetup.RegisterCoreServices();
            Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(this);
        }

        public virtual void Initialize()
        {
        }

        protected IEnumerable<Type> CreatableTypes()
        {
            return CreatableTypes(GetType().Assembly);
        }

        protected IEnumerable<Type> CreatableTypes(Assembly assembly)
        {
            return assembly.CreatableTypes();
        }

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
        bool IsStarted { get; }
    }

    /// <summary>
    /// Start runs NavigateToFirstViewModel once and waits for it.
    /// </summary>
    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _started;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        public bool IsStarted => _started != 0;

        public void Start(object hint = null)
        {
            StartAsync(hint).GetAwaiter().GetResult();
        }

        public async Task StartAsync(object hint = null)
        {
            if (System.Threading.Interlocked.Exchange(ref _started, 1) == 1)
            {
                return;
            }
            await NavigateToFirstViewModel(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
