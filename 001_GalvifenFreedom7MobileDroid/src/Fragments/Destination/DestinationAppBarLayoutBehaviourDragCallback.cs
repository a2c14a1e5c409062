/*
 * Supplies an app bar drag callback that refuses every drag, so touch dragging never moves the
 * bar.
 */
using Google.Android.Material.AppBar;
using Java.Lang;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
    public class DestinationAppBarLayoutBehaviourDragCallback : AppBarLayout.Behavior.DragCallback
    {
        public override bool CanDrag(Object @object)
        {
            return false;
        }
    }
}
