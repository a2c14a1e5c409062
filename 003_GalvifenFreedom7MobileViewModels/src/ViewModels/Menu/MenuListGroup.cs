/*
 * A menu group that is both the list of its child items and a bindable header row for the main
 * menu. It implements IMvxNotifyPropertyChanged by hand: raising goes through the MvvmCross
 * interceptor when one is registered, and the PropertyChanging members do nothing except return
 * true. Selecting a group marks it active through MenuViewModel, then either runs one of that view
 * model's commands or asks it to show the group's own view model. Whether a group opens directly
 * or only expands depends on whether its item collection is empty.
 */
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    public class MenuListGroup : List<MenuListItem>, IMvxNotifyPropertyChanged
    {
        private MenuViewModel _menuViewModel;
        private IMvxViewModel _viewModel;
        /// <summary>
        /// Keeps the enumerable passed to the constructor, not the copy held by the base list.
        /// Every Count() on it enumerates that source again.
        /// </summary>
        private IEnumerable<MenuListItem> _items;
        private string _icon;
        private bool _active;
        private string _notificationsCount;

        public string Title { get; set; }

        public MenuType Type { get; set; }
        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                RaisePropertyChanged(() => Icon);
            }
        }
        public bool DividerAfter { get; set; }

        /// <summary>
        /// The base list copies the collection, so later changes to the source affect _items but
        /// not the list contents.
        /// </summary>
        public MenuListGroup(IEnumerable<MenuListItem> collection, MenuViewModel menuViewModel, IMvxViewModel viewModel, string title, string icon, MenuType type, bool dividerAfter = false) : base(collection)
        {
            _viewModel = viewModel;
            _menuViewModel = menuViewModel;
            Type = type;
            Title = title;
            // Goes through the Icon setter, which raises PropertyChanged before any view can have
            // subscribed.
            Icon = icon;
            _items = collection;
            DividerAfter = dividerAfter;
        }

        /// <summary>
        /// True when the group has child items. For example, three children give true, so the view
        /// shows an expand indicator.
        /// </summary>
        public bool IsIndicatorVisible
        {
            get
            {
                return _items.Count() > 0;
            }
        }

        public bool IsIndicatorNotVisible
        {
            get
            {
                return !IsIndicatorVisible;
            }
        }

        /// <summary>
        /// A new command is created on each read. It only navigates for a group without children; a
        /// group with children does nothing here.
        /// </summary>
        public IMvxCommand SelectItemCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    //navigate if it does not have a submenu
                    if (_items.Count() == 0)
                    {
                        _menuViewModel.SelectItem(_viewModel, null);
                    }
                });
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                // Sets the value and raises directly, without the interceptor used by
                // RaisePropertyChanged. It raises even when the value is unchanged.
                _active = value;

                // Raise the PropertyChanged event, passing the name of the property whose value has changed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Active"));
                }
            }
        }

        public void SelectItem()
        {
            // The guard keeps the suffix from being added twice while the group stays active, so
            // "support" becomes "support_active" once. ClearActiveItem runs first so the previous
            // active group is reset before this one is marked.
            if (!Active)
            {
                _menuViewModel.ClearActiveItem();
                Active = true;
                Icon = Icon + "_active";
            }


            // Three menu types run commands on MenuViewModel. Every other type navigates to the
            // view model given at construction.
            switch (Type)
            {
                case MenuType.MyRelocationPolicy:
                    _menuViewModel.MyRelocationPolicyCommand.Execute();
                    break;
                case MenuType.Support:
                    _menuViewModel.ShowSupportCommand.Execute();
                    break;
                case MenuType.SignOut:
                    _menuViewModel.SignOutCommand.Execute();
                    break;
                default:
                    _menuViewModel.SelectItem(_viewModel, null);
                    break;
            }
        }

        /// <summary>
        /// A single shared instance used by RaiseAllPropertiesChanged.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs AllPropertiesChanged = new System.ComponentModel.PropertyChangedEventArgs(
                                                                                                                                                      string.Empty);

        /// <summary>
        /// Returns true whatever was set, and the setter overload discards its value.
        /// </summary>
        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread()
        {
            return true;
        }

        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value)
        {
        }

        public void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            // The MvvmCross extension takes the member name from the lambda, so () => Icon yields
            // "Icon".
            var name = this.GetPropertyNameFromExpression(property);
            RaisePropertyChanged(name);
        }



        public void RaisePropertyChanged(
                                                [System.Runtime.CompilerServices.CallerMemberName]
            string whichProperty = "")
        {
            var changedArgs = new System.ComponentModel.PropertyChangedEventArgs(whichProperty);
            RaisePropertyChanged(changedArgs);
        }

        public virtual void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(AllPropertiesChanged);
        }

        /// <summary>
        /// Raising is skipped when the interceptor returns DoNotRaisePropertyChanged. The handler
        /// is copied to a local so a listener removed between the check and the call cannot cause a
        /// null invocation.
        /// </summary>
        public virtual void RaisePropertyChanged(
                                                                                                                                                                                                                            System.ComponentModel.PropertyChangedEventArgs changedArgs)
        {
            var handler = InterceptRaisePropertyChanged(changedArgs);
            if (handler == MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
                return;

            var propertyChanged = PropertyChanged;
            if (propertyChanged == null)
                return;

            propertyChanged(this, changedArgs);
        }

        protected virtual MvxInpcInterceptionResult InterceptRaisePropertyChanged(
                                                                                                                                                                                                                                System.ComponentModel.PropertyChangedEventArgs changedArgs)
        {
            // Without a singleton cache or an interceptor, every change counts as not intercepted
            // and is raised normally.
            if (MvvmCross.Base.MvxSingleton<MvvmCross.Base.IMvxSingletonCache>.Instance != null)
            {
                var inpcInterceptor = MvvmCross.Base.MvxSingleton<MvvmCross.Base.IMvxSingletonCache>.Instance.InpcInterceptor;
                if (inpcInterceptor != null)
                    return inpcInterceptor.Intercept(this, changedArgs);
            }
            return MvxInpcInterceptionResult.NotIntercepted;
        }

        public bool ShouldRaisePropertyChanging()
        {
            return true;
        }

        public void ShouldRaisePropertyChanging(bool value)
        {
        }

        /// <summary>
        /// None of the PropertyChanging overloads raises PropertyChanging; each reports that the
        /// change may proceed.
        /// </summary>
        public bool RaisePropertyChanging<T>(
            T newValue,
            System.Linq.Expressions.Expression<Func<T>> property)
        {
            return true;
        }

        public bool RaisePropertyChanging<T>(T newValue, string whichProperty)
        {
            return true;
        }

        public bool RaisePropertyChanging<T>(MvvmCross.ViewModels.MvxPropertyChangingEventArgs<T> changingArgs)
        {
            return true;
        }

        /// <summary>
        /// The explicit interface members raise synchronously through the public overloads and
        /// return null instead of a task.
        /// </summary>
        System.Threading.Tasks.Task IMvxNotifyPropertyChanged.RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            RaisePropertyChanged(property);
            return null;
        }

        System.Threading.Tasks.Task IMvxNotifyPropertyChanged.RaisePropertyChanged(string whichProperty)
        {
            RaisePropertyChanged(whichProperty);
            return null;
        }

        System.Threading.Tasks.Task IMvxNotifyPropertyChanged.RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs changedArgs)
        {
            RaisePropertyChanged(changedArgs);
            return null;
        }


        public string NotificationsCount
        {
            get { return _notificationsCount; }
            set
            {
                // ShowNotificationsCount is derived from this value, so both are raised. For
                // example, "3" gives true, while null or empty gives false.
                _notificationsCount = value;
                RaisePropertyChanged(() => NotificationsCount);
                RaisePropertyChanged(() => ShowNotificationsCount);
            }
        }

        public bool ShowNotificationsCount => !string.IsNullOrEmpty(NotificationsCount);
    }
}
