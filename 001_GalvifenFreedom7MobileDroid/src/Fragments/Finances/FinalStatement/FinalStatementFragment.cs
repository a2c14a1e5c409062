/*
 * Shows the final statement sign-off screen: a switch, its label and a submit button whose enabled
 * state and colours follow the view model's IsEditable flag. Bindings push ServiceError and
 * IsEditable from the view model into this fragment. The IsEditable setter then restyles the three
 * views through UpdateViewState.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.FinalStatement
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.FinalStatementFragment")]
    public class FinalStatementFragment : BaseFragment<FinalStatementViewModel>
    {
        private SwitchCompat _switch;
        private Button _button;
        private TextView _switchLabel;

        protected override int FragmentId => Resource.Layout.fragment_signFsa;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Bindings are applied before the views are looked up, so an initial IsEditable value
            // can reach UpdateViewState while _switch is still null. The null guard there covers
            // that case.
            SetBindings();

            _switch = view.FindViewById<SwitchCompat>(Resource.Id.switch_fsa);
            _button = view.FindViewById<Button>(Resource.Id.btn_fsaSubmit);
            _switchLabel = view.FindViewById<TextView>(Resource.Id.switchLabel);

            // Applies the current IsEditable value now that the views exist, since any value
            // delivered during SetBindings was skipped by the null guard.
            UpdateViewState();

            return view;
        }

        private bool _isEditable;

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                UpdateViewState();
            }
        }

        private void SetBindings()
        {
            _bindableProgress = new BindableProgress(Activity);

            var set = this.CreateBindingSet<FinalStatementFragment, FinalStatementViewModel>();

            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);
            set.Bind(this).For(p => p.IsEditable).To(vm => vm.IsEditable);

            set.Apply();
        }

        private void UpdateViewState()
        {
            if (_switch == null)
            {
                return;
            }

            _switch.Enabled = IsEditable;

            // Keeps the switch's checked state opposite to IsEditable. With IsEditable true, a
            // checked switch is toggled to unchecked; with it false, an unchecked switch is
            // toggled to checked.
            if (_switch.Checked == IsEditable)
            {
                _switch.Toggle();
            }

            _switchLabel.Enabled = IsEditable;
            _switchLabel.SetTextColor(IsEditable ? Colors.PrimaryText : Colors.DisabledText);

            _button.Enabled = IsEditable;
            _button.SetBackgroundColor(IsEditable ? Colors.PrimaryButtonBackground : Colors.DisabledButtonBackground);
            _button.SetTextColor(IsEditable ? Colors.PrimaryButtonText : Colors.DisabledButtonText);
        }
    }
}
