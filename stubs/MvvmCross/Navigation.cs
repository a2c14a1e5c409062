// Replacement for MvvmCross (Navigation, Presenters, Views): builds view models through IoC, runs Prepare/Initialize, hands them to the registered view presenter, closes them and returns results.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    /// <summary>
    /// The view layer (the Android layer) implements this and registers it in Mvx.IoCProvider.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> Close(IMvxViewModel viewModel);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }
}

namespace MvvmCross.Views
{
    /// <summary>
    /// A view that shows one view model.
    /// </summary>
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }
}

namespace MvvmCross.Navigation.EventArguments
{
    public class NavigateEventArgs : EventArgs
    {
        public NavigateEventArgs(IMvxViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IMvxViewModel ViewModel { get; }
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        /// <summary>
        /// Only DidNavigate and DidClose exist here; MvvmCross's navigation service also raises
        /// WillNavigate, WillClose and the presentation-change events.
        /// </summary>
        event EventHandler<NavigateEventArgs> DidNavigate;
        event EventHandler<NavigateEventArgs> DidClose;

        Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<TResult> Navigate<TResult>(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);

        Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Navigate: construct (IoC), Start, Prepare, Prepare(parameter), start Initialize, show through
    /// the presenter (if one is registered), then wait for Initialize. Result navigations wait on
    /// until the view model is closed.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>> _pendingResults =
            new ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>>();

        public event EventHandler<NavigateEventArgs> DidNavigate;
        public event EventHandler<NavigateEventArgs> DidClose;

        protected virtual IMvxViewPresenter Presenter =>
            Mvx.IoCProvider.TryResolve(out IMvxViewPresenter presenter) ? presenter : null;

        protected virtual IMvxViewModel CreateViewModel(Type viewModelType)
        {
            if (!typeof(IMvxViewModel).IsAssignableFrom(viewModelType))
            {
                throw new MvxException("{0} is not a view model", viewModelType.FullName);
            }
            return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
        }

        protected virtual async Task ShowViewModel(IMvxViewModel viewModel, Action prepareParameter, IMvxBundle presentationBundle)
        {
            viewModel.Start();
            viewModel.Prepare();
            prepareParameter?.Invoke();
            var initialize = viewModel.Initialize() ?? Task.CompletedTask;
            var presenter = Presenter;
            if (presenter != null)
            {
                await presenter.Show(new MvxViewModelInstanceRequest(viewModel, presentationBundle));
            }
            await initialize;
            DidNavigate?.Invoke(this, new NavigateEventArgs(viewModel));
        }

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(CreateViewModel(typeof(TViewModel)), null, presentationBundle);
        }

        public Task Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            return ShowViewModel(viewModel, null, presentationBundle);
        }

        public Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (IMvxViewModel<TParameter>)CreateViewModel(typeof(TViewModel));
            return ShowViewModel(viewModel, () => viewModel.Prepare(param), presentationBundle);
        }

        public Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (IMvxViewModel<TParameter, TResult>)CreateViewModel(typeof(TViewModel));
            return NavigateForResult(viewModel, () => viewModel.Prepare(param), presentationBundle);
        }

        public Task<TResult> Navigate<TResult>(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            if (!(CreateViewModel(viewModelType) is IMvxViewModelResult<TResult> viewModel))
            {
                throw new MvxException("{0} does not return a {1}", viewModelType.FullName, typeof(TResult).Name);
            }
            return NavigateForResult(viewModel, null, presentationBundle);
        }

        private async Task<TResult> NavigateForResult<TResult>(IMvxViewModelResult<TResult> viewModel, Action prepareParameter, IMvxBundle presentationBundle)
        {
            var completion = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = completion;
            _pendingResults.AddOrUpdate(viewModel, completion);
            await ShowViewModel(viewModel, prepareParameter, presentationBundle);
            var result = await completion.Task;
            return result is TResult typed ? typed : default;
        }

        /// <summary>
        /// A view model that was awaited for a result and is closed without one gives default.
        /// </summary>
        public virtual async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var presenter = Presenter;
            var closed = presenter == null || await presenter.Close(viewModel);
            if (_pendingResults.TryGetValue(viewModel, out var completion))
            {
                _pendingResults.Remove(viewModel);
                completion.TrySetResult(null);
            }
            DidClose?.Invoke(this, new NavigateEventArgs(viewModel));
            return closed;
        }

        /// <summary>
        /// The view is closed first, then the waiting Navigate gets the result.
        /// </summary>
        public virtual async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            if (!_pendingResults.TryGetValue(viewModel, out var completion))
            {
                completion = viewModel.CloseCompletionSource;
            }
            _pendingResults.Remove(viewModel);
            viewModel.CloseCompletionSource = null;
            var closed = await Close(viewModel, cancellationToken);
            completion?.TrySetResult(result);
            return closed;
        }

        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default)
        {
            var presenter = Presenter;
            return presenter == null || await presenter.ChangePresentation(hint);
        }
    }
}
