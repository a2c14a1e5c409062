/*
 * Holds one bound vehicle row. When the holder is created, it makes the row's three spinners and
 * its remove button unable to take focus, from the keyboard or in touch mode. The constructor
 * looks each view up once by id and keeps it in a field.
 */
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Adapters
{
    public class VehicleItemViewHolder : MvxRecyclerViewHolder
    {
        MvxSpinner _vehicleTypes;
        MvxSpinner _vehicleProvincies;
        MvxSpinner _vehicleIntentions;
        ImageButton _removeBtn;
        public VehicleItemViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _vehicleTypes = itemView.FindViewById<MvxSpinner>(Resource.Id.listCommunicationsVehicleType);
            SetFocusable(_vehicleTypes, false);
            _vehicleProvincies = itemView.FindViewById<MvxSpinner>(Resource.Id.listCommunicationsVehicleProvincies);
            SetFocusable(_vehicleProvincies, false);
            _vehicleIntentions = itemView.FindViewById<MvxSpinner>(Resource.Id.listCommunicationsVehicleIntentions);
            SetFocusable(_vehicleIntentions, false);
            _removeBtn = itemView.FindViewById<ImageButton>(Resource.Id.listCommunicationsRemove);
            SetFocusable(_removeBtn, false);
        }

        /// <summary>
        /// A view missing from the layout comes back null from FindViewById and is skipped. Both
        /// focus flags are set together, so the view stays unfocusable in either input mode.
        /// </summary>
        void SetFocusable(View spinner, bool focusable)
        {
            if (spinner == null)
                return;
            spinner.Focusable = focusable;
            spinner.FocusableInTouchMode = focusable;
        }
    }
}
