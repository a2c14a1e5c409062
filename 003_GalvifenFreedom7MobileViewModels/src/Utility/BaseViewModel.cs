using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.Settings;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Marks the app's view models for views that need more than IMvxViewModel.
    /// </summary>
    public interface IBaseViewModel
    {
    }

    /// <summary>
    /// The error a view shows after a failed service call: Key is the title, Value the message.
    /// </summary>
    public interface IServerErrorModel
    {
        KeyValuePair<string, string> ServiceError { get; set; }
    }

    /// <summary>
    /// Runs service calls for the child models it owns, with its busy and error state.
    /// </summary>
    public interface IServicesOwner
    {
        Task LaunchServAction<T1>(Func<T1, Task> action, T1 arg1, bool showLoaderIndicator = true);
    }

    /// <summary>
    /// Base of the app's view models: busy and service-error state for the views, validation rules
    /// and errors, texts, and hooks that follow the current move and language settings.
    /// </summary>
    public abstract partial class BaseViewModel : MvxViewModel, IBaseViewModel, IServerErrorModel, IValidatorOwner, IServicesOwner
    {
        private bool _isBusy;
        private bool _isValid;
        private bool _serviceSucceeded = true;
        private KeyValuePair<string, string> _serviceError;

        public static IMvxNavigationService Navigator => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        public static IMvxMessenger Messenger => Mvx.IoCProvider.Resolve<IMvxMessenger>();

        public static Task CompletedTask => Task.CompletedTask;

        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public ValidationHelper Validator { get; } = new ValidationHelper();

        public ObservableDictionary<string, string> ValidationErrors { get; } = new ObservableDictionary<string, string>();

        /// <summary>
        /// The current move as last read from AppSettings, by MonitorAppSettings or by the view
        /// model itself.
        /// </summary>
        protected MoveChooserItem cpk;

        public MoveChooserItem CurrentMoveSetting => cpk;

        /// <summary>
        /// Backing field of the CurrentMove property that screens showing the move declare.
        /// </summary>
        protected MoveChooserItem _currentMove;

        /// <summary>
        /// The rules are added here, before the derived constructor body runs, so they may only
        /// read the view model's state inside their delegates.
        /// </summary>
        protected BaseViewModel()
        {
            AddValidationRules();
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public virtual bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        /// <summary>
        /// False after the last LaunchServAction call failed; true until then.
        /// </summary>
        public bool ServiceSucceeded
        {
            get => _serviceSucceeded;
            set => SetProperty(ref _serviceSucceeded, value);
        }

        /// <summary>
        /// Raised on every set, so the same error set twice is shown twice.
        /// </summary>
        public KeyValuePair<string, string> ServiceError
        {
            get => _serviceError;
            set
            {
                _serviceError = value;
                RaisePropertyChanged(() => ServiceError);
            }
        }

        /// <summary>
        /// Where the screen goes after its call; see Router.
        /// </summary>
        public NextRouting NextRoute { get; set; }

        /// <summary>
        /// The validation error shown as a popup after Validate; none unless a view model chooses
        /// one, since the rows show their own errors.
        /// </summary>
        public virtual KeyValuePair<string, string> PopupValidationError => default(KeyValuePair<string, string>);

        public virtual void AddValidationRules()
        {
        }

        /// <summary>
        /// Runs every rule and replaces ValidationErrors with the result, one message per target;
        /// IsValid follows the result.
        /// </summary>
        public virtual bool Validate()
        {
            var result = Validator.ValidateAll();
            IsValid = result.IsValid;
            ValidationErrors.Clear();
            foreach (var error in result.AsDictionary())
            {
                ValidationErrors.Add(error.Key, error.Value);
            }
            RaisePropertyChanged(() => PopupValidationError);
            return result.IsValid;
        }

        /// <summary>
        /// Validates as the screen's Validate does (its rows show their errors) and gives the
        /// result.
        /// </summary>
        public ValidationResult ValidateAsync()
        {
            Validate();
            return Validator.ValidateAll();
        }

        private readonly HashSet<string> _requiredProperties = new HashSet<string>();

        /// <summary>
        /// Makes the property required, with its own "_MOBILE_{NAME}REQUIRED" message; a property
        /// is made required once, however often this is called.
        /// </summary>
        protected void AddValidationFor(Expression<Func<object>> property)
        {
            var body = property.Body is UnaryExpression convert ? convert.Operand : property.Body;
            var name = ((MemberExpression)body).Member.Name;
            if (_requiredProperties.Add(name))
            {
                Validator.AddRequiredRule(property, TextSource.GetText("_MOBILE_" + name.ToUpperInvariant() + "REQUIRED"));
            }
        }

        /// <summary>
        /// A field that has a value again loses its error; an empty value keeps it.
        /// </summary>
        public void RemoveValidationError(object value, [CallerMemberName] string propertyName = null)
        {
            if (value is string text ? !string.IsNullOrEmpty(text) : value != null)
            {
                ValidationErrors.Remove(propertyName);
            }
        }

        protected void ClearServiceError()
        {
            ServiceError = default(KeyValuePair<string, string>);
        }

        /// <summary>
        /// Runs a service call: the loader shows while it runs, and a failure is kept in
        /// ServiceError (the exception's title and message) instead of being thrown.
        /// </summary>
        public async Task LaunchServAction(Func<Task> action, bool showLoaderIndicator = true)
        {
            await LaunchServAction(async () =>
            {
                await action();
                return true;
            }, showLoaderIndicator);
        }

        /// <summary>
        /// As above; the call's result, or default when it failed.
        /// </summary>
        public async Task<T> LaunchServAction<T>(Func<Task<T>> action, bool showLoaderIndicator = true)
        {
            if (showLoaderIndicator)
            {
                IsBusy = true;
            }
            try
            {
                var result = await action();
                ServiceSucceeded = true;
                return result;
            }
            catch (Exception ex)
            {
                ServiceSucceeded = false;
                ServiceError = new KeyValuePair<string, string>((ex as TitledErrorException)?.Title ?? ex.GetType().Name, ex.Message);
                return default(T);
            }
            finally
            {
                if (showLoaderIndicator)
                {
                    IsBusy = false;
                }
            }
        }

        public Task LaunchServAction<T1>(Func<T1, Task> action, T1 arg1, bool showLoaderIndicator = true)
        {
            return LaunchServAction(() => action(arg1), showLoaderIndicator);
        }

        public Task LaunchServAction<T1, T2, T3>(Func<T1, T2, T3, Task> action, T1 arg1, T2 arg2, T3 arg3, bool showLoaderIndicator = true)
        {
            return LaunchServAction(() => action(arg1, arg2, arg3), showLoaderIndicator);
        }

        public Task LaunchServAction<T1, T2, T3, T4>(Func<T1, T2, T3, T4, Task> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, bool showLoaderIndicator = true)
        {
            return LaunchServAction(() => action(arg1, arg2, arg3, arg4), showLoaderIndicator);
        }

        /// <summary>
        /// Runs a screen action; a failure is kept in ServiceError as for a service call.
        /// </summary>
        public void LaunchAction(Action action)
        {
            _ = LaunchServAction(() =>
            {
                action();
                return CompletedTask;
            }, false);
        }

        public void LaunchAction<T>(Action<T> action, T arg) => LaunchAction(() => action(arg));

        /// <summary>
        /// Follows the current move and language settings from now until the view is destroyed.
        /// With initCurrentMoveSetting the current move is read and OnCurrentMoveSettingInit runs
        /// at once.
        /// </summary>
        protected async Task MonitorAppSettings(bool initCurrentMoveSetting = true)
        {
            CrossSettings.Current.Changed -= OnAppSettingsChanged;
            CrossSettings.Current.Changed += OnAppSettingsChanged;

            if (initCurrentMoveSetting)
            {
                cpk = AppSettings.CurrentMove;
                await OnCurrentMoveSettingInit();
            }
        }

        private async void OnAppSettingsChanged(object sender, SettingChangeEventArgs e)
        {
            if (e.Key == AppSettings.CurrentMoveKey)
            {
                cpk = AppSettings.CurrentMove;
                await LaunchServAction(OnCurrentMoveSettingChanged, false);
            }
            else if (e.Key == AppSettings.CurrentLanguageKey)
            {
                await LaunchServAction(OnCurrentLanguageChanged, false);
            }
        }

        protected virtual Task OnCurrentMoveSettingInit() => CompletedTask;

        protected virtual Task OnCurrentMoveSettingChanged() => OnCurrentMoveSettingInit();

        protected virtual Task OnCurrentLanguageChanged() => CompletedTask;

        public override void ViewDestroy()
        {
            CrossSettings.Current.Changed -= OnAppSettingsChanged;
            base.ViewDestroy();
        }

        /// <summary>
        /// A one-button dialog; okAction runs when it is confirmed. The task does not wait for it.
        /// </summary>
        protected Task ShowAlertDialog(string title, string message, string okText, Action okAction = null)
        {
            Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialog(title, message, okText, null, okAction);
            return CompletedTask;
        }

        protected void ShowConfirmDialog(string title, string message, string okText, string cancelText, Action okAction)
        {
            Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialog(title, message, okText, cancelText, okAction);
        }

        /// <summary>
        /// Drops the stored tokens and opens sign-in, which shows the message. A message is also
        /// tracked as the reason.
        /// </summary>
        public Task LogOut(string message = null, bool isTokenExpired = false)
        {
            if (message != null)
            {
                Analytics.TrackEvent($"ExceptionLogout: {GetType().Name} {message}");
            }
            Mvx.IoCProvider.Resolve<IAuthTokenStorageService>().RemoveAccessTokens();

            return Navigator.Navigate<LoginViewModel, LoginParameter>(new LoginParameter
            {
                IsTokenExpired = isTokenExpired,
                Message = message
            });
        }
    }

    public abstract class BaseViewModel<TParameter> : BaseViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    /// <summary>
    /// When the view goes away without a result (back key), the waiting Navigate gets default.
    /// </summary>
    public abstract class BaseViewModel<TParameter, TResult> : BaseViewModel<TParameter>, IMvxViewModel<TParameter, TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy()
        {
            CloseCompletionSource?.TrySetResult(null);
            base.ViewDestroy();
        }
    }
}
