/*
 * Plain data models for a claim draft as it is built up over several steps; none of the types
 * holds any logic. ClaimDraftUserFlowState is the root. It holds ids, step, type, category and
 * status, a ClaimDetails, and lists of PmvDraft, ExpenseDraft and meal allowance entries.
 * ClaimDetails in turn holds many groups of boolean flags, several address blocks, date fields and
 * lists of ClaimReceipt or ClaimDocument file references. DitDetails and UatDetails repeat subsets
 * of those fields, with some types changed: their dates, for example, are strings. Reference-typed
 * members stay null until assigned, except where an initializer is written.
 */
using Galvifen.Freedom7.Web.FinanceModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galvifen.Freedom7.Web.Finance1Models
{
    /// <summary>
    /// Flag group. Each bool defaults to false, so a new instance has no option set. DitDetails,
    /// UatDetails and ClaimDetails each reference it through a lodging property, which stays null
    /// there until assigned.
    /// </summary>
    public class Lodging
    {
        public bool co { get; set; }
        public bool rv { get; set; }
        public bool pr { get; set; }
    }

    /// <summary>
    /// Flag group shared by DitDetails, UatDetails and ClaimDetails. ClaimDetails creates an
    /// instance up front, while the other two leave fees null until one is assigned.
    /// </summary>
    public class Fees
    {
        public bool pa { get; set; }
        public bool to { get; set; }
        public bool ga { get; set; }
        public bool fe { get; set; }
    }

    /// <summary>
    /// Has the same six flag names as Transportation, which adds al. The two are distinct types, so
    /// values have to be copied field by field between them. ClaimDetails.toCarrier uses this type,
    /// while DitDetails and UatDetails declare toCarrier as ToCarrier.
    /// </summary>
    public class Carrier
    {
        public bool pt { get; set; }
        public bool pp { get; set; }
        public bool pv { get; set; }
        public bool ts { get; set; }
        public bool ot { get; set; }
        public bool rc { get; set; }
    }

    /// <summary>
    /// Flag group held by ClaimDetails.commCarrier. It is stored separately from the
    /// commCarrierType value next to it, and nothing here keeps the two consistent.
    /// </summary>
    public class CommCarrier
    {
        public bool qm { get; set; }
        public bool tr { get; set; }
        public bool ai { get; set; }
    }

    /// <summary>
    /// Used as onSite by DitDetails and ClaimDetails. Its flag names overlap with Carrier, but the
    /// two types are not assignable to each other.
    /// </summary>
    public class Transportation
    {
        public bool al { get; set; }
        public bool rc { get; set; }
        public bool pp { get; set; }
        public bool pv { get; set; }
        public bool pt { get; set; }
        public bool ts { get; set; }
        public bool ot { get; set; }
    }

    /// <summary>
    /// Refers to an uploaded file by id and file name. ClaimDocument has the same shape but is a
    /// different type with a differently named id, so a List&lt;ClaimReceipt&gt; cannot be assigned
    /// where a List&lt;ClaimDocument&gt; is declared.
    /// </summary>
    public class ClaimReceipt
    {
        public int receiptId { get; set; }
        public string fileName { get; set; }
    }

    public class ClaimDocument
    {
        public int documentId { get; set; }
        public string fileName { get; set; }
    }

    /// <summary>
    /// Full traveller record. Type is a string here, an int in TravellersDetailSummary and a
    /// Fin1PersonDataType in SelectedTravellerDetail, so copying between these types needs a
    /// conversion.
    /// </summary>
    public class TravellersDetail
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public int PersonId { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string TIN { get; set; }
        /// <summary>
        /// This is not nullable. When never set it holds default(DateTimeOffset), which is
        /// DateTimeOffset.MinValue, rather than null.
        /// </summary>
        public DateTimeOffset DateOfBirth { get; set; }
        public string Gender { get; set; }
        public bool IsRelocating { get; set; }
        public bool selected { get; set; }
        public string RelationshipToMemberId { get; set; }
        public string personType { get; set; }
        /// <summary>
        /// These nullable flags have three states, so null (not given) stays distinct from false.
        /// </summary>
        public bool? IsServiceCouple { get; set; }
        public bool? IsDisclosureInformation { get; set; }
        public bool? isNew { get; set; }
        public int? DependantId { get; set; }
    }

    /// <summary>
    /// Compact traveller entry kept in ClaimDetails.travellers. DependantId is null when it has not
    /// been set.
    /// </summary>
    public class TravellersDetailSummary
    {
        public int Type { get; set; }
        public string Name { get; set; }
        public bool selected { get; set; }
        public int? DependantId { get; set; }
    }

    /// <summary>
    /// Traveller entry used by DitDetails and UatDetails. Here selected is nullable, while it is a
    /// plain bool in the other two traveller types.
    /// </summary>
    public class SelectedTravellerDetail
    {
        public string Name { get; set; }
        public Fin1PersonDataType Type { get; set; }
        public bool? selected { get; set; }
        public int? DependantId { get; set; }
    }

    /// <summary>
    /// The dates here (start, end and the temp duty and leave dates) are strings. ClaimDetails uses
    /// DateTimeOffset? for the same names, so copying between them needs parsing or formatting.
    /// ditForms holds ClaimReceipt items here but ClaimDocument items in ClaimDetails.
    /// </summary>
    public class DitDetails
    {
        public string origin { get; set; }
        public string destination { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public List<ClaimReceipt> ditForms { get; set; }
        public string moveType { get; set; }
        public bool tempDuty { get; set; }
        public ToDestination toDestination { get; set; }
        /// <summary>
        /// commCarrierType and toDestination are declared without the nullable marker they carry in
        /// ClaimDetails.
        /// </summary>
        public CommercialCarrierType commCarrierType { get; set; }
        public ToCarrier toCarrier { get; set; }
        public Transportation onSite { get; set; }
        public Fees fees { get; set; }
        public Lodging lodging { get; set; }
        public bool noLodging { get; set; }
        public bool separateRoom { get; set; }
        public bool fullMeals { get; set; }
        public List<SelectedTravellerDetail> travellers { get; set; }
        public bool dependantCare { get; set; }
        public bool petBoarding { get; set; }
        public bool commServices { get; set; }
        public DependantCareType? depCareType { get; set; }
        public bool depCareTransport { get; set; }
        public string tempDutyStartDate { get; set; }
        public string tempDutyEndDate { get; set; }
        public string leaveStartDate { get; set; }
        public string leaveEndDate { get; set; }
    }

    /// <summary>
    /// Holds a single uatForm, where ClaimDetails holds a list under the same name.
    /// unaccompaniedBaggageType is declared as BaggageType here and as UnaccompaniedBaggageType in
    /// ClaimDetails.
    /// </summary>
    public class UatDetails
    {
        public string origin { get; set; }
        public string destination { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        /// <summary>
        /// The address is kept as flat strings here. ClaimDetails has both these flat fields and
        /// separate AddressDetails blocks.
        /// </summary>
        public string address { get; set; }
        public string province { get; set; }
        public string provinceOther { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string postalCode { get; set; }
        public ClaimReceipt uatForm { get; set; }
        public string moveType { get; set; }
        public string principalResidence { get; set; }
        public string thirdLocation { get; set; }
        public ToDestination toDestination { get; set; }
        public CommercialCarrierType commCarrierType { get; set; }
        public ToCarrier toCarrier { get; set; }
        public Fees fees { get; set; }
        public Lodging lodging { get; set; }
        public bool noLodging { get; set; }
        public bool separateRoom { get; set; }
        public bool fullMeals { get; set; }
        public List<SelectedTravellerDetail> travellers { get; set; }
        public bool unaccompaniedBaggage { get; set; }
        public BaggageType unaccompaniedBaggageType { get; set; }
    }

    /// <summary>
    /// Address attached to one ExpenseDraft. Its property names and casing differ from
    /// AddressDetails (country against CountryId, province against ProvinceId), so values must be
    /// mapped by hand between the two.
    /// </summary>
    public class ExpenseAddress
    {
        public string address { get; set; }
        public string country { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string postalCode { get; set; }
    }

    /// <summary>
    /// One expense line in ClaimDraftUserFlowState.expenses. Which fields are meaningful depends on
    /// type, and the class itself requires none of them.
    /// </summary>
    public class ExpenseDraft
    {
        public ExpenseType type { get; set; }
        /// <summary>
        /// date, date1, date2, start and end are all nullable, so a date the expense does not use
        /// stays null instead of holding a default value.
        /// </summary>
        public DateTimeOffset? date { get; set; }
        public DateTimeOffset? date1 { get; set; }
        public DateTimeOffset? date2 { get; set; }
        public DateTimeOffset? start { get; set; }
        public DateTimeOffset? end { get; set; }
        /// <summary>
        /// fee, amount, count, misc1 and the three amount fields at the end are non-nullable
        /// decimals that read 0 when unset. heaValue is the only nullable amount, so it alone can
        /// tell a missing value from zero.
        /// </summary>
        public decimal fee { get; set; }
        public decimal amount { get; set; }
        public bool lostReceipt { get; set; }
        public List<ClaimReceipt> receipts { get; set; }
        public List<ClaimDocument> documents { get; set; }
        public string location { get; set; }
        public string origin { get; set; }
        public string destination { get; set; }
        public decimal count { get; set; }
        public string description { get; set; }
        public decimal misc1 { get; set; }
        public string misc2 { get; set; }
        public ExpenseAddress address { get; set; }
        public string originTerm { get; set; }
        public bool isHEAPortion { get; set; }
        public decimal? heaValue { get; set; }
        public decimal bestPrincipleAmt { get; set; }
        public decimal diffInterestRates { get; set; }
        public decimal totalPayableAmount { get; set; }
        /// <summary>
        /// Set by the vehicle shipping pages that save their entries with the trailer shown.
        /// </summary>
        public bool showTrailer { get; set; }
    }

    /// <summary>
    /// One entry in ClaimDraftUserFlowState.pmvs. province and vehicleType each sit next to a
    /// formatted string, and the class does not derive one from the other, so both must be set.
    /// </summary>
    public class PmvDraft
    {
        public ExpenseType type { get; set; }
        public DateTimeOffset? date { get; set; }
        public DateTimeOffset? start { get; set; }
        public DateTimeOffset? end { get; set; }
        public string province { get; set; }
        public string provinceFormatted { get; set; }
        public string vehicleType { get; set; }
        public string vehicleTypeFormatted { get; set; }
        public string location { get; set; }
        /// <summary>
        /// mileage is an int, so fractional distances cannot be stored.
        /// </summary>
        public int mileage { get; set; }
        public bool lostReceipt { get; set; }
        public List<ClaimReceipt> receipts { get; set; }
    }

    /// <summary>
    /// Pairs a person id and Fin1PersonDataType with a bool state. MealDraft holds a list of these
    /// in claimFor.
    /// </summary>
    public class ClaimFor
    {
        public int id { get; set; }
        public Fin1PersonDataType type { get; set; }
        public bool state { get; set; }
    }

    /// <summary>
    /// Its dates are strings. City and country are stored for each meal, so breakfast, lunch and
    /// dinner can each name a different place.
    /// </summary>
    public class MealDraft
    {
        public ExpenseType type { get; set; }
        public string startDate { get; set; }
        public string endDate { get; set; }
        public List<ClaimFor> claimFor { get; set; }
        public string breakfastCity { get; set; }
        public string breakfastCountry { get; set; }
        public string lunchCity { get; set; }
        public string lunchCountry { get; set; }
        public string dinnerCity { get; set; }
        public string dinnerCountry { get; set; }
        public decimal amount { get; set; }
    }

    /// <summary>
    /// Reused by ClaimDetails for many addresses. Each property there is its own instance and is
    /// null until set.
    /// </summary>
    public class AddressDetails
    {
        public string Address { get; set; }
        /// <summary>
        /// ProvinceId and ProvinceOther are both plain strings, and nothing here makes them
        /// mutually exclusive.
        /// </summary>
        public string ProvinceId { get; set; }
        public string ProvinceOther { get; set; }
        public string CountryId { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
    }

    /// <summary>
    /// All dates are nullable. ClaimDetails also has its own packDate, loadDate and cleanDate
    /// outside this object, and no code here keeps the two sets in step.
    /// </summary>
    public class MoveDates
    {
        public DateTimeOffset? leaveDate { get; set; }
        public DateTimeOffset? arriveDate { get; set; }
        public DateTimeOffset? packDate { get; set; }
        public DateTimeOffset? loadDate { get; set; }
        public DateTimeOffset? cleanDate { get; set; }
        public DateTimeOffset? unloadDate { get; set; }
        public DateTimeOffset? unpackDate { get; set; }
    }

    /// <summary>
    /// Flag group. TSPSServices also has flags named maf, mdf and merp, but those are independent
    /// storage.
    /// </summary>
    public class MortgageAndFinancing
    {
        public bool maf { get; set; }
        public bool mdi { get; set; }
        public bool smur { get; set; }
        public bool bfi { get; set; }
        public bool stli { get; set; }
        public bool mird { get; set; }
        public bool hea { get; set; }
        public bool mdf { get; set; }
        public bool merp { get; set; }
    }

    /// <summary>
    /// TSPSServices repeats ldf, ti, ltwt, ltc and cs, and Inspections also has a ti. Setting a
    /// flag in one group does not set it in the others.
    /// </summary>
    public class LegalAndTax
    {
        public bool ldf { get; set; }
        public bool afpaf { get; set; }
        public bool ti { get; set; }
        public bool ltwt { get; set; }
        public bool mltt { get; set; }
        public bool ltc { get; set; }
        public bool cs { get; set; }
    }

    /// <summary>
    /// Flag group. hibs and scl also appear in TSPSServices as separate values.
    /// </summary>
    public class Inspections
    {
        public bool hibs { get; set; }
        public bool scl { get; set; }
        public bool si { get; set; }
        public bool wwp { get; set; }
        public bool ssi { get; set; }
        public bool pi { get; set; }
        public bool ti { get; set; }
        public bool hvac { get; set; }
        public bool rd { get; set; }
        public bool wb { get; set; }
        public bool wett { get; set; }
    }

    public class OtherHpServices
    {
        public bool lal { get; set; }
        public bool nhw { get; set; }
        public bool hrd { get; set; }
        public bool cd { get; set; }
    }

    /// <summary>
    /// Carries flags named like ones in MortgageAndFinancing, LegalAndTax, Inspections,
    /// SellingCosts, OtherServices and RentalExpenses. They are separate fields, so each group has
    /// to be set on its own.
    /// </summary>
    public class TSPSServices
    {
        public bool maf { get; set; }
        public bool ldf { get; set; }
        public bool ti { get; set; }
        public bool ltwt { get; set; }
        public bool hibs { get; set; }
        public bool scl { get; set; }
        public bool mdf { get; set; }
        public bool merp { get; set; }
        public bool ltc { get; set; }
        public bool cs { get; set; }
        public bool rec { get; set; }
        public bool mi { get; set; }
        public bool aia { get; set; }
        public bool rsaf { get; set; }
    }

    /// <summary>
    /// Holds the fields of every claim kind at once, and a given claim fills only some of them.
    /// Only fees, toCarrier and petServices are created up front, so their flags can be set without
    /// a null check. Every other reference member, every list included, starts as null.
    /// </summary>
    public class ClaimDetails
    {
        public Fees fees { get; set; } = new Fees();
        /// <summary>
        /// hhtForms, ditForms, reDocs, hpDocs and hsDocs hold ClaimDocument items, while the other
        /// file lists hold ClaimReceipt. The element types are not interchangeable.
        /// </summary>
        public List<ClaimDocument> hhtForms { get; set; }
        public List<ClaimDocument> ditForms { get; set; }
        public List<ClaimReceipt> rtaForms { get; set; }
        public List<ClaimReceipt> hpForms { get; set; }
        public List<ClaimReceipt> rtfsForms { get; set; }
        public List<ClaimReceipt> ilmtnsForm { get; set; }
        public List<ClaimReceipt> reForms { get; set; }
        public List<ClaimDocument> reDocs { get; set; }
        public List<ClaimReceipt> rtdraForms { get; set; }
        public List<ClaimReceipt> seeForms { get; set; }
        public List<ClaimReceipt> ssForms { get; set; }
        public List<ClaimReceipt> tdraForms { get; set; }
        public List<ClaimReceipt> uatForm { get; set; }
        public List<ClaimReceipt> receipt { get; set; }
        public List<ClaimReceipt> isForms { get; set; }
        public List<ClaimReceipt> rtlsForms { get; set; }
        public MortgageAndFinancing mortgageAndFinancing { get; set; }
        public AddressDetails addressDetails { get; set; }
        public List<string> purchaserNames { get; set; }
        public AddressDetails destinationAddress { get; set; }
        public decimal lotSize { get; set; }
        public decimal ownedPercent { get; set; }
        public bool isPropertyOwned { get; set; }
        public bool incomeProducing { get; set; }
        public LegalAndTax legalAndTax { get; set; }
        public Inspections inspections { get; set; }
        public OtherHpServices otherServices { get; set; }
        public TSPSServices tsps { get; set; }
        public string origin { get; set; }
        public string destination { get; set; }
        /// <summary>
        /// start and end are nullable DateTimeOffset here, while DitDetails and UatDetails keep the
        /// same names as strings.
        /// </summary>
        public DateTimeOffset? start { get; set; }
        public DateTimeOffset? end { get; set; }
        public string address { get; set; }
        public string province { get; set; }
        public string provinceOther { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string postalCode { get; set; }
        public string thirdLocation { get; set; }
        public bool unaccompaniedBaggage { get; set; }
        public UnaccompaniedBaggageType unaccompaniedBaggageType { get; set; }
        public string moveType { get; set; }
        public bool? crownPayStatus { get; set; }
        public bool? hgeStatus { get; set; }
        /// <summary>
        /// dates groups seven move dates, but packDate, loadDate and cleanDate also appear as
        /// top-level properties further down, each stored separately.
        /// </summary>
        public MoveDates dates { get; set; }
        public bool extendedHht { get; set; }
        public bool tempDuty { get; set; }
        public bool hhtLeave { get; set; }
        public bool hhtAfterCos { get; set; }
        public bool ditLeave { get; set; }
        public List<TravellersDetailSummary> travellers { get; set; }
        public ToDestination? toDestination { get; set; }
        public Transportation onSite { get; set; }
        public Lodging lodging { get; set; }
        public bool noLodging { get; set; }
        public bool noOnsiteTransport { get; set; }
        public bool separateRoom { get; set; }
        public bool fullMeals { get; set; }
        public bool datesModified { get; set; }
        public bool dependantCare { get; set; }
        public bool petBoarding { get; set; }
        public bool commServices { get; set; }
        public CommercialCarrierType? commCarrierType { get; set; }
        public CommCarrier commCarrier { get; set; }
        public DependantCareType? depCareType { get; set; }
        public bool depCareTransport { get; set; }
        public DateTimeOffset? closingDate { get; set; }
        public DateTimeOffset? listingAgreementDate { get; set; }
        /// <summary>
        /// listPrice, appraisedPrice, appraisedValue, salePrice, appraisalValue and purchasePrice
        /// are separate non-nullable decimals that read 0 when unset, and none is derived from
        /// another here.
        /// </summary>
        public decimal listPrice { get; set; }
        public decimal appraisedPrice { get; set; }
        public DateTimeOffset? possessionDate { get; set; }
        public bool isOriginHomeFurnished { get; set; }
        public bool isDestinationHomeFurnished { get; set; }
        public bool haveHGANDE { get; set; }
        public bool toDestParking { get; set; }
        public FCCategories fcCategories { get; set; }
        public FcTravelDocumentExpense tdExpenses { get; set; }
        public FcForeignExchangeFees feExpenses { get; set; }
        public FcMedical medExpenses { get; set; }
        public FcOthers otherExpenses { get; set; }
        public bool? isDepHge { get; set; }
        public bool isInternationalTravel { get; set; }
        /// <summary>
        /// originAddress, originAddressDetails, destinAddress, destinationAddress,
        /// principalAddressDetails and the others are independent AddressDetails instances. Filling
        /// one leaves the rest null.
        /// </summary>
        public AddressDetails originAddress { get; set; }
        public AddressDetails destinAddress { get; set; }
        public AddressDetails primaryAddress { get; set; }
        public AddressDetails depHgeAddress { get; set; }
        public SellingCosts sellingCosts { get; set; }
        public OtherServices otherHsServices { get; set; }
        public decimal appraisedValue { get; set; }
        public decimal salePrice { get; set; }
        public DateTimeOffset? appraisalDate { get; set; }
        public decimal appraisalValue { get; set; }
        public bool isCoOwned { get; set; }
        public decimal percentOwned { get; set; }
        public bool immediateOccuppied { get; set; }
        public DateTimeOffset? waiverSignDate { get; set; }
        public RentalExpenses rentalExpenses { get; set; }
        public AddressDetails principalAddressDetails { get; set; }
        public AddressDetails originAddressDetails { get; set; }
        public string typeOfOwnership { get; set; }
        public string originIntention { get; set; }
        public string destinationIntention { get; set; }
        public DRAServices draServices { get; set; }
        public DateTimeOffset? cosDate { get; set; }
        public DateTimeOffset? packDate { get; set; }
        public DateTimeOffset? loadDate { get; set; }
        public DateTimeOffset? cleanDate { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public DateTimeOffset? dob { get; set; }
        public string location { get; set; }
        public SpouseEmploymentExpenseType spouseEmployment { get; set; }
        public SundryExpenses sundryExpenses { get; set; }
        public DateTimeOffset? amendmentDate { get; set; }
        public string tdraInt { get; set; }
        public USCategories usCategories { get; set; }
        public USHydroWaterGasExpenseType usHydroWaterGasExpenseTypes { get; set; }
        public USPhoneInternetTvExpenseType usPhoneInternetTvExpenseTypes { get; set; }
        public UsOthers usOtherExpenses { get; set; }
        public VehicleDocumentation vehicleDocumentation { get; set; }
        public PMVShippingStorage vehicleShippingStorage { get; set; }
        public List<VehicleInfo> vehiclesInfo { get; set; }
        public DateTimeOffset? tempDutyStartDate { get; set; }
        public DateTimeOffset? tempDutyEndDate { get; set; }
        public DateTimeOffset? leaveStartDate { get; set; }
        public DateTimeOffset? leaveEndDate { get; set; }
        public string moveName { get; set; }
        public string moveTypeName { get; set; }
        public bool isAdditionalDateRequested { get; set; }
        public bool isPmvShipped { get; set; }
        public bool isHgeInLts { get; set; }
        public DateTimeOffset? ltsStartDate { get; set; }
        public DateTimeOffset? ltsEndDate { get; set; }
        public bool noPetServices { get; set; }
        public bool baggageService { get; set; }
        public bool rentalCar { get; set; }
        public decimal amount { get; set; }
        public List<ClaimDocument> hpDocs { get; set; }
        public List<ClaimDocument> hsDocs { get; set; }
        public decimal purchasePrice { get; set; }
        public decimal occupiedAsPrincipalResidencePercent { get; set; }
        public bool isDependentInThirdLocation { get; set; }
        public string provinceId { get; set; }
        /// <summary>
        /// Like fees, toCarrier and petServices are never null on a new instance, so their flags
        /// can be set directly.
        /// </summary>
        public Carrier toCarrier { get; set; } = new Carrier();
        public PetServices petServices { get; set; } = new PetServices();
    }

    /// <summary>
    /// Element of ClaimDetails.vehiclesInfo. All members are free-form strings, with no format
    /// check on plateNumber or vin.
    /// </summary>
    public class VehicleInfo
    {
        public string intention { get; set; }
        public string makeModel { get; set; }
        public string typeOfVehicle { get; set; }
        public string plateNumber { get; set; }
        public string placeOfRegistration { get; set; }
        public string vin { get; set; }
    }

    /// <summary>
    /// Flag group held as ClaimDetails.vehicleShippingStorage, next to the separate isPmvShipped
    /// bool.
    /// </summary>
    public class PMVShippingStorage
    {
        public bool ppls { get; set; }
        public bool sv { get; set; }
        public bool tpd { get; set; }
        public bool pcs { get; set; }
        public bool srv { get; set; }
    }

    public class VehicleDocumentation
    { 
        public bool dlpf { get; set; }
        public bool vsc { get; set; }
        public bool vr { get; set; }
        public bool pmrr { get; set; }
        public bool ddru { get; set; }
        public bool idl { get; set; }
    }

    /// <summary>
    /// Detail flags held in ClaimDetails.usPhoneInternetTvExpenseTypes, separate from the matching
    /// category flag in USCategories.
    /// </summary>
    public class USPhoneInternetTvExpenseType
    {
        public bool cs { get; set; }
        public bool ic { get; set; }
        public bool tc { get; set; }
    }

    public class USHydroWaterGasExpenseType
    {
        public bool wc { get; set; }
        public bool hc { get; set; }
        public bool ec { get; set; }
        public bool gc { get; set; }
    }

    /// <summary>
    /// Top-level flags. The detail groups USHydroWaterGasExpenseType, USPhoneInternetTvExpenseType
    /// and UsOthers are separate ClaimDetails properties, so clearing a category here does not
    /// clear its details.
    /// </summary>
    public class USCategories
    {
        public bool hwg { get; set; }
        public bool pit { get; set; }
        public bool ot { get; set; }
    }

    public class SundryExpenses
    {
        public bool caa { get; set; }
        public bool cc { get; set; }
        public bool tmd { get; set; }
        public bool ca { get; set; }
        public bool atm { get; set; }
        public bool oc { get; set; }
        public bool sc { get; set; }
    }

    public class SpouseEmploymentExpenseType
    {
        public bool copy { get; set; }
        public bool cv { get; set; }
        public bool reg { get; set; }
    }

    public class DRAServices
    {
        public bool pi { get; set; }
        public bool mi { get; set; }
        public bool rmp { get; set; }
        public bool tps { get; set; }
        public bool ut { get; set; }
        public bool pm { get; set; }
    }

    public class RentalExpenses
    {
        public bool ria { get; set; }
        public bool riau { get; set; }
        public bool ll { get; set; }
        public bool rsaf { get; set; }
        public bool cv { get; set; }
        public bool co { get; set; }
        public bool cd { get; set; }
        public bool ri { get; set; }
    }

    public class OtherServices
    {
        public bool co { get; set; }
        public bool aia { get; set; }
    }

    public class SellingCosts
    {
        public bool pse { get; set; }
        public bool rec { get; set; }
        public bool mi { get; set; }
        public bool hs { get; set; }
    }

    /// <summary>
    /// Created up front by ClaimDetails. noPetServices and petBoarding are separate bools there and
    /// are not tied to these flags.
    /// </summary>
    public class PetServices
    {
        public bool bo { get; set; }
        public bool sh { get; set; }
    }

    public class FcOthers
    {
        public bool lc { get; set; }
    }

    public class UsOthers
    {
        public bool htc { get; set; }
        public bool al { get; set; }
    }

    public class FcMedical
    {
        public bool mei { get; set; }
        public bool tmdf { get; set; }
    }

    public class FcForeignExchangeFees
    {
        public bool cef { get; set; }
        public bool le { get; set; }
    }

    public class FcTravelDocumentExpense
    {
        public bool pp { get; set; }
        public bool ufid { get; set; }
        public bool ve { get; set; }
        public bool tve { get; set; }
    }

    /// <summary>
    /// Category flags. FcTravelDocumentExpense, FcForeignExchangeFees, FcMedical and FcOthers hold
    /// the detail flags in separate ClaimDetails properties, so turning a category off here leaves
    /// their flags as they were.
    /// </summary>
    public class FCCategories
    {
        public bool td { get; set; }
        public bool fe { get; set; }
        public bool med { get; set; }
        public bool ot { get; set; }
    }

    /// <summary>
    /// Root draft object. The three lists start empty, so items can be added straight away, while
    /// details starts null and must be assigned before its members are used.
    /// </summary>
    public class ClaimDraftUserFlowState
    {

        public List<PmvDraft> pmvs { get; set; } = new List<PmvDraft>();

        /// <summary>
        /// isDomesticMealTravel, mealComments and amount are public fields, not properties. Code
        /// that reads only properties through reflection will skip them.
        /// </summary>
        public bool isDomesticMealTravel;
        public List<ClaimMealAllowancesModel_web> mealAllowances { get; set; } = new List<ClaimMealAllowancesModel_web>();
        public string mealComments;

        public List<ExpenseDraft> expenses { get; set; } = new List<ExpenseDraft>();

        public int claimId { get; set; }
        public int moveId { get; set; }
        public ClaimStep step { get; set; }
        public ClaimType type { get; set; }
        public ClaimCategory category { get; set; }
        public string name { get; set; }
        /// <summary>
        /// created is a DateTime, while modified and submitted are kept as strings and are not
        /// parsed here.
        /// </summary>
        public DateTime created { get; set; }
        public string modified { get; set; }
        public string submitted { get; set; }
        public string status { get; set; }
        public string comment { get; set; }
        public ClaimDetails details { get; set; }
        public decimal amount;
    }

}
