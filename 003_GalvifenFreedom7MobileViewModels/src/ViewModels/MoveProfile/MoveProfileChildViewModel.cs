/*
 * Abstract base for one part of a move profile. It exposes the part's rows as a read grid and an
 * edit grid, and an async refresh that rebuilds its data for either mode.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public abstract class MoveProfileChildViewModel : BaseViewModel
    {
        public abstract IList<IList<IEditableTableViewItem>> ItemsRead2D { get; }
        public abstract IList<IList<IEditableTableViewItem>> ItemsEdit2D { get; }

        protected IServicesOwner ServicesOwner { get; }

        /// <summary>
        /// Tells bindings that ItemsEdit2D has changed. There is no matching call for ItemsRead2D.
        /// </summary>
        public void RaiseItemsEdit2D()
        {
            RaisePropertyChanged(() => ItemsEdit2D);
        }

        public abstract Task RefreshData(bool isEditable);

        // Constructors
        public MoveProfileChildViewModel(IServicesOwner servicesOwner)
        {
            ServicesOwner = servicesOwner;
        }
    }
}
