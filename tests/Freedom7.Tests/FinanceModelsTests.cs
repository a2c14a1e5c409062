/*
 * Checks how the finance model extensions turn values into label keys, passing an identity
 * translator so each label is its raw key.
 */
using System.Linq;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using Galvifen.Freedom7.Web.FinanceModels.Extensions;
using Xunit;

namespace Freedom7.Tests
{
    public class FinanceModelsTests
    {
        [Fact]
        public void CarrierLabelsFollowTheFixedFlagOrder()
        {
            var carrier = new Carrier { rc = true, pt = true, pp = true };

            // The expected order differs from the order in which the flags are set, so the labels
            // follow a fixed order.
            var labels = carrier.ToFromCarrierFormatted(key => key).ToList();

            Assert.Equal(new[] { "TITLE_PUBLIC_TRANSPORT", "PERSONAL_MOTOR_VEHICLE_PASSENGER", "RENTAL_CAR_CARRIER" }, labels);
        }

        [Fact]
        public void UnlabelledValuesGiveAnEmptyString()
        {
            Assert.Equal(string.Empty, ((ToDestination?)null).ToFormatted(key => key));
            Assert.Equal(string.Empty, ((Fin1PersonDataType)99).ToFormatted(key => key));
        }
    }
}
