using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Search
{
    /// <summary>
    /// The search results, each row made from the recycler's item template and bound to its item.
    /// </summary>
    public class SearchRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public SearchRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
