/*
 * Restaurant tab page: inflates the shared tab list layout with bindings to
 * RestaurantListViewModel and stops the list's parents from stealing its gestures. Each touch asks
 * the parent chain not to intercept, and the finger-up action lifts that request again.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
  [Register("galvifen.freedom7.mobile.droid.fragments.destination.RestaurantListFragment")]
    public class RestaurantListFragment : MvxFragment<RestaurantListViewModel>, View.IOnTouchListener
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var v = this.BindingInflate(Resource.Layout.fragment_tab_list, null);

            var list = v.FindViewById<ListView>(Resource.Id.tabListV);
            list.SetOnTouchListener(this);

            return v;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.tabListV)
            {
                // Requested on each event of a gesture, so a parent scroll container can't take
                // over mid-scroll.
                v.Parent.RequestDisallowInterceptTouchEvent(true);

                var action = e.Action & MotionEventActions.Mask;

                if (action == MotionEventActions.Up)
                {
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                }
            }
            // False means the touch isn't consumed here, so the ListView goes on with its own
            // scrolling and row selection.
            return false;
        }
    }
}
