/*
 * Builds the grouped summary a home-sale claim shows before it is submitted. It reads everything
 * from the shared draft state HSDraftState and writes display rows into the inherited
 * GroupExpenses collection. LoadAttributeLists first prunes the draft: expense types covered by
 * third-party service flags are removed and listed, and types whose category flag is off are
 * removed through RemoveExpensesType. The per-category expense lists are read only after that
 * pruning, so pruned types never reach the summary. GroupExpenses is then cleared and filled in a
 * fixed order: origin address, property details, up to five expense categories that have entries,
 * and a closing group for third-party services and miscellaneous expenses.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    /// <summary>
    /// Home-sale variant of the home-expense submit-claim screen; it adds only the
    /// LoadAttributeLists override and the flag-based removal helper, and both work on the
    /// inherited HSDraftState, TextSource and GroupExpenses members.
    /// </summary>
    public class HSSubmitClaimViewModel : HomeExpenseSubmitClaimViewModel
    {
        public HSSubmitClaimViewModel()
        {
        }

        /// <summary>
        /// Rebuilds the whole summary from the draft each time it runs; because GroupExpenses is
        /// cleared before any group is added, a second run replaces the rows instead of duplicating
        /// them.
        /// </summary>
        protected override void LoadAttributeLists()
        {
            Title = TextSource.GetText("TITLE_HOME_SALE_CLAIM_SUMMARY");
            CommentTitle = TextSource.GetText("KLDRWRKWTJXYQVWM");

            // Each third-party flag that is set does two things: it adds a numbered line to the
            // closing group and it asks the draft to drop that expense type.
            TSPSServices tsps = HSDraftState.GetTSPSServices();

            // Collects the numbered third-party lines; its own count supplies each number, so the
            // first flag that is set gets 1 whatever its position. Example: with only ltc and rec
            // set, the title line is formatted with 1 and the commission line with 2.
            var validLsit = new List<string>();

            if (tsps.maf)
            {
                // Count + 1 is read before Add, so it is the 1-based position this line will take
                // in the list.
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_HOME_APPRAISAL"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.HomeAppraisalFee);
            }

            if (tsps.merp)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_MORTGAGE_EARLYPENALTY"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.MortgageEarlyRepaymentPenalty);
            }
            if (tsps.ltc)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_LOAD_TITLE"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.LegalTaxCertificate);
            }
            if (tsps.ldf)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_LEGAL_FEES_DISBURSEMENT"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.LegalFeesDisbursement);
            }
            if (tsps.cs)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_COURIER_SERVICE"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.CourierService);
            }
            if (tsps.hibs)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_HOME_INSPECTION"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.HomeInspectionBasicServices);
            }
            if (tsps.rec)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_REAL_ESTATE_COMM"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.RealEstateCommission);
            }
            if (tsps.mi)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_MARKETINGINCNTIVE"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.MarketingIncentive);
            }

            if (tsps.aia)
            {
                validLsit.Add(string.Format(TextSource.GetText("DYNAMIC_APPRAISAL_ACREAGE"), validLsit.Count + 1));
                HSDraftState.RemoveExpensesType(ExpenseType.AppraisalInAcreage);
            }

            // These category objects carry one keep flag per expense type; they are read after the
            // third-party removals, and the calls below drop each type whose flag is false.
            var mortgageAndFinancing = HSDraftState.GetMortgageAndFinancing();
            var legalAndTax = HSDraftState.GetLegalAndTax();
            var inspection = HSDraftState.GetInspections();
            var sellingCosts = HSDraftState.GetSellingCosts();
            var otherHomeSaleExpenses = HSDraftState.GetOtherHsServices();

            // A type ends up removed if its third-party flag is set or its category flag is false;
            // for example, HomeAppraisalFee is dropped when tsps.maf is true even if
            // mortgageAndFinancing.maf is also true.
            RemoveExpensesType(mortgageAndFinancing.maf, ExpenseType.HomeAppraisalFee);
            RemoveExpensesType(mortgageAndFinancing.hea, ExpenseType.HighRatioEarlyAmortization);
            RemoveExpensesType(mortgageAndFinancing.merp, ExpenseType.MortgageEarlyRepaymentPenalty);
            RemoveExpensesType(legalAndTax.ltc, ExpenseType.LegalTaxCertificate);
            RemoveExpensesType(legalAndTax.ldf, ExpenseType.LegalFeesDisbursement);
            RemoveExpensesType(legalAndTax.afpaf, ExpenseType.AdditionalServiceFeesPoaAmendmentRestatement);
            RemoveExpensesType(legalAndTax.cs, ExpenseType.CourierService);

            RemoveExpensesType(inspection.hibs, ExpenseType.HomeInspectionBasicServices);
            RemoveExpensesType(inspection.scl, ExpenseType.SolidFuelChimneysLevel);
            RemoveExpensesType(inspection.wett, ExpenseType.WellEnvironmentalTestTwoTypes);
            RemoveExpensesType(inspection.wwp, ExpenseType.WaterWellPump);
            RemoveExpensesType(inspection.ssi, ExpenseType.SepticSystemInspection);
            RemoveExpensesType(inspection.pi, ExpenseType.PoolInspection);
            RemoveExpensesType(inspection.ti, ExpenseType.TankInspection);
            // A single hvac flag governs both HVAC expense types, so they are kept or removed
            // together.
            RemoveExpensesType(inspection.hvac, ExpenseType.HvacLargerProperty);
            RemoveExpensesType(inspection.hvac, ExpenseType.HvacSmallProperty);

            RemoveExpensesType(sellingCosts.pse, ExpenseType.PreSaleRepairsByExternalServices);
            RemoveExpensesType(sellingCosts.rec, ExpenseType.RealEstateCommission);
            RemoveExpensesType(sellingCosts.mi, ExpenseType.MarketingIncentive);
            RemoveExpensesType(sellingCosts.hs, ExpenseType.HomeStaging);

            RemoveExpensesType(otherHomeSaleExpenses.co, ExpenseType.CourierOrigin);            
            RemoveExpensesType(otherHomeSaleExpenses.aia, ExpenseType.AppraisalInAcreage);
            // Cleared only after all pruning and before any group is built, so the view never
            // mixes rows from a previous load with these.
            GroupExpenses.Clear();

            GroupExpense groupPropertyDetails = new GroupExpense();
            // isDependentInThirdLocation is true only when the flow state and its details exist
            // and the flag is exactly true; any null along the chain yields false.
            ClaimDetails claimDetails = HSDraftState?.UserFlowState?.details;
            bool isDependentInThirdLocation = claimDetails?.isDependentInThirdLocation == true;
            // The primary address is displayed only in the third-location case, inside the
            // property-details group.
            var primaryAddress = isDependentInThirdLocation ? HSDraftState.GetPrimaryAddress() : HSDraftState.GetOriginAddress();

            // The property-details row is created here but filled and added after the origin
            // group, so origin comes first in GroupExpenses.
            var pPropertyDetails = new ExpenseSummaryModel();
            pPropertyDetails.HideSeparatorLine = true;

            GroupExpense groupOriginDetails = new GroupExpense();
            var originAddress = HSDraftState.GetOriginAddress();

            var pOriginDetails = new ExpenseSummaryModel();
            pOriginDetails.HideSeparatorLine = true;
            pOriginDetails.ExpenseTitle = TextSource.GetText("RENTAL_EXPENSES_ORIGIN_DETAILS_TITLE");
            // The address renders on three lines: the street, then city and province code, then
            // country code and postal code joined by a comma with no space.
            pOriginDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                Value =
                    $"{originAddress.Address}{System.Environment.NewLine}{originAddress.City}, {originAddress.ProvinceId}{System.Environment.NewLine}{originAddress.CountryId},{originAddress.PostalCode}"
            });
            groupOriginDetails.Expenses.Add(pOriginDetails);
            GroupExpenses.Add(groupOriginDetails);



            pPropertyDetails.ExpenseTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE");
            // The principal address row is added only when the dependent is in a third location.
            if (isDependentInThirdLocation)
            {
                pPropertyDetails.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"),
                    Value =
                        $"{primaryAddress.Address}{System.Environment.NewLine}{primaryAddress.City}, {primaryAddress.ProvinceId}{System.Environment.NewLine}{primaryAddress.CountryId},{primaryAddress.PostalCode}"
                });
            }

            // The "{0}" format renders the raw value in the current culture with no currency
            // symbol, unlike the expense amounts formatted with C2 below.
            pPropertyDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("OVBQUBPTWTWQEWLY"),
                Value = string.Format("{0}", claimDetails.appraisedValue)
            });

            pPropertyDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("PRA_SELLPRICE"),
                Value = string.Format("{0}", claimDetails.salePrice)
            });

            // The unit is appended as fixed text, so a lotSize of 2.5 shows as "2.5 Acres" with
            // the current culture's decimal separator.
            pPropertyDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("TEXT_LOT_SIZE"),
                Value = string.Format("{0} Acres", claimDetails.lotSize)
            });

            // ToYesNo turns the flag into display text; the ownership percentage row that follows
            // appears only when the flag is true.
            pPropertyDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("IS_THIS_PROPERTY_COOWNED"),
                Value = HSDraftState.ToYesNo(claimDetails.isPropertyOwned)
            });

            if (claimDetails.isPropertyOwned)
            {
                // The sign is appended after default formatting, so an ownedPercent of 50 shows as
                // "50%".
                pPropertyDetails.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("PERCENT_RESIDENCE"),
                    Value = $"{claimDetails.ownedPercent}%"
                });
            }

            pPropertyDetails.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("MOVEPROFILE_ISINCOMEPRODUCING2"),
                Value = HSDraftState.ToYesNo(claimDetails.incomeProducing)
            });

            // Same pattern as ownership: the principal-residence percentage row follows the
            // income-producing answer only when that answer is true.
            if (claimDetails.incomeProducing)
            {
                pPropertyDetails.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("HOME_PURCHASE_GENERALINFO_OCCUPIED_PRINCIPAL_RESIDENCE"),
                    Value = $"{claimDetails.occupiedAsPrincipalResidencePercent}%"

                });

            }

            groupPropertyDetails.Expenses.Add(pPropertyDetails);
            GroupExpenses.Add(groupPropertyDetails);


            // Each category group below is added only when the draft still has entries for it
            // after pruning, so an empty category produces no heading.
            var mortgageFinancingExpenses = HSDraftState.GetAllMortgageAndFinancingExpenses();
            if (mortgageFinancingExpenses.Any())
            {
                var mortgageFinancing = new GroupExpense() { GroupTitle = TextSource.GetText("MORTGAGE_FINANCING_TITLE") };
                foreach (var expense in mortgageFinancingExpenses)
                {
                    // Every row starts with the common mapping: the date, the amount as currency
                    // with two decimals in the current culture, the location as subheader and the
                    // description as second subheader. The type-specific branches below then
                    // override parts of it.
                    var pMortgageFinancing = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pMortgageFinancing.StartDate = expense?.date;
                    pMortgageFinancing.AmountFormatted = $"{expense?.amount:C2}";
                    pMortgageFinancing.Subheader = expense?.location;
                    pMortgageFinancing.TravelTypeSubheader = expense?.description;

                    if (expense.type == ExpenseType.HomeAppraisalFee)
                    {
                        pMortgageFinancing.ExpenseTitle = TextSource.GetText("HOME_APPRAISAL_FEE_TITLE");
                    }

                    // For this type the amount line is blanked, and the amount and fee are shown
                    // instead inside two templated attribute lines, with AttributesBelow set to
                    // false.
                    if (expense.type == ExpenseType.HighRatioEarlyAmortization)
                    {
                        pMortgageFinancing.AttributesBelow = false;
                        pMortgageFinancing.AmountFormatted = string.Empty;

                        pMortgageFinancing.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_ORIGINALPURCHASE_PRICE"), expense?.amount) });
                        pMortgageFinancing.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_SALE_PRICE"), expense?.fee) });

                    }

                    // The description moves from the second subheader into a templated attribute,
                    // and clearing TravelTypeSubheader keeps it from appearing twice.
                    if (expense.type == ExpenseType.MortgageEarlyRepaymentPenalty)
                    {
                        pMortgageFinancing.AttributesBelow = false;
                        pMortgageFinancing.TravelTypeSubheader = string.Empty;
                        pMortgageFinancing.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_INTENTION_DESTINATION"), expense?.description) });
                    }


                    mortgageFinancing.Expenses.Add(pMortgageFinancing);
                }

                GroupExpenses.Add(mortgageFinancing);
            }


            var legalExpenses = HSDraftState.GetAllLegalTaxExpenses();
            if (legalExpenses.Any())
            {
                var legalExpense = new GroupExpense() { GroupTitle = TextSource.GetText("LEGAL_TAX_TITLE") };
                foreach (var expense in legalExpenses)
                {
                    var pLegalTax = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pLegalTax.StartDate = expense?.date;
                    pLegalTax.AmountFormatted = $"{expense?.amount:C2}";
                    pLegalTax.Subheader = expense?.location;
                    pLegalTax.TravelTypeSubheader = expense?.description;

                    // Both subheaders are cleared because the description and location are shown
                    // again as the two service-provider attributes.
                    if (expense.type == ExpenseType.LegalFeesDisbursement)
                    {
                        pLegalTax.AttributesBelow = false;
                        pLegalTax.Subheader = string.Empty;
                        pLegalTax.TravelTypeSubheader = string.Empty;
                        pLegalTax.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_SERVICE_PROVIDER"), expense?.description) });
                        pLegalTax.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_LOCATION_SERVICE_PROVIDER"), expense?.location) });
                    }

                    // StartDate is cleared so the row has no header date. Instead, date and end
                    // appear as labelled attributes formatted as two-digit day, full month name
                    // and four-digit year, using a culture built from the current culture's name.
                    // A null date leaves that attribute's value null.
                    if (expense.type == ExpenseType.AdditionalServiceFeesPoaAmendmentRestatement)
                    {
                        pLegalTax.AttributesBelow = false;

                        pLegalTax.StartDate = null;
                        pLegalTax.Attributes.Add(new AttributeModel { Value = expense?.date?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)), Attribute = TextSource.GetText("CLAIMS_DATEOFSERVICE") }); 
                        pLegalTax.Attributes.Add(new AttributeModel { Value = expense?.end?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)), Attribute = TextSource.GetText("CLOSING_DATE_PURCHASE") });
                    }

                    // Same layout as the previous branch; only the label for the end date differs.
                    if (expense.type == ExpenseType.CourierService)
                    {
                        pLegalTax.AttributesBelow = false;
                        pLegalTax.StartDate = null;
                        pLegalTax.Attributes.Add(new AttributeModel { Value = expense?.date?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)), Attribute = TextSource.GetText("CLAIMS_DATEOFSERVICE") }); 
                        pLegalTax.Attributes.Add(new AttributeModel { Value = expense?.end?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)), Attribute = TextSource.GetText("CLOSEING_DATE_ORIGIN") }); 
                    }                  

                    legalExpense.Expenses.Add(pLegalTax);
                }

                GroupExpenses.Add(legalExpense);
            }

            var inspectionExpenses = HSDraftState.GetAllInspectionExpenses();
            if (inspectionExpenses.Any())
            {
                // Inspection rows use only the common mapping; no inspection type gets a special
                // layout.
                var inspections = new GroupExpense() { GroupTitle = TextSource.GetText("INSPECTIONS_TITLE") };
                foreach (var expense in inspectionExpenses)
                {
                    var pInspections = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pInspections.StartDate = expense?.date;
                    pInspections.AmountFormatted = $"{expense?.amount:C2}";
                    pInspections.Subheader = expense?.location;
                    pInspections.TravelTypeSubheader = expense?.description;

                    inspections.Expenses.Add(pInspections);
                }

                GroupExpenses.Add(inspections);
            }

            var sellingCostsExpenses = HSDraftState.GetAllSellingCostsExpenses();
            if (sellingCostsExpenses.Any())
            {
                var sellingCost = new GroupExpense() { GroupTitle = TextSource.GetText("SELLING_COSTS_TITLE") };
                foreach (var expense in sellingCostsExpenses)
                {
                    var pSellingCosts = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pSellingCosts.StartDate = expense?.date;
                    pSellingCosts.AmountFormatted = $"{expense?.amount:C2}";
                    pSellingCosts.Subheader = expense?.location;
                    pSellingCosts.TravelTypeSubheader = expense?.description;

                    // Same service-provider layout as LegalFeesDisbursement: subheaders are
                    // cleared and the description and location become attributes.
                    if (expense.type == ExpenseType.PreSaleRepairsByExternalServices)
                    {
                        pSellingCosts.AttributesBelow = false;
                        pSellingCosts.Subheader = string.Empty;
                        pSellingCosts.TravelTypeSubheader = string.Empty;
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_SERVICE_PROVIDER"), expense?.description) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_LOCATION_SERVICE_PROVIDER"), expense?.location) });


                    }

                    // Same service-provider layout, plus a third attribute that shows start,
                    // through the ToLocalizedDateFormat extension, in the closing-date template.
                    if (expense.type == ExpenseType.RealEstateCommission)
                    {
                        pSellingCosts.AttributesBelow = false;
                        pSellingCosts.Subheader = string.Empty;
                        pSellingCosts.TravelTypeSubheader = string.Empty;
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_SERVICE_PROVIDER"), expense?.description) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_LOCATION_SERVICE_PROVIDER"), expense?.location) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_CLOSING_DATE_ATTRIBUTE"), expense?.start?.ToLocalizedDateFormat()) });
                    }

                    // The header date is dropped, and four templated lines show date, fee, end and
                    // start in that order. The amendment line is added only if date1 or date2
                    // exists, and string.Format renders the missing one of the pair as empty text.
                    if (expense.type == ExpenseType.MarketingIncentive)
                    {
                        pSellingCosts.AttributesBelow = false;
                        pSellingCosts.StartDate = null;
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_DATE_APPRISAL_ATRRI"), expense?.date?.ToLocalizedDateFormat()) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_APPRISAL_VALUE_FORMULA"), expense?.fee) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_LISTING_AGREMENT_ATTR"), expense?.end?.ToLocalizedDateFormat()) });
                        pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_CLOSING_DATE_ORIGINAL"), expense?.start?.ToLocalizedDateFormat()) });
                        if (expense?.date1 != null || expense?.date2 != null)
                            pSellingCosts.Attributes.Add(new AttributeModel { Value = string.Format(TextSource.GetText("DYNAMIC_AMENDMENT_DATE_FORM"), expense?.date1?.ToLocalizedDateFormat(), expense?.date2?.ToLocalizedDateFormat()) });
                    }

                    sellingCost.Expenses.Add(pSellingCosts);
                }

                GroupExpenses.Add(sellingCost);
            }
            var othersExpenses = HSDraftState.GetAllOthersExpenses();
            if (othersExpenses.Any())
            {
                // Other home-sale expenses get the common mapping only, with no type-specific
                // branches.
                var others = new GroupExpense() { GroupTitle = TextSource.GetText("OTHER_HOME_SALE_EXPENSES") };
                foreach (var expense in othersExpenses)
                {
                    var pOthers = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pOthers.StartDate = expense?.date;
                    pOthers.AmountFormatted = $"{expense?.amount:C2}";
                    pOthers.Subheader = expense?.location;
                    pOthers.TravelTypeSubheader = expense?.description;

                    others.Expenses.Add(pOthers);
                }

                GroupExpenses.Add(others);
            }

            // Miscellaneous expenses get no group of their own; they are appended to the closing
            // other-information group below.
            var miscelaneous = HSDraftState.GetAllMiscellaneousExpanses();

            // This closing group is always added and always holds at least two rows: one about
            // third-party services, then either the miscellaneous expenses or a single "no" row.
            GroupExpense groupOtherDetails = new GroupExpense() { GroupTitle = TextSource.GetText("TITLE_OTHER_INFORMATION") };

            // When third-party flags were set, each numbered line becomes an attribute label with
            // no value under one titled row. Otherwise a single untitled row answers the
            // third-party question with the "no" text.
            if (validLsit.Any())
            {
                var pOtherDetails = new ExpenseSummaryModel
                {
                    ExpenseTitle = TextSource.GetText("CLOSED_BY_TPSP"),
                    HideSeparatorLine = false
                };

                foreach (var str in validLsit)
                {
                    pOtherDetails.Attributes.Add(new AttributeModel { Attribute = str });
                }

                groupOtherDetails.Expenses.Add(pOtherDetails);
            }
            else
            {
                var pOtherDetails = new ExpenseSummaryModel
                {
                    HideTitle = true,
                    HideSeparatorLine = false
                };

                pOtherDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("WILL_THIRD_PARTY_TPSP"), Value = TextSource.GetText("PRA_NOLBL") });
                groupOtherDetails.Expenses.Add(pOtherDetails);
            }

            if (miscelaneous.Any())
            {
                // Each miscellaneous expense becomes its own row with the common mapping, placed
                // after the third-party row.
                foreach (var expense in miscelaneous)
                {
                    var pOtherDetails = new ExpenseSummaryModel() { ExpenseType = expense.type };
                    pOtherDetails.StartDate = expense?.date;
                    pOtherDetails.AmountFormatted = $"{expense?.amount:C2}";
                    pOtherDetails.Subheader = expense?.location;
                    pOtherDetails.TravelTypeSubheader = expense?.description;

                    groupOtherDetails.Expenses.Add(pOtherDetails);
                }
            }
            else
            {
                // With no miscellaneous expenses, an untitled row states "no"; unlike the
                // third-party row above, its separator line is hidden.
                var pOtherDetails = new ExpenseSummaryModel
                {
                    HideTitle = true,
                    HideSeparatorLine = true
                };

                pOtherDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"), Value = TextSource.GetText("PRA_NOLBL") });
                groupOtherDetails.Expenses.Add(pOtherDetails);
            }

            // Added last, so this group closes the summary.
            GroupExpenses.Add(groupOtherDetails);

        }

        /// <summary>
        /// Removes the type from the draft only when toKeep is false. A true flag does nothing, so
        /// it never brings back a type that an earlier call removed.
        /// </summary>
        protected void RemoveExpensesType(bool toKeep, ExpenseType expenseType)
        {
            if (!toKeep)
            {
                HSDraftState.RemoveExpensesType(expenseType);
            }
        }
    }
}
