using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.PRA
{
    /// <summary>
    /// The questions of the current questionnaire page, each row made from the recycler's item
    /// template and bound to its item.
    /// </summary>
    public class PraRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public PraRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }
    }
}
