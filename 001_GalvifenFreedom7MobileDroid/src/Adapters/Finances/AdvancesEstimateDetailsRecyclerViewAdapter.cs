using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Finances
{
    /// <summary>
    /// The lines of an advance's remaining estimate, each row made from the recycler's item
    /// template and bound to its item.
    /// </summary>
    public class AdvancesEstimateDetailsRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public AdvancesEstimateDetailsRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
