/*
 * Declares the finance model's enumerations: action, status and error kinds for advances, claims,
 * expenses and receipts, kinds of dynamic form field, expense categories and subcategories with
 * fixed numbers, and option sets for tax, vehicles, housing and travel. Members without an
 * explicit number take 0, 1, 2 and so on in declaration order. Inserting or reordering those
 * members therefore changes the numbers that any stored or cast value relies on.
 */
using System;


namespace Galvifen.Freedom7.Web.FinanceModels
{
    public enum AdvanceAction
    {
        Save,
        Submit
    }

    public enum AdvanceErrorType
    {
        Warning, Error
    }

    public enum AdvanceStatus
    {
        Draft, Submitted, Approved, Rejected

    }

    public enum ClaimStatus
    {
        Draft, Submitted, Returned, Reviewed, Reconciled

    }
    public enum DestinatioIntensionEnum
    {
        PURRES,
        RENT
    }
    public enum DynamicFieldType
    {
        String,
        Integer,
        Decimal,
        Date,
        Boolean,
        Dropdown,
        StaticInstruction,
        BooleanReceiptRequired,
        BooleanTripPersonSelect,
        BooleanRequired
    }
    public enum DynamicFieldValidationType
    {
        Required,
    }

    public enum ExpenseAdvanceEnum
    {
        Advance,
        Expense
    }

    public enum ExpenseCategoryEnum
    {
        /// <summary>
        /// Every member has an explicit number, listed out of numeric order and with gaps, so a
        /// cast from int yields a named member only for these exact numbers; moving lines is
        /// harmless but editing a number is not.
        /// </summary>
        traveltonewlocation = 19,
        UnAccompaniedTravel = 20,
        interimlodgingsmealsandmiscellaneous = 13,
        HousehuntingTrip = 12,
        DestinationIntensionTrip = 11,
        SpousalEmploymentTrip = 18,
        ReturnToAssist = 14,
        ReturnTripToLTS = 17,
        ReturnTripToFinalizeSale = 16,
        HomePurchase = 3,
        HomeSale = 4,
        SundrySpecialized = 6,
        RTDRA = 21,
        Vehicle = 9,
        RentalExpense = 5,
        MovementGrant = 23,
        SpousalEmployedExpense = 24,
        TDRA = 7,
        Incentives = 26,
        ForeignCost = 2,
        Utilities = 8,
    }

    public enum ExpenseStatus
    {
        /// <summary>
        /// Numbering starts at 1, so default(ExpenseStatus) is 0 and matches no named member.
        /// </summary>
        Draft = 1, Assigned = 2, Submitted = 3
    }

    public enum ExpenseSubCategoryEnum
    {
        HomeEquityAssistance = 44,
        TravelToPMVDepot = 89,
    }

    public enum FundingEnvelopeType
    {
        Core, Custom, Personalized
    }

    public enum HomeOwnerOrRentEnum
    {
        RENTER,
        HOMOWN
    }

    public enum LinkType
    {
        MoveProfile,
        Documents
    }

    public enum OriginIntentionEnum
    {
        SELLPR
    }

    public enum ReceiptStatus
    {
        Available, Assigned, Submitted
    }

    public enum StaticInstructionType
    {
        Text, Link
    }

    public enum Tax1Type
    {
        GST, HST
    }

    public enum Tax2Type
    {
        PST, QST
    }

    public enum TransportToCommercialCarrierType
    {
        PMV,
        Other
    }

    public enum TravelAllowanceProv
    {
        ab, bc, mb, nb, nl, ns, nt, nu, on, pe, qc, sk, us, yt
    }

    public enum VehicleType
    {
        PERSON, MOTORC, TRAILE
    }
}
