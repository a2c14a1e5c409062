/*
 * Shows SimpleListItem values as rows with a title and a subtitle, read from the list passed to
 * the constructor. The adapter keeps a reference to that list rather than a copy of its items.
 * Count and the indexer therefore reflect whatever the list holds when the list view asks.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class SimpleListAdapter: BaseAdapter<SimpleListItem>
    {
        List<SimpleListItem> _items;

        public SimpleListAdapter(List<SimpleListItem> items)
        {
            _items = items; 
        }
        public override SimpleListItem this[int position]
        {
            get
            {
                return _items[position];
            }
        }
        public override int Count => _items.Count;

        /// <summary>
        /// Row ids are positions, so an id names a row slot, not a particular item, and it moves
        /// when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);

            // A new row is inflated on every call, with attachToRoot false so that the list view
            // adds the row itself.
            View view = inflater.Inflate(Resource.Layout.item_simpleList, parent, false);

            TextView titleView = view.FindViewById<TextView>(Resource.Id.simpleListTitle);
            TextView subtitleView = view.FindViewById<TextView>(Resource.Id.simpleListSubTitle);

            // The title takes the project's blue and the subtitle its gray, both set in code on
            // each new row.
            titleView.Text = _items[position].Title;
            titleView.SetTextColor(Colors.GALVIFEN_Blue);
            subtitleView.Text = _items[position].SubTitle;
            subtitleView.SetTextColor(Colors.GALVIFEN_Gray);
            return view;
        }
    }

}
