/*
 * Defines the field holders that expense models validate. Each holder wraps one value, inherits
 * ErrorMessage from ValidProperty and raises change notifications through SetProperty, so an
 * expense model can subscribe to a holder and re-check the matching rule. ValidAmount and
 * ValidPercentage also keep a numeric value and its text in step.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// An amount field. Amount follows the typed text (DecimalAmount is the same value and is
    /// raised with it), and an amount set in code is shown as the text unless the text already
    /// reads as it.
    /// </summary>
    public class ValidAmount : ValidProperty
    {
        private decimal _amount;

        public decimal Amount
        {
            get => _amount;
            set
            {
                // SetProperty reports whether the value changed. Setting an equal amount again
                // raises nothing and leaves the text alone.
                if (SetProperty(ref _amount, value))
                {
                    RaisePropertyChanged(nameof(DecimalAmount));
                    // Equal decimals with a different scale count as the same: text "5.50" with an
                    // amount of 5.5 stays "5.50" rather than becoming "5.5". Both parsing and
                    // ToString use the current culture.
                    if (!(decimal.TryParse(StringAmount, out decimal shown) && shown == value))
                    {
                        StringAmount = value.ToString();
                    }
                }
            }
        }

        public override decimal DecimalAmount
        {
            // Routing through Amount keeps both names notified and keeps the text in step from
            // either entry point.
            get => Amount;
            set => Amount = value;
        }

        private string _hintText;

        public string HintText
        {
            get => _hintText;
            set => SetProperty(ref _hintText, value);
        }
    }

    /// <summary>
    /// A percentage field: Percentage follows the typed text (0 while it does not parse), and a
    /// percentage set in code is shown as the text unless the text already reads as it.
    /// </summary>
    public class ValidPercentage : ValidProperty
    {
        private decimal _percentage;
        private string _stringPercentage;

        public decimal Percentage
        {
            get => _percentage;
            set
            {
                if (SetProperty(ref _percentage, value) && !(decimal.TryParse(StringPercentage, out decimal shown) && shown == value))
                {
                    StringPercentage = value.ToString();
                }
            }
        }

        public string StringPercentage
        {
            get => _stringPercentage;
            set
            {
                // Percentage is set before the new text is stored, so its setter compares against
                // the previous text and may write value.ToString() back through this setter. The
                // SetProperty below runs last, so the typed text is what stays. For example,
                // typing "abc" over "12.5" turns Percentage from 12.5 into 0, the text briefly
                // becomes "0", and then it becomes "abc".
                Percentage = decimal.TryParse(value, out decimal parsed) ? parsed : 0;
                SetProperty(ref _stringPercentage, value);
            }
        }
    }

    public class ValidTicketAmount : ValidProperty
    {
        private decimal _ticketAmount;

        public decimal TicketAmount
        {
            get => _ticketAmount;
            set => SetProperty(ref _ticketAmount, value);
        }
    }

    public class ValidDistanceDriven : ValidProperty
    {
        /// <summary>
        /// This is a double, unlike the decimal amounts. The passenger ride rule requires it to be
        /// above 0.
        /// </summary>
        private double _distanceDriven;

        public double DistanceDriven
        {
            get => _distanceDriven;
            set => SetProperty(ref _distanceDriven, value);
        }
    }

    public class ValidDescription : ValidProperty
    {
        private string _description;

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }
    }

    public class ValidComments : ValidProperty
    {
        private string _comments;

        public string Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }
    }

    public class ValidFinancialInstitutionName : ValidProperty
    {
        private string _financialInstitutionName;

        public string FinancialInstitutionName
        {
            get => _financialInstitutionName;
            set => SetProperty(ref _financialInstitutionName, value);
        }
    }

    public class ValidLocation : ValidProperty
    {
        private string _location;

        public string Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }
    }

    public class ValidCountry : ValidProperty
    {
        private string _country;

        public string Country
        {
            get => _country;
            set => SetProperty(ref _country, value);
        }
    }

    public class ValidCity : ValidProperty
    {
        private string _city;

        public string City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }
    }
}
