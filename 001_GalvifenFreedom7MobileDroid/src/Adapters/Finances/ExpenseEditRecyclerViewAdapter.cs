using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.Finances
{
    /// <summary>
    /// The editable fields of an expense, claim, advance category or trip, each row made from the
    /// recycler's item template and bound to its item.
    /// </summary>
    public class ExpenseEditRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public ExpenseEditRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
