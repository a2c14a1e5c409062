using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Finances
{
    /// <summary>
    /// The lines of the budget information, each row made from the recycler's item template and
    /// bound to its item.
    /// </summary>
    public class MyBudgetInfoRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public MyBudgetInfoRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
