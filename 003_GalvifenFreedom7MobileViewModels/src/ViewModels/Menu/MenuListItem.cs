/*
 * A bindable menu entry that raises change notifications for its Icon and Active state and, when
 * selected, hands control to the owning MenuViewModel. An entry titled "Destination" runs that
 * view model's destination command and then OnFabClickDone. Every other entry calls SelectItem
 * with its stored view model and parameter. After either path, an inactive item asks the menu to
 * clear its active item and then marks itself active.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
	public class MenuListItem : MvxNotifyPropertyChanged
	{
		private string _icon;
        private IMvxViewModel _viewModel;
        private MenuViewModel _menuViewModel;
        private object _parameter;
        private bool _active;

		public string Title { get; set; }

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

		public MenuType Type { get; set; }

		public MenuListItem(string text, string icon, MenuType type, IMvxViewModel viewModel, MenuViewModel menuViewModel, object parameter = null, bool dividerAfter = false)
		{
			Type = type;
			Title = text;
			Icon = icon;
			_viewModel = viewModel;
            _menuViewModel = menuViewModel;
            _parameter = parameter;
            DividerAfter = dividerAfter;
		}

        public bool Active { 
            get { return _active; } 
            set {
                _active = value;
                RaisePropertyChanged(() => Active);
            }
		}
        
        /// <summary>
        /// A new MvxCommand is built on every read of this property, so two bindings that read it
        /// get separate command instances.
        /// </summary>
        public IMvxCommand SelectItemCommand {
			get
			{
				return new MvxCommand(() => {
                    if(Title == "Destination"){
                        _menuViewModel.NavigateDestinationCommand.Execute();
                        _menuViewModel.OnFabClickDone();
                    } else {
                        _menuViewModel.SelectItem(_viewModel, _parameter);                        
                    }

                    if(!Active){
                        _menuViewModel.ClearActiveItem();
                        Active = true;
                        // The suffix is appended rather than substituted, so an icon "home"
                        // becomes "home_active".
                        Icon += "_active";
                    }
                    
				});
			}
		}
	}
}
