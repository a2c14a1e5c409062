/*
 * Drives an expandable menu whose group headers show a gray up or down arrow, and selects a group
 * directly when it has no child items. OnGroupExpanded and OnGroupCollapsed record which group was
 * just toggled and clear isShown. The next GetGroupView for that group calls SelectItem if the
 * group is empty, then sets isShown so later redraws don't select it again. ItemsSource must be an
 * ObservableCollection of MenuListGroup.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class MenuAdapter : MvxExpandableListAdapter
    {
        /// <summary>
        /// int.MinValue matches no real group position, so nothing is selected before the first
        /// expand or collapse.
        /// </summary>
        int _currentGroupPosition = int.MinValue;
        /// <summary>
        /// Set once the toggled group has been selected, so repeated redraws of its header do not
        /// call SelectItem again until the next toggle.
        /// </summary>
        bool isShown;

        public MenuAdapter(Context context) : base(context)
        { }

        public MenuAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
        { }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var view = base.GetGroupView(groupPosition, isExpanded, convertView, parent);
            var btnArrow = view.FindViewById<ImageView>(Resource.Id.menuArrow);
            var resourse = isExpanded ? Resource.Drawable.up_arrow_24px_gray : Resource.Drawable.down_arrow_24px_gray;
            btnArrow.SetImageResource(resourse);

            var source = ItemsSource as ObservableCollection<MenuListGroup>;
            if (_currentGroupPosition == groupPosition && !isShown)
            {
                // Only a group with zero children is selected; a group with children just opens or
                // closes. Example: toggling childless group 2 stores 2, and the following redraw
                // of group 2 selects it once.
                if (source[groupPosition].Count() == 0)
                {
                    isShown = true;
                    source[groupPosition].SelectItem();
                }
            }
            return view;
        }

        public override void OnGroupCollapsed(int groupPosition)
        {
            base.OnGroupCollapsed(groupPosition);
            _currentGroupPosition = groupPosition;
            isShown = false;
        }

        public override void OnGroupExpanded(int groupPosition)
        {
            base.OnGroupExpanded(groupPosition);
            _currentGroupPosition = groupPosition;
            isShown = false;
        }
    }
}
