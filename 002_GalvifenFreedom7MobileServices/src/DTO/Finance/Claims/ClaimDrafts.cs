/*
 * A saved claim draft and the object graph of its user-flow state. ClaimDraft is the stored record
 * and holds that state as a JSON string in UserFlowStateJson. ClaimDraftUserFlowState and the
 * classes under it give the state's shape, using lower-case member names that a serializer keeping
 * names as written maps to keys of the same spelling. ClaimDetails creates its nested objects and
 * lists, while the expense, meal and PMV lists on the state are left null. The
 * ClaimDraftUserFlowStateDetails classes repeat the flag sets of Transportation, Fees and Lodging.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    public class ClaimDraft
    {
        public int Id { get; set; }
        public int MoveId { get; set; }
        public int UserFlowId { get; set; }
        public string UserFlowStateJson { get; set; }
        /// <summary>
        /// Status is an int here, while the flow state keeps status as a string; nothing in these
        /// classes converts between them.
        /// </summary>
        public int Status { get; set; }
        public string ClaimName { get; set; }
        public decimal ClaimAmount { get; set; }
        public int ClaimCategory { get; set; }
        /// <summary>
        /// Plain DateTime rather than DateTimeOffset as in the claim models, so no offset is stored
        /// with these times.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
    }

    public class ClaimDraftUserFlowState
    {
        /// <summary>
        /// Initialised, so details is non-null on a newly constructed state object.
        /// </summary>
        public ClaimDetails details { get; set; } = new ClaimDetails();

        public int claimId { get; set; }
        public int moveId { get; set; }
        public string step { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        public string category { get; set; }
        /// <summary>
        /// Non-nullable, so a date that was never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime created { get; set; }
        public DateTime modified { get; set; }

        /// <summary>
        /// No initializers: expenses, mealAllowances and pmvs are null until assigned.
        /// </summary>
        public List<ExpenseDraft> expenses { get; set; }
        public ClaimMealAllowancesModel mealAllowances { get; set; }
        public List<PmvDraft> pmvs { get; set; }

        public bool isDomesticMealTravel { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Every part of the address is a free string; nothing here checks country, province or postal
    /// code.
    /// </summary>
    public class ExpenseAddress
    {
        public string address { get; set; }
        public string country { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string postalCode { get; set; }
    }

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

    public class Lodging
    {
        public bool co { get; set; }
        public bool rv { get; set; }
        public bool pr { get; set; }
    }

    public class ClaimDetails
    {
        public string origin { get; set; }
        public string destination { get; set; }
        public string moveType { get; set; }
        public bool extendedHht { get; set; }
        public bool tempDuty { get; set; }
        public bool hhtLeave { get; set; }
        /// <summary>
        /// All of these dates are non-nullable DateTime, so a leave or temporary-duty period that
        /// was never entered reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime leaveEndDate { get; set; }
        public DateTime leaveStartDate { get; set; }
        public DateTime tempDutyStartDate { get; set; }
        public DateTime tempDutyEndDate { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }

        /// <summary>
        /// hhtforms, onSite, fees, lodging and travellers are created empty, so code reading a new
        /// ClaimDetails can walk into them without null checks.
        /// </summary>
        public List<ClaimDocument> hhtforms { get; set; } = new List<ClaimDocument>();

        public Transportation onSite { get; set; } = new Transportation();
        public Fees fees { get; set; } = new Fees();
        public Lodging lodging { get; set; } = new Lodging();
        public bool noLodging { get; set; }
        public bool separateRoom { get; set; }
        public bool fullMeals { get; set; }
        public bool datesModified { get; set; }

        public List<SelectedTravellerDetail> travellers { get; set; } = new List<SelectedTravellerDetail>();
        public string toDestination { get; set; }
        public string commCarrierType { get; set; }
        public string toCarrier { get; set; }
        public bool dependantCare { get; set; }
        public string depCareType { get; set; }
        public bool petBoarding { get; set; }
        public bool commServices { get; set; }
        public bool depCareTransport { get; set; }
    }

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

    public class Fees
    {
        bool pa { get; set; }
        bool to { get; set; }
        bool ga { get; set; }
        bool fe { get; set; }
    }

    public class SelectedTravellerDetail
    {
        public string Name { get; set; }
        /// <summary>
        /// Type is a public field rather than a property; serializers that handle only properties,
        /// such as System.Text.Json by default, skip it.
        /// </summary>
        public DTO.Trips.PersonDataType Type;
        public bool selected { get; set; }
        public decimal DependantId { get; set; }
    }

    public class PmvDraft
    {
        string type { get; set; }
        public string date { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public string province { get; set; }
        public string vehicleType { get; set; }
        public string location { get; set; }
        public decimal mileage { get; set; }
        public bool lostReceipt { get; set; }

        /// <summary>
        /// No initializer, so receipts is null until assigned.
        /// </summary>
        public List<ClaimReceipt> receipts { get; set; }
    }

    /// <summary>
    /// Same two members as ClaimReceipt: a file name and a receipt id.
    /// </summary>
    public class ClaimDraftUserFlowStateDetailsHHTForm
    {
        public string fileName { get; set; }
        public int receiptId { get; set; }
    }

    /// <summary>
    /// Same seven flags as Transportation.
    /// </summary>
    public class ClaimDraftUserFlowStateDetailsOnSite
    {
        public bool al { get; set; }
        public bool rc { get; set; }
        public bool pp { get; set; }
        public bool pv { get; set; }
        public bool pt { get; set; }
        public bool ts { get; set; }
        public bool ot { get; set; }
    }

    public class ClaimDraftUserFlowStateDetailsFees
    {
        public bool pa { get; set; }
        public bool ta { get; set; }
        public bool ga { get; set; }
        public bool fe { get; set; }
    }

    /// <summary>
    /// Same three flags as Lodging.
    /// </summary>
    public class ClaimDraftUserFlowStateDetailsLodging
    {
        public bool co { get; set; }
        public bool rv { get; set; }
        public bool pr { get; set; }
    }
}
