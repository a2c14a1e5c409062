using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.MoveChooser
{
    /// <summary>
    /// The moves to choose from, each row made from the recycler's item template and bound to its
    /// item.
    /// </summary>
    public class MoveChooserRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public MoveChooserRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
