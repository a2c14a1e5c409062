/*
 * Picks a different bound layout for each questionnaire row by its question's type.
 * GetItemViewType returns a layout resource id as the view type, and OnCreateViewHolder inflates
 * exactly that id, so the two methods must keep this convention and a new layout only needs a case
 * here.
 */
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters.PRA
{
    /// <summary>
    /// The questions of the current questionnaire page, each row made from the layout of its
    /// question's type and bound to its question.
    /// </summary>
    public class PraRecyclerViewAdapter : MvxRecyclerAdapter
    {
        public PraRecyclerViewAdapter(IMvxBindingContext bindingContext) : base((IMvxAndroidBindingContext)bindingContext)
        {
        }

        /// <summary>
        /// A row's view type is the layout of its question.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            // The cast assumes every item is a PraQuestionViewModel; any other item throws
            // InvalidCastException.
            switch (((PraQuestionViewModel)GetItem(position)).Type)
            {
                case QuestionType.Number: return Resource.Layout.pra_item_number;
                // Several types share one layout: Decimal with Currency, YesNoBool with CheckBox,
                // RadioButton with DropdownList, Address with AddressOptional.
                case QuestionType.Decimal:
                case QuestionType.Currency: return Resource.Layout.pra_item_decimal;
                case QuestionType.Date: return Resource.Layout.pra_item_date;
                case QuestionType.YesNoBool:
                case QuestionType.CheckBox: return Resource.Layout.pra_item_switch;
                case QuestionType.RadioButton:
                case QuestionType.DropdownList: return Resource.Layout.pra_item_dropdown;
                case QuestionType.ListOfDependants: return Resource.Layout.pra_item_dependents;
                case QuestionType.ListOfVehicles: return Resource.Layout.pra_item_vehicles;
                case QuestionType.Address:
                case QuestionType.AddressOptional: return Resource.Layout.pra_item_address;
                case QuestionType.Title: return Resource.Layout.pra_item_title;
                case QuestionType.PraConfirmationText: return Resource.Layout.pra_item_confirmation;
                // Any type without its own case falls back to the plain text layout.
                default: return Resource.Layout.pra_item_text;
            }
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each row gets its own binding context on the adapter's inflater holder, so rows do
            // not share bindings; attachToRoot is false because the RecyclerView adds the view
            // itself.
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(itemBindingContext.BindingInflate(viewType, parent, false), itemBindingContext);
        }
    }
}
