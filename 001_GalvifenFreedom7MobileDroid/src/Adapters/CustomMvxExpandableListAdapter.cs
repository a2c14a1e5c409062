/*
 * Extends the MvvmCross expandable list adapter so each group header shows a gray arrow pointing
 * up while its group is expanded and down while it is collapsed. Items, templates and binding are
 * left to the base adapter.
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
    public class CustomMvxExpandableListAdapter : MvxExpandableListAdapter
    {

        public CustomMvxExpandableListAdapter(Context context) : base(context)
        { }

        public CustomMvxExpandableListAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
        { }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var view = base.GetGroupView(groupPosition, isExpanded, convertView, parent);
            var btnArrow = view.FindViewById<ImageView>(Resource.Id.menuArrow);
            // The arrow is set on every call, recycled headers included, so a reused header never
            // keeps another group's direction. The group template must contain a view with id
            // menuArrow.
            var resourse = isExpanded ? Resource.Drawable.up_arrow_24px_gray : Resource.Drawable.down_arrow_24px_gray;
            btnArrow.SetImageResource(resourse);
            return view;
        }
    }
}
