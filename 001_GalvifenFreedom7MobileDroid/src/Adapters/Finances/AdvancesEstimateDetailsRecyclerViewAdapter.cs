using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using static Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances.AdvanceRemainingEstimateDetailViewModel;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Finances
{
    /// <summary>
    /// The lines of an advance's remaining estimate or relo card, each row made from the layout of
    /// its cell type and bound to its item.
    /// </summary>
    public class AdvancesEstimateDetailsRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public AdvancesEstimateDetailsRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }

        /// <summary>
        /// A row's view type is the layout of its cell, which binds the members of the cell's Info
        /// (a category title is the Info itself, the recycler's item template).
        /// </summary>
        public override int GetItemViewType(int position)
        {
            switch (((Item)GetItem(position)).CellType)
            {
                case CellType.Total: return Resource.Layout.item_advance_estimate_total;
                case CellType.ReloCard: return Resource.Layout.item_advance_estimate_relo_card;
                case CellType.CompleteEstimate: return Resource.Layout.item_advance_estimate_complete;
                case CellType.SingeEstimate: return Resource.Layout.item_advance_estimate_single;
                case CellType.CategorySubtotal: return Resource.Layout.item_advance_estimate_subtotal;
                default: return ItemTemplateId;
            }
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(itemBindingContext.BindingInflate(viewType, parent, false), itemBindingContext);
        }
    }
}
