/*
 * Shows the payment history tab of the finances pager. Besides inflating its layout, it only binds
 * the view model's ServiceError into this fragment's ServiceError property.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.PaymentHistory;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.PaymentHistory
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.PaymentHistoryFragment")]
    public class PaymentHistoryFragment : BaseFragment<PaymentHistoryViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_payment_history;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            SetBindings();

            return view;
        }

        /// <summary>
        /// Builds and applies one binding set; the Bind description takes effect only once Apply is
        /// called.
        /// </summary>
        private void SetBindings()
        {
            var set = this.SetBinding<PaymentHistoryFragment, PaymentHistoryViewModel>();

            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);

            set.Apply();
        }
    }
}
