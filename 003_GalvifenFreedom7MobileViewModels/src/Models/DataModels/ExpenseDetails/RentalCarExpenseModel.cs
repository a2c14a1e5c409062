/*
 * Adds a required return location to the date-range rental car card. The constructor watches
 * ValidReturnLocation, so each Location edit re-checks it. ValidateExpenseDetails checks it after
 * the base details, and IsValid also requires the holder to be valid.
 */
using System.ComponentModel;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A rental car: the pick-up location is the expense location, and the return location is
    /// required as well.
    /// </summary>
    public class RentalCarExpenseModel : DateRangeExpenseDetailsModel
    {
        public ValidLocation ValidReturnLocation { get; } = new ValidLocation();

        public override bool IsValid => base.IsValid && ValidReturnLocation.IsValid;

        public RentalCarExpenseModel()
        {
            ValidReturnLocation.PropertyChanged += ValidReturnLocation_PropertyChanged;
        }

        private void ValidReturnLocation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ValidReturnLocation.Location)))
            {
                ValidateReturnLocation();
            }
        }

        public override void ValidateExpenseDetails()
        {
            base.ValidateExpenseDetails();
            ValidateReturnLocation();
        }

        private void ValidateReturnLocation()
        {
            // Only null or empty fails, so whitespace counts as filled. OnHeightChanged is raised
            // after every check, whether it passes or fails.
            ValidReturnLocation.ErrorMessage = string.IsNullOrEmpty(ValidReturnLocation.Location) ? TextSource.GetText("LOCATION_IS_REQUIRED") : string.Empty;
            OnHeightChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
