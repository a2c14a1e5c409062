/*
 * Builds the shared behaviour for travel claim drafts by reading and writing `UserFlowState` and
 * turning it into display models for the claim flow screens. `GetExpenseSummaries` runs lazily in
 * three passes: the expenses allowed by `_expensesFlow`, then the pmvs allowed by `_pmvsFlow`,
 * then one combined meal row. `UpdateOtherConsiderations` and `SetMoveTypeByName` write user
 * choices back into `UserFlowState.details`, and the many read-only properties format those same
 * details through `TextSource` lookups. Checks on the concrete draft state type decide which meal
 * amounts and screens are shown. Several members dereference `UserFlowState` or its details with
 * no null check, so the state must be loaded before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels.Extensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates
{
    /// <summary>
    /// Abstract base for the travel draft states; subclasses supply the leave-related members and
    /// may override the virtual lists, flags and titles to change options and wording.
    /// </summary>
    public abstract class TravelDraftState : DraftState
    {
        /// <summary>
        /// Meal zone id that `GetExpenseSummaries` compares with the breakfast, lunch and dinner
        /// zones of each meal allowance. An entry with all three in this zone makes the meal total
        /// show as TBD instead of an amount.
        /// </summary>
        public const string OVERSEAS_MEAL_ZONE_ID = "_INT";
        /// <summary>
        /// Move type id that `SetMoveTypeByName` stores for the international name, and that
        /// `IsInternationalMoveType` compares against.
        /// </summary>
        public const string INTERNATIONAL_MOVE_TYPE_ID = "INTMOV";
        /// <summary>
        /// Canonical name matched case-insensitively by `SetMoveTypeByName`; this exact casing is
        /// what gets stored as `moveName`.
        /// </summary>
        public const string INTERNATIONAL_MOVE_NAME = "International Move";
        /// <summary>
        /// Move type id stored when the place-of-enrollment name is matched.
        /// </summary>
        public const string PLACE_OF_ENROLLMENT_MOVE_TYPE_ID = "PO";
        /// <summary>
        /// Canonical name for the place-of-enrollment move, matched case-insensitively and stored
        /// with this casing.
        /// </summary>
        public const string PLACE_OF_ENROLLMENT_MOVE_NAME = "Move From Place of Enrollment";

        /// <summary>
        /// Leave text and flag come from each subclass, since this base has no rule for them.
        /// </summary>
        public abstract string TookLeave { get; }
        /// <summary>
        /// Subclass-defined flag for whether leave was taken.
        /// </summary>
        public abstract bool DidTakeLeave { get; }
        /// <summary>
        /// Lets each subclass decide whether the modified travel dates question appears.
        /// </summary>
        public abstract bool ShowModifiedTravelDates { get; }
        /// <summary>
        /// Concatenates the letter and the number into the string "C205" on every read.
        /// </summary>
        public override string UploadSyncSelectClaimCategoryId { get { return "C" + 205; } }
        /// <summary>
        /// Fixed folder id used for upload sync by travel drafts.
        /// </summary>
        public override int UploadSyncSelectFolderId { get { return 4; } }
        /// <summary>
        /// Travel drafts keep uploads with receipts and show the receipts repository but not the
        /// documents repository.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo { get { return false; } }
        public override bool ShowReceiptsRepo { get { return true; } }
        public override bool ShowDocumentsRepo { get { return false; } }
        /// <summary>
        /// Opt-in flags that default to false; a subclass overrides one to turn on the matching
        /// behaviour.
        /// </summary>
        public virtual bool RequiresPmvToDestAirfareQuote { get { return false; } }
        public virtual bool OmitTravelTypeFromExpenseSummary { get { return false; } }
        public virtual bool ShowPetTravelMethods { get { return false; } }

        /// <summary>
        /// Passes the move id straight to the base draft state; no travel-specific setup happens
        /// here.
        /// </summary>
        public TravelDraftState(int moveId)
            : base(moveId)
        {

        }

        #region Other Considerations

        /// <summary>
        /// Copies the other-considerations flags and dates from `UserFlowState.details` into a new
        /// data model, which is the reverse of `UpdateOtherConsiderations`. The dates come back
        /// exactly as stored, with the time already removed.
        /// </summary>
        public virtual OtherConsiderations.OtherConsDataModel GetOtherConsData()
        {
            return new OtherConsiderations.OtherConsDataModel()
            {
                IsTempDuty = UserFlowState.details.tempDuty,
                IsExtentedHht = UserFlowState.details.extendedHht,
                TookLeave = UserFlowState.details.hhtLeave,
                HhtAfterCos = UserFlowState.details.hhtAfterCos,
                TempDutyDateStartDate = UserFlowState.details.tempDutyStartDate,
                TempDutyDateEndDate = UserFlowState.details.tempDutyEndDate,
                LeaveDateStartDate = UserFlowState.details.leaveStartDate,
                LeaveDateEndDate = UserFlowState.details.leaveEndDate
            };
        }

        #endregion

        /// <summary>
        /// The default returns null rather than an empty list, so callers must handle null unless
        /// the subclass overrides this.
        /// </summary>
        public virtual List<CarrierTravelListModel> GetCarrierTravelOptions() { return null; }

        /// <summary>
        /// Writes the other-considerations answers into `UserFlowState.details`. It moves the flow
        /// to `nextStep` when one is given, copies the four flags, and keeps each date pair only
        /// when its flag is on and both ends are present. Turning a flag off therefore erases any
        /// dates saved earlier for it.
        /// </summary>
        public virtual void UpdateOtherConsiderations(OtherConsiderations.OtherConsDataModel data, ClaimStep? nextStep = null)
        {
            // A null `nextStep` leaves the current step unchanged, so the method can save data
            // without moving the flow.
            if (nextStep.HasValue)
                UserFlowState.step = nextStep.Value;

            UserFlowState.details.tempDuty = data.IsTempDuty;
            UserFlowState.details.extendedHht = data.IsExtentedHht;
            UserFlowState.details.hhtLeave = data.TookLeave;
            UserFlowState.details.hhtAfterCos = data.HhtAfterCos;

            // Both ends are required. For example, `IsTempDuty` true with only a start date goes
            // to the else branch and clears both stored dates.
            if (data.IsTempDuty && data.TempDutyDateStartDate != null && data.TempDutyDateEndDate != null)
            {
                // Converts to UTC before dropping the time. For example, 23:30 at offset -05:00 is
                // 04:30 UTC, so the stored date is the following calendar day at midnight.
                UserFlowState.details.tempDutyStartDate = data.TempDutyDateStartDate.Value.UtcDateTime.Date;
                UserFlowState.details.tempDutyEndDate = data.TempDutyDateEndDate.Value.UtcDateTime.Date;
            }
            else
            {
                // Clearing both ends keeps the pair consistent: a stored start never exists
                // without a stored end.
                UserFlowState.details.tempDutyStartDate = null;
                UserFlowState.details.tempDutyEndDate = null;
            }

            // Same rule as for temp duty: leave dates survive only when `TookLeave` is true and
            // both dates are given.
            if (data.TookLeave && data.LeaveDateStartDate != null && data.LeaveDateEndDate != null)
            {
                // As with temp duty, the time is dropped after converting to UTC, so the stored
                // day can differ from the local day picked.
                UserFlowState.details.leaveStartDate = data.LeaveDateStartDate.Value.UtcDateTime.Date;
                UserFlowState.details.leaveEndDate = data.LeaveDateEndDate.Value.UtcDateTime.Date;
            }
            else
            {
                // Clears leave dates when leave is off or a date is missing.
                UserFlowState.details.leaveStartDate = null;
                UserFlowState.details.leaveEndDate = null;
            }
        }

        /// <summary>
        /// Iterator over the stored travellers. It yields an empty sequence, never null, when the
        /// state, details or list is missing or empty. It is lazy, so it re-reads the list on each
        /// enumeration.
        /// </summary>
        public IEnumerable<TravellersDetailSummary> GetTravellers()
        {
            // Null-conditional guard so a partly loaded state yields nothing instead of throwing.
            if (UserFlowState?.details?.travellers != null && UserFlowState.details.travellers.Any())
            {
                foreach (var traveller in UserFlowState.details.travellers)
                {
                    yield return traveller;
                }
            }
        }

        /// <summary>
        /// Lazily builds one summary per relevant expense, then one per matching pmv, then a single
        /// meal row when meal allowances exist. Nothing runs until enumeration, and enumerating
        /// twice rebuilds every model. `provinces` and `vehicles` are only used for the pmv title
        /// lookups and may be null. The expense and pmv passes read `UserFlowState.expenses` and
        /// `UserFlowState.pmvs` directly, so both must be non-null.
        /// </summary>
        public override IEnumerable<IExpenseSummary> GetExpenseSummaries(List<DictionaryItem> provinces, List<DictionaryItem> vehicles)
        {            
            // Keeps only expenses whose type is listed in `_expensesFlow`. Each expense then takes
            // the first branch whose test matches, so branch order matters: a type matching the
            // pet check never reaches a later branch.
            foreach (var x in UserFlowState.expenses.Where(x => _expensesFlow.Any(e => e == x.type)))
            {
                // Pet boarding and pet shipping share one model; `count` and `description`
                // describe the pets.
                if (x.type.IsPetBoardingExpense() || x.type.IsPetShippingExpense())
                {
                    PetBoardingExpenseSummaryModel expenseDetails;
                    {
                        // Fills the model in a separate block, then adds the display attributes
                        // below.
                        expenseDetails = new PetBoardingExpenseSummaryModel();
                        expenseDetails.ExpenseType = x.type;
                        expenseDetails.Amount = x.amount;
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.StartDate = x.start;
                        expenseDetails.EndDate = x.end;
                        // The localized template gets `count` as its first argument and
                        // `description` as its second.
                        expenseDetails.PetsFormatted = string.Format(TextSource.GetText("CLAIMS_RELOCATING_FORMATTED"), x.count, x.description);
                    }
                    // The formatted pets text is added as a label-only attribute with no value.
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = expenseDetails.PetsFormatted });
                    // This extra row appears only when `misc2` holds text.
                    if (!string.IsNullOrEmpty(x.misc2))
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("ULYFHITMDXXDWJFI"), Value = x.misc2 ?? "" });
                    yield return expenseDetails;
                }
                else if (x.type.IsChangeFeeExpense())
                {
                    // For change fees, `amount` is the new ticket cost, `fee` is the change fee,
                    // and `description` carries the reason for returning early.
                    ChangeFeeExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ChangeFeeExpenseSummaryModel();
                        expenseDetails.ExpenseType = x.type;
                        expenseDetails.Amount = x.amount;
                        expenseDetails.ChangeFee = x.fee;
                        expenseDetails.ReasonForReturningEarly = x.description;
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.StartDate = x.start;
                        expenseDetails.EndDate = x.end;
                    }
                    // Both money rows are always added, formatted as currency with two decimals in
                    // the current culture.
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("VGJGTXUTVXBCIHQY"), Value = expenseDetails.ChangeFee.ToString("C2") ?? "" });
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_NEW_TICKET"), Value = x.amount.ToString("C2") ?? "" });
                    // The reason row is skipped when no reason was given.
                    if (!string.IsNullOrEmpty(expenseDetails.ReasonForReturningEarly))
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("LMVYSKQKADHRTFYP"), Value = expenseDetails.ReasonForReturningEarly });
                    yield return expenseDetails;
                }
                else if (x.type.IsPmvpExpense())
                {
                    // Uses `start` when it has a value and otherwise falls back to `date`. For
                    // example, a null start with a set date shows that date as the start.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    PmvpExpenseSummaryModel expenseDetails;
                    {
                        // Pmvp rows reuse `count` as distance and `description` as the driver's
                        // name.
                        expenseDetails = new PmvpExpenseSummaryModel();
                        expenseDetails.ExpenseType = x.type;
                        expenseDetails.Amount = x.amount;
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.TravelTypeSubheader = x.type.ToExpenseTravelType(this);
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        // Appends the literal unit text, so a count of 120 becomes "120 kms".
                        expenseDetails.KmDrivenFormatted = string.Format("{0} kms", x.count);
                        expenseDetails.DriversName = x.description;
                    }
                    // Driver and distance rows are always added, even when the driver name is
                    // empty.
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("QXCWCRWCHMOLBSOC"), Value = expenseDetails.DriversName });
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("AIOXFJUUMTPQALTU"), Value = expenseDetails.KmDrivenFormatted });
                    yield return expenseDetails;
                }
                else if (x.type.IsPersonalShippingBaggageExpense())
                {
                    // Baggage rows carry no location or dates, only the two amounts shown below.
                    PsBaggageExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new PsBaggageExpenseSummaryModel();
                        expenseDetails.ExpenseType = x.type;
                        expenseDetails.Amount = x.amount;
                        expenseDetails.ShippingCosts = x.fee;
                    }
                    // `amount` and `fee` each get their own currency row.
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("SWXTCVVYLOIDUWWL"), Value = x.amount.ToString("C2") });
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("THRJEGCTPEJIYYPC"), Value = x.fee.ToString("C2") });
                    yield return expenseDetails;
                }
                else if (x.type.IsTptDependentCareExpense())
                {
                    // Same start-date fallback to `date` as the other dated branches.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        // Dependent care transport has a travel-type subheader but no `Location`;
                        // origin and destination go in as attributes instead.
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.TravelTypeSubheader = x.type.ToExpenseTravelType(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // Origin and destination rows are added even when their values are null.
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("PRA_ORIGIN"), Value = x.origin });
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_DESTINATIONLOCATIONLABEL"), Value = x.destination });
                    yield return expenseDetails;
                }
                else if (x.type.IsMedicalExpense())
                {
                    // Medical rows use the same start-to-date fallback and list selected
                    // dependants when any are recorded.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    if (!string.IsNullOrEmpty(x.description))
                    {
                        // `description` holds dependant names separated by the literal token
                        // "[nbr]", and each name is put on its own line. For example, "A[nbr]B"
                        // becomes "A", a newline, then "B".
                        var dependants = string.Join(Environment.NewLine, x.description?.Split(new[] { "[nbr]" }, StringSplitOptions.None));
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_DEPENDANTS_SELECTED"), Value = dependants });
                    }
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.MovingFromStorageLocker)
                {
                    // Storage locker rows use `date` as the single shown date with no end date,
                    // and show the payment period from `start` to `end`.
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = x.date;
                        expenseDetails.EndDate = null;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // Both `start` and `end` must have values here, because `.Value` throws
                    // `InvalidOperationException` on an empty nullable.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_DATESOFPAYMENTS"),
                        Value = x.start.Value.ToLocalizedDateFormat() + " - " + x.end.Value.ToLocalizedDateFormat()
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.StorageCosts)
                {
                    // Storage cost rows use the start-date fallback and show the formatted
                    // distance template with no label.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // The empty label shows only the `DISTANCE_TRAVELED` text, filled with `count`
                    // as its first argument.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = "",
                        Value = string.Format(TextSource.GetText("DISTANCE_TRAVELED"), x.count)
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.MortgageInterest)
                {
                    // Mortgage interest rows have no start or end dates on the model; the address,
                    // lease period and three dates are shown as attributes.
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.ExpenseType = x.type;
                    }
                    // Multi-line address: street, then "city, province", then "country, postal
                    // code". `x.address` must be non-null because its members are read directly.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                        Value = x.address.address + Environment.NewLine +
                            x.address.city + ", " +
                            x.address.province + Environment.NewLine +
                            x.address.country + ", " +
                            x.address.postalCode
                    });
                    // The lease period uses null-conditional calls, so a missing date leaves that
                    // side blank around the localized "TO" word instead of throwing.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("ORIGIN_LEASE"),
                        Value = x.start?.ToLocalizedDateFormat() + " " +
                            TextSource.GetText("TO") + " " +
                            x.end?.ToLocalizedDateFormat()
                    });
                    // These three rows read `date`, `date1` and `date2` in that order; a missing
                    // date gives a null value but the row is still added.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("TIYMRHCDCXCRMYGR"),
                        Value = x.date?.ToLocalizedDateFormat()
                    });
                    // Second of the three date rows, taken from `date1`.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("NGHIPICRUQTBINXG"),
                        Value = x.date1?.ToLocalizedDateFormat()
                    });
                    // Third date row, taken from `date2`.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("GRIDRCDLYDOAYUBF"),
                        Value = x.date2?.ToLocalizedDateFormat()
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.MovingFromPlaceOfEnrollment)
                {
                    // Place-of-enrollment departure rows show the address, the lease start and the
                    // same three date rows, with no dates on the model itself.
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.ExpenseType = x.type;
                    }
                    // Same address layout as the mortgage branch, so `x.address` must be set.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("MOVEPROFILE_DESTADDRESS"),
                        Value = x.address.address + Environment.NewLine +
                            x.address.city + ", " +
                            x.address.province + Environment.NewLine +
                            x.address.country + ", " +
                            x.address.postalCode
                    });
                    // Only the lease start is shown here; a null `start` gives a null value.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("TITLE_DEST_LEASE_START_DATE"),
                        Value = x.start?.ToLocalizedDateFormat()
                    });
                    // Same three date rows, from `date`, `date1` and `date2`.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("TIYMRHCDCXCRMYGR"),
                        Value = x.date?.ToLocalizedDateFormat()
                    });
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("NGHIPICRUQTBINXG"),
                        Value = x.date1?.ToLocalizedDateFormat()
                    });
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("GRIDRCDLYDOAYUBF"),
                        Value = x.date2?.ToLocalizedDateFormat()
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.DestinationResidence)
                {
                    // Destination residence rows use `start` directly as the start date with no
                    // end, plus the address and three date rows.
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = x.start;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // Requires `x.address` to be non-null, as in the other address branches.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("MOVEPROFILE_DESTADDRESS"),
                        Value = x.address.address + Environment.NewLine +
                            x.address.city + ", " +
                            x.address.province + Environment.NewLine +
                            x.address.country + ", " +
                            x.address.postalCode
                    });
                    // Same three date rows as the other residence branches.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("TIYMRHCDCXCRMYGR"),
                        Value = x.date?.ToLocalizedDateFormat()
                    });
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("NGHIPICRUQTBINXG"),
                        Value = x.date1?.ToLocalizedDateFormat()
                    });
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("GRIDRCDLYDOAYUBF"),
                        Value = x.date2?.ToLocalizedDateFormat()
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.MovingToPlaceOfEnrollment)
                {
                    // Arrival at the place of enrollment uses the start-date fallback and shows
                    // only the address.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // `x.address` is dereferenced without a check, so it must be present.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("MOVEPROFILE_ADDRESS"),
                        Value = x.address.address + Environment.NewLine +
                            x.address.city + ", " +
                            x.address.province + Environment.NewLine +
                            x.address.country + ", " +
                            x.address.postalCode
                    });
                    yield return expenseDetails;
                }
                else if (x.type == ExpenseType.PetDeposit)
                {
                    // Pet deposit rows show `date` as the single date and `date1` as the payment
                    // date.
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = x.date;
                        expenseDetails.EndDate = null;
                        expenseDetails.ExpenseType = x.type;
                    }
                    // `date1` must have a value, because `.Value` throws on an empty nullable
                    // before the `?? ""` can apply.
                    expenseDetails.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_DATE_OF_PAYMENT_TITLE"),
                        Value = x.date1.Value.ToLocalizedDateFormat() ?? ""
                    });
                    yield return expenseDetails;
                }
                else if (x.type.IsSEEExpense())
                {
                    // Rows for the `IsSEEExpense` types add the supplier company name from
                    // `description` when it is present.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    if (!string.IsNullOrEmpty(x.description))
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("SUPPLIER_COMPANYNAME"), Value = x.description });
                    yield return expenseDetails;
                }
                else
                {
                    // Fallback for every other allowed type: subheader, location, amount and
                    // dates, plus an optional comments row from `description`.
                    var startDate = x.start != null && x.start != null ? x.start : x.date;
                    ExpenseSummaryModel expenseDetails;
                    {
                        expenseDetails = new ExpenseSummaryModel();
                        expenseDetails.TravelTypeSubheader = x.type.ToExpenseTravelType(this);
                        expenseDetails.Location = x.ToLocationFormatted(this);
                        expenseDetails.AmountFormatted = string.Format("{0:C2}", x.amount);
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                        expenseDetails.ExpenseType = x.type;
                    }
                    if (!string.IsNullOrEmpty(x.description))
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("_MOBILE_COMMENTS"), Value = x.description });
                    yield return expenseDetails;
                }
            }

            // Second pass over `UserFlowState.pmvs`, filtered by `_pmvsFlow`. Entries allowed by
            // the filter whose type fails `IsPmvExpense` are skipped without output.
            foreach (var x in UserFlowState.pmvs.Where(x => _pmvsFlow.Any(e => e == x.type)))
            {
                // Computed before the type check, with the same fallback from `start` to `date`.
                var startDate = x.start != null && x.start != null ? x.start : x.date;
                if (x.type.IsPmvExpense())
                {
                    var expenseDetails = new PmvExpenseSummaryModel();
                    {
                        expenseDetails.ExpenseType = x.type;
                        expenseDetails.Subheader = x.type.ToExpenseTravelType(this);
                        expenseDetails.Location = x.location;
                        // Looks up titles by matching `Id` against the stored codes. A null list
                        // or an unknown code leaves the title null.
                        expenseDetails.VehicleType = vehicles?.FirstOrDefault(v => v.Id.Equals(x.vehicleType))?.Title;
                        expenseDetails.ProvinceOfRegistration = provinces?.FirstOrDefault(p => p.Id.Equals(x.province))?.Title;
                        // A non-zero mileage is shown as a number, for example 350 becomes "350
                        // kms". Zero shows the localized allowance text instead.
                        expenseDetails.PromilesFormatted = x.mileage != 0
                            ? $"{x.mileage} kms"
                            : TextSource.GetText("YOUR_KILOMETER_ALLOWENCE");
                        expenseDetails.PromilesAmount = x.mileage;
                        expenseDetails.StartDate = startDate;
                        expenseDetails.EndDate = x.end;
                    }
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("MOVEPROFILE_VEHICLEPROVINCE"), Value = expenseDetails.ProvinceOfRegistration });
                    expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("MOVEPROFILE_VEHICLETYPE"), Value = expenseDetails.VehicleType });
                    // A positive mileage gets a labelled row; otherwise the allowance text is
                    // added as a value with no label.
                    if (x.mileage > 0)
                        expenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_PMV_PROMILESTITLE"), Value = expenseDetails.PromilesFormatted });
                    else
                        expenseDetails.Attributes.Add(new AttributeModel { Value = expenseDetails.PromilesFormatted });
                    yield return expenseDetails;
                }
            }

            // Add Meal Expense Summary
            if (!(UserFlowState?.mealAllowances?.Any() ?? false))
                yield break;

            // True when at least one meal allowance entry has all three zones equal to
            // `OVERSEAS_MEAL_ZONE_ID`. For example, two days with one all overseas and one
            // domestic gives true. Each zone id must be non-null, because `Equals` is called on
            // it.
            var hasOnlyOverseasMeals = UserFlowState?.mealAllowances?.Any(x =>
                    x.BreakfastMealZoneId.Equals(OVERSEAS_MEAL_ZONE_ID)
                        && x.LunchMealZoneId.Equals(OVERSEAS_MEAL_ZONE_ID)
                        && x.DinnerMealZoneId.Equals(OVERSEAS_MEAL_ZONE_ID));

            // A null result, from missing allowances, counts as false.
            var isTbd = hasOnlyOverseasMeals.GetValueOrDefault();
            // Adds meal, incidental and miscellaneous amounts across every entry. For example,
            // entries of 50+10+0 and 40+0+5 total 105.
            var mealsTotal = UserFlowState.mealAllowances?.Sum(x => x.MealAmount + x.IncidentalAmount + x.MiscellaneousAmount);
            // "TBD" is a literal, untranslated string; otherwise the total is formatted as
            // currency with two decimals.
            var mealsTotalFormatted = isTbd ? "TBD" : $"{mealsTotal:C2}";

            // Meals are one combined row for the whole trip: travellers as the location and the
            // trip start and end from details.
            var mealExpenseDetails = new ExpenseSummaryModel()
            {
                Location = this.TravellersFormatted,
                StartDate = UserFlowState?.details?.start,
                EndDate = UserFlowState?.details?.end,
                ExpenseType = ExpenseType.Meals,
                AmountFormatted = mealsTotalFormatted
            };
            // The comments row is added only when `MealsComment` holds text.
            if (!string.IsNullOrEmpty(MealsComment))
                mealExpenseDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("_MOBILE_COMMENTS"), Value = MealsComment });
            yield return mealExpenseDetails;
        }

        /// <summary>
        /// Default carrier choices are air then train; subclasses override to change the list.
        /// </summary>
        public virtual List<CarrierTypeOptionsModel> GetCarrierTypes()
        {
            return new List<CarrierTypeOptionsModel>
            {
                new CarrierTypeOptionsModel()
                {
                    Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELAIR"),
                    Type = CarrierType.CarrierType.Air
                },
                 new CarrierTypeOptionsModel()
                {
                    Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN"),
                    Type = CarrierType.CarrierType.Train
                }
            };
        }

        /// <summary>
        /// Returns seven transport modes in a fixed display order, each titled by a `TextSource`
        /// key; subclasses may override.
        /// </summary>
        public virtual List<TransportModeModel> GetTransportationModes()
        {
            return new List<TransportModeModel>
            {
                new TransportModeModel()
                {
                    Title = TextSource.GetText("TITLE_AIRLINE"),
                    Type = TransportMode.Airline
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("CLAIMS_RENTALCAR"),
                    Type = TransportMode.RentalCar
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"),
                    Type = TransportMode.Pmv
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("CLAIMS_PMVPASSENGER"),
                    Type = TransportMode.PmvPassenger
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("CLAIMS_TAXITITLE"),
                    Type = TransportMode.TaxiService
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("CLAIMS_PUBLICTRANSPORTATION"),
                    Type = TransportMode.PublicTransportation
                },
                new TransportModeModel()
                {
                    Title = TextSource.GetText("KC_OTHERLABEL"),
                    Type = TransportMode.Other
                }
            };
        }

        /// <summary>
        /// Maps the short stored flags in `UserFlowState.details` onto the overview model's
        /// booleans. When details are missing it returns an empty model, with every flag at its
        /// default.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var response =  new OverviewDataModel();
            if (UserFlowState.details == null) return response;

            // `toDestination` holds one value, so at most one of these three travel-mode flags can
            // be true.
            response.IsTravelModeCommercialTransportationSelected = UserFlowState.details.toDestination == ToDestination.ct;

            response.IsTravelModePmvSelected = UserFlowState.details.toDestination == ToDestination.pv;

            response.IsTravelModeRentalCarSelected = UserFlowState.details.toDestination == ToDestination.rc;

            // When `onSite` is null, all on-site transport flags stay at their default of false.
            if ( UserFlowState.details.onSite != null)
            {
                response.IsTransportModeAirlineSelected = UserFlowState.details.onSite.al;

                response.IsTransportModeRentalCarSelected = UserFlowState.details.onSite.rc;

                response.IsTransportModePmvPassengerSelected = UserFlowState.details.onSite.pp;

                response.IsTransportModePmvSelected = UserFlowState.details.onSite.pv;

                response.IsTransportModePublicTransportationSelected = UserFlowState.details.onSite.pt;

                response.IsTransportModeTaxiServiceSelected = UserFlowState.details.onSite.ts;

                response.IsTransportModeOtherSelected = UserFlowState.details.onSite.ot;
            }

            // `noLodging` is copied only when a lodging object exists; otherwise the none flag
            // stays at its default.
            if (UserFlowState.details.lodging != null)
            {
                response.IsLodgingCommercialSelected = UserFlowState.details.lodging.co;

                response.IsLodgingRecreationalVehicleSelected = UserFlowState.details.lodging.rv;

                response.IsLodgingPrivateSelected = UserFlowState.details.lodging.pr;

                response.IsLodgingNoneSelected = UserFlowState.details.noLodging;
            }

            // The following flags are copied straight from details without further logic.
            response.IsReceiveMealAllowanceSelected = UserFlowState.details.fullMeals;

            response.IsModifiedTravelDatesSelected = UserFlowState.details.datesModified;

            response.IsUsedDependentCareSelected = UserFlowState.details.dependantCare;

            response.IsUsedPetBoardingServicesSelected = UserFlowState.details.petBoarding;

            // `petServices` is dereferenced directly, so it must be non-null whenever details
            // exist.
            response.IsUsedPetShippingServicesServiceSelected = UserFlowState.details.petServices.sh;

            response.IsUsedPetBoardingServicesServiceSelected = UserFlowState.details.petServices.bo;

            response.IsUsedPhoneFaxIntServicesSelected = UserFlowState.details.commServices;

            return response;
        }

        /// <summary>
        /// Null when the state or details are missing.
        /// </summary>
        public string MoveType { get { return UserFlowState?.details?.moveType; } }

        /// <summary>
        /// Joins five address parts with ", ". Null parts become empty but the separators remain,
        /// so an empty address yields ", , , , ".
        /// </summary>
        public string AddressFormated
        {
            get
            {
                return
                    UserFlowState?.details?.addressDetails?.Address + ", " +
                    UserFlowState?.details?.addressDetails?.City + ", " +
                    UserFlowState?.details?.addressDetails?.ProvinceOther + ", " +
                    UserFlowState?.details?.addressDetails?.CountryId + ", " +
                    UserFlowState?.details?.addressDetails?.PostalCode;
            }
        }

        /// <summary>
        /// Forms "origin TO destination" using the localized word for TO; missing parts leave gaps
        /// around it.
        /// </summary>
        public string PostingFormatted { get { return UserFlowState?.details?.origin + " " + TextSource.GetText("TO") + " " + UserFlowState?.details?.destination; } }

        /// <summary>
        /// Compares the stored id exactly with `INTERNATIONAL_MOVE_TYPE_ID`.
        /// </summary>
        public bool IsInternationalMoveType { get { return UserFlowState?.details?.moveType == INTERNATIONAL_MOVE_TYPE_ID; } }

        /// <summary>
        /// Maps a display name to a stored id and canonical name, ignoring case. For example,
        /// "international move" stores `INTMOV` and "International Move". A null or unrecognised
        /// name clears both fields. `UserFlowState.details` must be non-null.
        /// </summary>
        public void SetMoveTypeByName(string moveName)
        {
            var movenameLower = moveName?.ToLowerInvariant();
            if (movenameLower == INTERNATIONAL_MOVE_NAME.ToLowerInvariant())
            {
                UserFlowState.details.moveType = INTERNATIONAL_MOVE_TYPE_ID;
                UserFlowState.details.moveName = INTERNATIONAL_MOVE_NAME;
            }
            else if (movenameLower == PLACE_OF_ENROLLMENT_MOVE_NAME.ToLowerInvariant())
            {
                UserFlowState.details.moveType = PLACE_OF_ENROLLMENT_MOVE_TYPE_ID;
                UserFlowState.details.moveName = PLACE_OF_ENROLLMENT_MOVE_NAME;
            }
            else
            {
                UserFlowState.details.moveType = null;
                UserFlowState.details.moveName = null;
            }
        }

        /// <summary>
        /// Empty when details are missing. Otherwise the " - " separator always appears, even if
        /// one or both dates are null.
        /// </summary>
        public string TravelDatesFormatted
        {
            get
            {
                if (UserFlowState?.details != null)
                    return UserFlowState?.details.start?.ToLocalizedDateFormat() +
                        " - " +
                        UserFlowState?.details.end?.ToLocalizedDateFormat();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Rental car and pmv travel show only the travel mode. Single-carrier travel with no
        /// carrier text does the same. Any other case appends " - " and the carrier text from
        /// `CommCarrierFormatted`. The first comparison reads `UserFlowState.details` without a
        /// null check.
        /// </summary>
        public virtual string ToDestinationFormatted
        {
            get
            {
                if (UserFlowState.details.toDestination == ToDestination.rc ||
                    UserFlowState.details.toDestination == ToDestination.pv ||
                    (!MultiCommercialCarriers && string.IsNullOrEmpty(UserFlowState?.details?.commCarrierType.ToFormatted(s => TextSource.GetText(s)))))
                    return UserFlowState?.details?.toDestination.ToFormatted(s => TextSource.GetText(s)) ?? "";
                else
                    return UserFlowState?.details?.toDestination.ToFormatted(s => TextSource.GetText(s)) + " - " + this.CommCarrierFormatted();
            }
        }

        /// <summary>
        /// Null when details or `toCarrier` are missing, rather than an empty sequence.
        /// </summary>
        public IEnumerable<string> ToCarriers
        {
            get
            {
                return UserFlowState?.details?.toCarrier?.ToFromCarrierFormatted(s => TextSource.GetText(s));
            }
        }

        /// <summary>
        /// Null when details or `onSite` are missing.
        /// </summary>
        public IEnumerable<string> OnSiteTransportation
        {
            get
            {
                return UserFlowState?.details?.onSite?.ToOnSiteTransportationFormatted(s => TextSource.GetText(s));
            }
        }

        /// <summary>
        /// Lodging is reported at the trip destination.
        /// </summary>
        public string LodgingLocation { get { return UserFlowState?.details?.destination; } }

        /// <summary>
        /// Counts selected travellers by person type and builds a comma-separated description. For
        /// example, 2 members, 0 spouses and 3 children trace to "2 {member}s, 3 {dependant}". The
        /// literal "s" is appended only for members and spouses, never for children. No selected
        /// travellers gives an empty string.
        /// </summary>
        public string TravellersFormatted
        {
            get
            {
                var included = this.GetTravellers().Where(x => x.selected);
                var numberMember = included.Count(x => x.Type == (int)Fin1PersonDataType.Member);
                var numberSpouse = included.Count(x => x.Type == (int)Fin1PersonDataType.Spouse);
                var numberChildren = included.Count(x => x.Type == (int)Fin1PersonDataType.Dependents);

                var stringBuilder = new StringBuilder();
                if (numberMember > 1)
                {
                    // Pluralises by appending a literal "s" to the localized word.
                    stringBuilder.Append(string.Format("{0} {1}s", numberMember, TextSource.GetText("CLAIMS_MEMBER")));
                }
                else if (numberMember == 1)
                {
                    // A null localized member text is replaced by an empty string.
                    stringBuilder.Append((TextSource.GetText("CLAIMS_MEMBER")) ?? "");
                }

                // A separator follows the member part only when a spouse or child part comes after
                // it.
                if (numberMember > 0)
                {
                    if (numberSpouse > 0 || numberChildren > 0)
                        stringBuilder.Append(", ");
                }

                if (numberSpouse > 1)
                {
                    stringBuilder.Append(string.Format("{0} {1}s", numberSpouse, TextSource.GetText("CLAIMS_SPOUSE")));
                }
                else if (numberSpouse == 1)
                {
                    stringBuilder.Append(TextSource.GetText("CLAIMS_SPOUSE"));
                }

                // The comma between spouse and children appears only when both are present.
                if (numberSpouse > 0 && numberChildren > 0)
                {
                    stringBuilder.Append(", ");
                }

                if (numberChildren > 1)
                {
                    stringBuilder.Append(string.Format("{0} {1}", numberChildren, TextSource.GetText("MOVEPROFILE_ADDDEPENDANTBTN")));
                }
                else if (numberChildren == 1)
                {
                    // The single child case writes the count "1 " explicitly before the label.
                    stringBuilder.Append("1 " + TextSource.GetText("MOVEPROFILE_ADDDEPENDANTBTN"));
                }

                return stringBuilder.ToString();
            }
        }

        #region Computed Values

        /// <summary>
        /// With multiple carriers allowed it lists every selected carrier; otherwise it formats the
        /// single stored carrier type.
        /// </summary>
        protected string CommCarrierFormatted()
        {
            if (MultiCommercialCarriers)
            {
                return GetCarrierListFormatted();
            }
            else
            {
                return UserFlowState?.details?.commCarrierType.ToFormatted(s => TextSource.GetText(s));
            }
        }

        /// <summary>
        /// Appends the selected carriers in a fixed order: air, train, then a literal third label
        /// that is not localized. Entries are separated by ", ", and the result is empty when none
        /// are selected. For example, air and the third flag set give "{air}, " plus that label.
        /// </summary>
        protected string GetCarrierListFormatted()
        {
            var carrierList = string.Empty;

            if (UserFlowState?.details?.commCarrier.ai == true)
            {
                carrierList = TextSource.GetText("TRIP_TRIPMODEOFTRAVELAIR");
            }
            if (UserFlowState?.details?.commCarrier.tr == true)
            {
                if (!string.IsNullOrEmpty(carrierList))
                    carrierList = carrierList + ", " + TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN");
                else
                    carrierList += TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN");
            }
            if (UserFlowState?.details?.commCarrier.qm == true)
            {
                if (!string.IsNullOrEmpty(carrierList))
                    carrierList += ", Queen Mary";
                else
                    carrierList += "Queen Mary";
            }

            return carrierList;
        }

        /// <summary>
        /// Whole days between the trip end and start, or 0 when either date is missing. The count
        /// is not inclusive, so the same start and end day gives 0. An end three days after the
        /// start gives 3, and an end before the start gives a negative number.
        /// </summary>
        public int NumberOfDays
        {
            get
            {
                if (!UserFlowState.details.end.HasValue || !UserFlowState.details.start.HasValue)
                    return 0;

                return (UserFlowState.details.end.Value - UserFlowState.details.start.Value).Days;
            }
        }

        /// <summary>
        /// Incidentals are shown only for the HHT, DIT and SET draft states unless a subclass
        /// overrides this.
        /// </summary>
        public virtual bool ShowIncidentalsAmount { get { return this is HHT.HHTDraftState || this is DIT.DITDraftState || this is SET.SETDraftState; } }
        /// <summary>
        /// The miscellaneous amount is shown only for the UAT, RTA, MTD and RTLTS draft states.
        /// </summary>
        public bool ShowMiscAmount { get { return this is UAT.UATDraftState || this is RTA.RTADraftState || this is MTD.MTDDraftState || this is RTLTS.RTLTSDraftState; } }

        /// <summary>
        /// True only when temp duty is selected and the draft is an HHT, DIT or MTD state.
        /// </summary>
        public bool OverrideAndNavigateToCustomMeals { get { return IsTempDutySelected && (this is HHT.HHTDraftState || this is DIT.DITDraftState || this is MTD.MTDDraftState); } }
        public bool IsTempDutySelected { get { return UserFlowState?.details?.tempDuty ?? false; } }
        /// <summary>
        /// The `ToYesNo` helper in the base turns the nullable flag into display text.
        /// </summary>
        public string TempDuty { get { return ToYesNo(UserFlowState?.details?.tempDuty); } }
        public DateTimeOffset? TempDutyStart { get { return UserFlowState?.details?.tempDutyStartDate; } }
        public DateTimeOffset? TempDutyEnd { get { return UserFlowState?.details?.tempDutyEndDate; } }
        /// <summary>
        /// The " - " separator is always present, even when either date is missing.
        /// </summary>
        public string TempDutyDatesFormatted
        {
            get
            {
                return TempDutyStart?.ToLocalizedDateFormat() + " - " + TempDutyEnd?.ToLocalizedDateFormat();
            }
        }

        public DateTimeOffset? LeaveStart { get { return UserFlowState?.details?.leaveStartDate; } }
        public DateTimeOffset? LeaveEnd { get { return UserFlowState?.details?.leaveEndDate; } }
        /// <summary>
        /// Same pattern as the temp duty range, using the stored leave dates.
        /// </summary>
        public string LeaveDatesFormatted
        {
            get
            {
                return LeaveStart?.ToLocalizedDateFormat() + " - " + LeaveEnd?.ToLocalizedDateFormat();
            }
        }

        /// <summary>
        /// Plain properties held on this object only, not in `UserFlowState`.
        /// </summary>
        public DateTimeOffset? PackingStart { get; set; }
        public DateTimeOffset? PackingEnd { get; set; }

        public string HhtAfterCos { get { return ToYesNo(UserFlowState?.details?.hhtAfterCos); } }

        /// <summary>
        /// Fixed English text that is not looked up through `TextSource`.
        /// </summary>
        public string CosDisclaimer { get { return "This claim will cover expenses for 5 days of HHT, and a further 5 days of ILM&M."; } }

        /// <summary>
        /// False when state or details are missing.
        /// </summary>
        public bool IsCosSelected { get { return UserFlowState?.details?.hhtAfterCos ?? false; } }

        /// <summary>
        /// COS date and extended HHT options appear only for the HHT draft state.
        /// </summary>
        public bool ShowCosDate { get { return this is HHT.HHTDraftState; } }

        public bool ShowExtendedHht { get { return this is HHT.HHTDraftState; } }

        public string ModifiedTravelDates { get { return ToYesNo(UserFlowState?.details?.datesModified); } }

        /// <summary>
        /// The bool form drives visibility and the formatted form is for display; both read
        /// `dependantCare`.
        /// </summary>
        public bool DependantCare { get { return UserFlowState?.details?.dependantCare ?? false; } }
        public string DependantCareFormatted { get { return ToYesNo(UserFlowState?.details?.dependantCare); } }

        public string TptForDependantCare { get { return ToYesNo(UserFlowState?.details?.depCareTransport); } }

        public string PetBoarding { get { return ToYesNo(UserFlowState?.details?.petBoarding); } }

        /// <summary>
        /// If `UserFlowState` is set, `details` must be too, since the access after `details` has
        /// no null-conditional.
        /// </summary>
        public string PhoneFaxInternet { get { return ToYesNo(UserFlowState?.details.commServices); } }

        /// <summary>
        /// Missing state reads as false for visibility checks.
        /// </summary>
        public bool ExcessBaggage { get { return UserFlowState?.details?.baggageService ?? false; } }
        public string ExcessBaggageFormatted { get { return ToYesNo(UserFlowState?.details?.baggageService); } }

        /// <summary>
        /// Virtual titles so a subclass can change the on-site and to-from-carrier wording.
        /// </summary>
        public virtual string RentalCarOnSiteTitle { get { return TextSource.GetText("CLAIMS_RENTAL_CAR_ON_SITE"); } }
        public virtual string PmvOnSiteTitle { get { return TextSource.GetText("CLAIMS_PMVP_ON_SITE"); } }
        public virtual string TaxiServiceOnSiteTitle { get { return TextSource.GetText("CLAIMS_TAXI_ON_SITE"); } }
        public virtual string TaxiServiceToFromCarrierTitle { get { return TextSource.GetText("CLAIMS_TAXI_TO_FROM_CARRIER"); } }
        public virtual string PublicTransportationOnSiteTitle { get { return TextSource.GetText("CLAIMS_PUBLIC_TRANS_ON_SITE"); } }
        public virtual string OtherTransportationOnSiteTitle { get { return TextSource.GetText("CLAIMS_OTHER_TRAN_ON_SITE"); } }

        /// <summary>
        /// Reads false when there is no state. The setter silently does nothing when
        /// `UserFlowState` is null.
        /// </summary>
        public bool IsDomesticMealTravel
        {
            get
            {
                return UserFlowState?.isDomesticMealTravel ?? false;
            }

            set
            {
                if (UserFlowState != null)
                    UserFlowState.isDomesticMealTravel = value;
            }
        }


        #endregion Computed Values
    }
}
