using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Finances
{
    /// <summary>
    /// The read-only fields of an expense, claim or trip, each row made from the recycler's item
    /// template and bound to its item.
    /// </summary>
    public class ExpenseDetailsRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public ExpenseDetailsRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
