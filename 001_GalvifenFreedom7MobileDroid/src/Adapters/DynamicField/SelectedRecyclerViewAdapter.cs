using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField
{
    /// <summary>
    /// A list of items that can be selected, each row made from the given item layout (else the
    /// recycler's item template). When editable, tapping a row selects or clears its item.
    /// </summary>
    public class SelectedRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public SelectedRecyclerViewAdapter(IMvxBindingContext bindingContext, int itemTemplateId = 0, bool isEditable = false)
            : base((IMvxAndroidBindingContext)bindingContext)
        {
            ItemTemplateId = itemTemplateId;
            if (isEditable)
            {
                ItemClick = new MvxCommand<ISelectedListItem>(item => item.Selected = !item.Selected);
            }
        }
    }
}
