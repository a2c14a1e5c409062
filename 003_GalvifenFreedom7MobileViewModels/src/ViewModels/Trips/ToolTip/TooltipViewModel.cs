/*
 * Shows a tooltip page: Prepare copies the parameter's text and builds the title, and the back
 * command closes this view model.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips.Tooltip;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips.ToolTip
{
  public class TooltipViewModel : BaseViewModel<PageInfoParameter>
  {
        IMvxCommand _backCommand;

        public IMvxCommand BackBtnClickCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this)));
            }
        }

        public string TooltipText { get; set; }

    public string Title { get; set; }

    public override void Prepare(PageInfoParameter parameter)
    {
      TooltipText = parameter.Text;
      // A Title of "Trips" gives "Trips " followed by the localized _MOBILE_INFO text.
      Title = parameter.Title + " " + TextSource.GetText("_MOBILE_INFO");
    }
  }
}
