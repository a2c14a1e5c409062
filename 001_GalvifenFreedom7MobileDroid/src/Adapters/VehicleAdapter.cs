/*
 * Builds RecyclerView rows for a bound vehicle list. Each row is binding-inflated from
 * list_communication_normal_item_vehicle with its own binding context and wrapped in a
 * VehicleItemViewHolder.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class VehicleAdapter: MvxRecyclerAdapter
    {

        public VehicleAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return GetViewHolder(parent, viewType);
        }

        /// <summary>
        /// viewType is ignored, so every row gets the same layout. Each row's context shares the
        /// parent's layout inflater holder but binds on its own.
        /// </summary>
        AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder GetViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var view = itemBindingContext.BindingInflate(Resource.Layout.list_communication_normal_item_vehicle, parent, false);

            return new VehicleItemViewHolder(view, itemBindingContext);
        }
    }
}
