/*
 * Turns enum values and flag sets into display text by passing a resource key to the caller's
 * localize function and returning its result. The single-value ToFormatted overloads map each
 * handled member to one key and give string.Empty for anything else, null included for the
 * nullable inputs. The carrier and transportation methods instead collect one label for each
 * boolean flag that is true.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;

namespace Galvifen.Freedom7.Web.FinanceModels.Extensions
{
    public static class EnumExtensions
    {
        public static string ToFormatted(this Fin1PersonDataType from, Func<string, string> localize)
        {
            switch (from)
            {
                case Fin1PersonDataType.Member:
                    return localize("MEMBER");

                case Fin1PersonDataType.Spouse:
                    return localize("CLAIMS_SPOUSE");

                case Fin1PersonDataType.Dependents:
                    return localize("PRA_ADDDEPENDANTBTN");

                // Any member not handled above, including a number cast into the enum that has no
                // name, gives an empty string and localize is not called.
                default:
                    return string.Empty;
            }

        }

        public static string ToFormatted(this ToDestination? from, Func<string, string> localize)
        {
            if (from != null)
            {
                // A switch on the nullable value matches a case only when it holds that member;
                // unlisted members fall out of the switch to the empty string below.
                switch (from)
                {
                    case ToDestination.ct:
                        return localize("CLAIMS_COMMERCIALTRAN");
                    case ToDestination.pv:
                        return localize("PERSONAL_MOTOR_VEHICLE_PMV");
                    case ToDestination.rc:
                        return localize("CLAIMS_RENTALCAR");
                }
            }

            return string.Empty;
        }

        public static string ToFormatted(this CommercialCarrierType? from, Func<string, string> localize)
        {
            if (from == null)
                return string.Empty;

            if (from != null)
            {
                switch (from)
                {
                    case CommercialCarrierType.ai:
                        return localize("TRIP_TRIPMODEOFTRAVELAIR");
                    case CommercialCarrierType.tr:
                        return localize("TRIP_TRIPMODEOFTRAVELTRAIN");
                    case CommercialCarrierType.qm:
                        return localize("TRIP_TRIPMODEOFTRAVELMARY");
                }
            }

            return string.Empty;
        }

        public static IEnumerable<string> ToFromCarrierFormatted(this Carrier to, Func<string, string> localize)
        {
            // Labels follow the order of these checks: with pt and rc true the list holds the
            // public transport label then the rental car label, and with no flag set it is empty.
            // The list is built eagerly, so localize runs at call time.
            var ret = new List<string>();

            if (to.pt) ret.Add(localize("TITLE_PUBLIC_TRANSPORT"));
            if (to.ts) ret.Add(localize("CLAIMS_TAXI_TO_FROM_CARRIER"));
            if (to.pv) ret.Add(localize("TITLE_PERSONAL_MOTOR_ACR"));
            if (to.pp) ret.Add(localize("PERSONAL_MOTOR_VEHICLE_PASSENGER"));
            if (to.ot) ret.Add(localize("CLAIMS_OTHER_TO_FROM_CARRIER"));
            if (to.rc) ret.Add(localize("RENTAL_CAR_CARRIER"));

            return ret;
        }

        public static IEnumerable<string> ToOnSiteTransportationFormatted(this Transportation to, Func<string, string> localize)
        {
            var ret = new List<string>();

            if (to.al) ret.Add(localize("TITLE_AIRLINE"));
            // This key and PERSONAL_MOTOR_VEHICLE_PMV are also used by the ToDestination overload,
            // so changing their text affects both places.
            if (to.rc) ret.Add(localize("CLAIMS_RENTALCAR"));
            if (to.pp) ret.Add(localize("CLAIMS_PERSONAL_MOTOR_VEHICLE_PASSENGER"));
            if (to.pv) ret.Add(localize("PERSONAL_MOTOR_VEHICLE_PMV"));
            if (to.pt) ret.Add(localize("CLAIMS_PUBLICTRANSPORTATION"));
            if (to.ts) ret.Add(localize("CLAIMS_TAXISERVICE"));
            if (to.ot) ret.Add(localize("CLAIMS_OTHER"));

            return ret;
        }

        public static string ToFormatted(this UnaccompaniedBaggageType baggageType, Func<string, string> localize)
        {
            switch (baggageType)
            {
                case UnaccompaniedBaggageType.cc:
                    return localize("BAGGAGE_CCS");
                case UnaccompaniedBaggageType.ps:
                    return localize("BAGGAGE_SS");
                default:
                    return string.Empty;
            }
        }

    }
}
