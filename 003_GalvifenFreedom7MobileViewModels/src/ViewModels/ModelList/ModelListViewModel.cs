/*
 * Builds a sorted list of screen entries, each wrapping one view model type, and exposes a command
 * that navigates to whichever entry is chosen. The constructor registers a fixed set of view
 * models, adds two more picked by DeviceHelper.IsAndroid, then sorts them by type name. Each
 * entry's Navigate asks the navigation service for its own view model type. Only the login entry
 * differs: on Android it first opens LoginMenuViewModel, then LoginViewModel.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.PaymentHistory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.SearchCategories;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PlanningSessions = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.ModelList
{
	public class ModelListViewModel : BaseViewModel
	{
		#region Commands

		/// <summary>
		/// Created on the first read of SelectViewModelCommand and reused on every later read.
		/// </summary>
		private IMvxCommand<Item> _selectCommand;

		#endregion Commands

		#region Fields

		/// <summary>
		/// Filled only in the constructor; ViewModels hands out this same list instance.
		/// </summary>
		private readonly List<Item> _viewModels;

		#endregion Fields

		#region C-Tor

		public ModelListViewModel()
		{
			_viewModels = new List<Item>();
			_viewModels.Add(new Item<SupportViewModel>());
			_viewModels.Add(new Item<SessionListViewModel>());
			_viewModels.Add(new Item<PlanningSessions.SessionSaveViewModel>());
			_viewModels.Add(new Item<ChangePasswordViewModel>());
			_viewModels.Add(new Item<ConfirmMoveViewModel>());
			_viewModels.Add(new Item<DocumentUploadViewModel>());
			_viewModels.Add(new Item<ExpenseListViewModel>());
			_viewModels.Add(new Item<ForgotPasswordConfirmViewModel>());
			_viewModels.Add(new Item<ForgotPasswordViewModel>());
			_viewModels.Add(new Item<LanguagePreferencesViewModel>());
			_viewModels.Add(new Item<ReceiptListViewModel>());
			_viewModels.Add(new Item<RegisterEmailViewModel>());
			_viewModels.Add(new Item<TaskListViewModel>());
			_viewModels.Add(new Item<BankAccountViewModel>());
			_viewModels.Add(new Item<AcknowledgementViewModel>());
			_viewModels.Add(new Item<LoginViewModel>());
			_viewModels.Add(new Item<ResetPasswordViewModel>());
			_viewModels.Add(new Item<PraViewModel>());
			_viewModels.Add(new Item<UserProfileViewModel>());
			_viewModels.Add(new Item<MoveProfileEditViewModel>());
			_viewModels.Add(new Item<MoveProfileReadViewModel>());
			_viewModels.Add(new Item<DocumentListViewModel>());
			_viewModels.Add(new Item<DestinationViewModel>());
            _viewModels.Add(new Item<SetupPasswordViewModel>());
            _viewModels.Add(new Item<SearchViewModel>());
			_viewModels.Add(new Item<RegisterMoveViewModel>());
			_viewModels.Add(new Item<TripListViewModel>());
			_viewModels.Add(new Item<PraSubmitVideoViewModel>());
			_viewModels.Add(new Item<SearchCategoriesViewModel>());

			_viewModels.Add(new Item<PaymentHistoryViewModel>());
			_viewModels.Add(new Item<MyBudgetViewModel>());
			_viewModels.Add(new Item<FinalStatementViewModel>());

			// Android gets TasksMainViewModel and FinancesViewModel, and any other platform gets
			// MainIosViewModel and MoveInfoViewModel, so the list holds 34 entries on either
			// branch.
			if (DeviceHelper.IsAndroid)
			{
				_viewModels.Add(new Item<TasksMainViewModel>());
				_viewModels.Add(new Item<FinancesViewModel>());
			}
			else
			{
				_viewModels.Add(new Item<MainIosViewModel>());
				_viewModels.Add(new Item<MoveInfoViewModel>());
			}

			// string.CompareTo compares using the current culture, so the order follows that
			// culture's rules; for example, "AcknowledgementViewModel" sorts before
			// "BankAccountViewModel".
			_viewModels.Sort((x, y) => x.Name.CompareTo(y.Name));
		}

		#endregion C-Tor

		#region Properties

		/// <summary>
		/// Exposes the field itself, so callers see the sorted order and can modify the list
		/// through IList.
		/// </summary>
		public IList<Item> ViewModels => _viewModels;

		public IMvxCommand<Item> SelectViewModelCommand
		{
			get
			{
				if (_selectCommand == null)
				{
					// The lambda returns the Task from the chosen entry's Navigate, and the async
					// command awaits it.
					_selectCommand = new MvxAsyncCommand<Item>(item =>
					{
						try { return item.Navigate(Navigator); }
						catch (Exception) { throw; }
					});
				}
				return _selectCommand;
			}
		}

		#endregion Properties

		#region Nested

		/// <summary>
		/// A non-generic view of an entry, so entries for different view model types can share one
		/// list and one command parameter type.
		/// </summary>
		public interface Item
		{
			Type Type { get; }
			string Name { get; }
			Task Navigate(IMvxNavigationService nav);
		}

		/// <summary>
		/// TViewModel sets the reported Type, the Name and the navigation target at once. Name is
		/// the bare type name without its namespace, such as "SupportViewModel".
		/// </summary>
		public class Item<TViewModel> : Item where TViewModel : IMvxViewModel
		{
			public Type Type => typeof(TViewModel);

			public string Name => typeof(TViewModel).Name;

			public Task Navigate(IMvxNavigationService nav)
			{
				// This is an exact type comparison, so a subclass of LoginViewModel would take the
				// general path below.
				if (typeof(TViewModel) == typeof(LoginViewModel))
				{
					if (DeviceHelper.IsAndroid)
					{
						// This navigation's Task is not awaited. The LoginViewModel navigation
						// starts right after it, and only that second Task goes back to the
						// caller.
						nav.Navigate<LoginMenuViewModel>();
					}

					return nav.Navigate<LoginViewModel>();
				}
				// Every other type navigates without a parameter.
				return nav.Navigate<TViewModel>();
			}
		}

		#endregion Nested
	}
}
