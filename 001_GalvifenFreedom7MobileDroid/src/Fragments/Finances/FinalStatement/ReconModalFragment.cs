using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.FinalStatement
{
    /// <summary>
    /// The reconciliation modal shown over the final statement; its layout binds the texts and
    /// the agree and no buttons, and a refusal from the server pops up as an error.
    /// </summary>
    public class ReconModalFragment : BaseDialogFragment<ReconModalViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = BindingInflate(Resource.Layout.dialog_recon_modal, null);
            SetBinding<ReconModalFragment, ReconModalViewModel>().Apply();
            return view;
        }
    }
}
