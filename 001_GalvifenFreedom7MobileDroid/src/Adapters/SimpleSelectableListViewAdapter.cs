/*
 * Shows SimpleListItemGroup values as title and subtitle rows, using the same row layout, view ids
 * and colors as the simple item list. The adapter keeps the list given to its constructor and
 * reads from it on each call. Later changes to that list appear only when the list view redraws.
 */
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class SimpleSelectableListViewAdapter : BaseAdapter<SimpleListItemGroup>
    {
        List<SimpleListItemGroup> _items;

        public SimpleSelectableListViewAdapter(List<SimpleListItemGroup> items)
        {
            _items = items;
        }
        public override SimpleListItemGroup this[int position]
        {
            get
            {
                return _items[position];
            }
        }
        public override int Count => _items.Count;

        /// <summary>
        /// Ids are plain positions, so they are not tied to a particular group object.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);

            // Each call inflates a fresh row with attachToRoot false; the parent list view
            // attaches it.
            View view = inflater.Inflate(Resource.Layout.item_simpleList, parent, false);

            TextView titleView = view.FindViewById<TextView>(Resource.Id.simpleListTitle);
            TextView subtitleView = view.FindViewById<TextView>(Resource.Id.simpleListSubTitle);

            titleView.Text = _items[position].Title;
            titleView.SetTextColor(Colors.GALVIFEN_Blue);
            subtitleView.Text = _items[position].SubTitle;
            subtitleView.SetTextColor(Colors.GALVIFEN_Gray);
            return view;
        }
    }
}
