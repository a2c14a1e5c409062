/*
 * Drives an expandable supplier list with orange arrows, pointing up for an expanded group and
 * down for a collapsed one. It also expands the first group header drawn after an adapter built
 * with a binding context.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class SupplierExpandableListAdapter : MvxExpandableListAdapter
    {
        /// <summary>
        /// Only the two-argument constructor sets this to true. With the single-argument
        /// constructor it stays false, so that adapter never expands a group by itself.
        /// </summary>
        bool isFirst;	

		public SupplierExpandableListAdapter(Context context) : base(context)
		{ }

		public SupplierExpandableListAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
		{
			this.isFirst = true;
		}

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
		{
			var view = base.GetGroupView(groupPosition, isExpanded, convertView, parent);
			var btnArrow = view.FindViewById<ImageView>(Resource.Id.menuArrow);
			var resourse = isExpanded ? Resource.Drawable.up_arrow_24px_orange : Resource.Drawable.down_arrow_24px_orange;
            btnArrow.SetImageResource(resourse);
            // The cast needs the adapter to be attached to an ExpandableListView.
            var expandableListView = (ExpandableListView)parent;

			// Whichever group is drawn first is expanded once. Clearing the flag leaves later
			// redraws and user collapses alone.
			if (isFirst)
			{
				expandableListView.ExpandGroup(groupPosition);
				isFirst = false;
            }
            
			return view;
		}
    }
}
