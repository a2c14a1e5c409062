/*
 * Builds the grouped summary a user reviews before submitting a home purchase claim. It first
 * prunes the draft expenses held in HPDraftState, then turns what remains into GroupExpense
 * sections of ExpenseSummaryModel rows. LoadAttributeLists overrides the base view model's hook
 * and does both steps in one pass. Services flagged in TSPSServices are recorded as closed by a
 * third party and their expense types are dropped; after that, each category flag that is false
 * drops its type through the RemoveExpensesType helper. The grouped getters run only after this
 * pruning, so the summary lists only expense types that passed both checks, and the sections are
 * cleared and rebuilt on every call.
 */
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    /// <summary>
    /// Specialises HomeExpenseSubmitClaimViewModel by overriding LoadAttributeLists to build home
    /// purchase sections, and adds a flag-driven removal helper.
    /// </summary>
    public class HPSubmitClaimViewModel : HomeExpenseSubmitClaimViewModel
    {
        public HPSubmitClaimViewModel() : base()
        {

        }

        /// <summary>
        /// Order matters here: every RemoveExpensesType call happens before the GetAll*Expenses
        /// getters are read. If a getter were moved above the pruning, its section would still list
        /// expense types that should be gone.
        /// </summary>
        protected override void LoadAttributeLists()
        {
            Title = TextSource.GetText("HOME_PURCHASE_SUMMARY_TITLE");
            CommentTitle = TextSource.GetText("KLDRWRKWTJXYQVWM");
            TSPSServices tspsServices = HPDraftState.GetTSPSServices();
            // Collects a numbered label for each service handled by a third party. The labels are
            // shown near the end as the closed-by-third-party entry, and they are built here
            // because these same checks also remove the matching expense types.
            List<string> listClosedByThirdParty = new List<string>();

            if (tspsServices.maf)
            {
                // The label number is the list's count plus one at the moment of adding, so
                // numbering follows only the flags that are set. For example, with maf false and
                // ldf and ti true, the legal fees label gets 1 and the title insurance label gets
                // 2.
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_MORTGAGE_APPRAISAL"), listClosedByThirdParty.Count + 1));
                // The type is removed whatever its category flag says below. A service handled by
                // a third party therefore never also appears as a user expense.
                HPDraftState.RemoveExpensesType(ExpenseType.MortgageAppraisalFee);
            }
            if (tspsServices.ldf)
            {
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_LEGAL_FEES_DISBURSEMENT"), listClosedByThirdParty.Count + 1));
                HPDraftState.RemoveExpensesType(ExpenseType.LegalFeesAndDisbursements);
            }
            if (tspsServices.ti)
            {
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_TITLE_INSURANCE"), listClosedByThirdParty.Count + 1));
                HPDraftState.RemoveExpensesType(ExpenseType.TitleInsurancePremium);
            }
            if (tspsServices.ltwt)
            {
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_DYNAMIC_LAND_TRANSFER"), listClosedByThirdParty.Count + 1));
                HPDraftState.RemoveExpensesType(ExpenseType.LandTransferTax);
            }
            if (tspsServices.hibs)
            {
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_HOME_INSPECTION"), listClosedByThirdParty.Count + 1));
                HPDraftState.RemoveExpensesType(ExpenseType.HomeInspectionBuildingSurvey);
            }
            if (tspsServices.scl)
            {
                listClosedByThirdParty.Add(string.Format(TextSource.GetText("DYNAMIC_SERVEY"), listClosedByThirdParty.Count + 1));
                HPDraftState.RemoveExpensesType(ExpenseType.SurveyorsCertificateOfLocation);
            }

            // These per-category flag objects decide, one expense type at a time, which remaining
            // drafts are kept in the summary.
            MortgageAndFinancing mortgageAndFinancing = HPDraftState.GetMortgageAndFinancing();
            LegalAndTax legalAndTax = HPDraftState.GetLegalAndTax();
            Inspections inspections = HPDraftState.GetInspections();
            OtherHpServices otherHP = HPDraftState.GetOtherHpServices();

            // The helper keeps drafts when the flag is true and removes that type when it is
            // false. A type survives only if no provider flag removed it above and its category
            // flag here is set.
            RemoveExpensesType(mortgageAndFinancing.maf, ExpenseType.MortgageAppraisalFee);
            RemoveExpensesType(mortgageAndFinancing.mird, ExpenseType.MortgageInsuranceReconciliationDiscounts);
            RemoveExpensesType(mortgageAndFinancing.bfi, ExpenseType.BillsAndFeesAppliedByTheLender);
            RemoveExpensesType(mortgageAndFinancing.mdi, ExpenseType.MortgageDischargeFee);
            RemoveExpensesType(mortgageAndFinancing.stli, ExpenseType.ShorttermLoan);
            RemoveExpensesType(mortgageAndFinancing.smur, ExpenseType.SalesMortgageUnderRecourse);

            RemoveExpensesType(legalAndTax.afpaf, ExpenseType.AmortizationFeesPaidAtFirm);
            RemoveExpensesType(legalAndTax.ldf, ExpenseType.LegalFeesAndDisbursements);
            RemoveExpensesType(legalAndTax.mltt, ExpenseType.MunicipalLandTransferTax);
            RemoveExpensesType(legalAndTax.ti, ExpenseType.TitleInsurancePremium);
            // The land transfer flag maps to LandTransferTax here, the same type the provider
            // check removes; editing either mapping changes which drafts survive.
            RemoveExpensesType(legalAndTax.ltwt, ExpenseType.LandTransferTax);

            RemoveExpensesType(inspections.hibs, ExpenseType.HomeInspectionBuildingSurvey);
            RemoveExpensesType(inspections.scl, ExpenseType.SurveyorsCertificateOfLocation);
            RemoveExpensesType(inspections.si, ExpenseType.SepticInspection);
            RemoveExpensesType(inspections.wwp, ExpenseType.WaterWellProduction);
            RemoveExpensesType(inspections.ssi, ExpenseType.SepticSystemInspection);
            RemoveExpensesType(inspections.pi, ExpenseType.PlumbingInspection);
            RemoveExpensesType(inspections.hvac, ExpenseType.HVACInspection);
            RemoveExpensesType(inspections.ti, ExpenseType.TermiteInspection);
            RemoveExpensesType(inspections.rd, ExpenseType.RoofDeteriorationInspection);
            RemoveExpensesType(inspections.wb, ExpenseType.WaterBacteriaTestInspection);

            RemoveExpensesType(otherHP.nhw, ExpenseType.NewHomeWarranty);
            RemoveExpensesType(otherHP.lal, ExpenseType.LegalAdviceLette);
            RemoveExpensesType(otherHP.hrd, ExpenseType.HomeownersAssociationReplacementDepositSpecialLevy);
            RemoveExpensesType(otherHP.cd, ExpenseType.Contributions_Donations);

            // The groups are rebuilt from scratch. Without this clear, each call would append a
            // second copy of every section after the first.
            GroupExpenses.Clear();

            GroupExpense groupExpense = new GroupExpense();
            AddressDetails destinationAddress = HPDraftState.GetDestinationAddress();
            // Purchase price and closing date below use null-conditional access and come out empty
            // when absent. The other rows read details members directly.
            ClaimDetails details = HPDraftState?.UserFlowState?.details;
            var expenseSummary = new ExpenseSummaryModel
            {
                HideSeparatorLine = true,
                ExpenseTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS"),
            };

            // Shows the address on three lines: street, then city and province id separated by a
            // comma and space, then country id and postal code joined by a bare comma.
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("PRA_DESTADDRESS"),
                Value = destinationAddress.Address + Environment.NewLine + destinationAddress.City + ", "
                     + destinationAddress.ProvinceId + Environment.NewLine + destinationAddress.CountryId
                     + "," + destinationAddress.PostalCode
            });

            // The C2 format gives a currency string with two decimals in the current culture. For
            // example, 350000 shows as $350,000.00 under an en-US culture.
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("MOVEPROFILE_PURCHPRICE"),
                Value = string.Join(Environment.NewLine, $"{details?.purchasePrice:C2}")
            });

            // Shows a two-digit day, the full month name in the current culture, a comma and a
            // four-digit year. It is null when no closing date is set.
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("PRA_CLOSEDATE"),
                Value = string.Join(Environment.NewLine,
                    details?.closingDate != null ? details?.closingDate?.ToString("dd MMMM, yyyy",
                    new CultureInfo(CultureInfo.CurrentCulture.Name)) : null)
            });

            // HPDraftState.ToYesNo turns the flag into the displayed answer. The two rows that
            // follow depend on this same flag.
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("IS_THIS_PROPERTY_COOWNED"),
                Value = HPDraftState.ToYesNo(details.isCoOwned)
            });

            // The ownership percent is written as the raw number with no percent sign, unlike the
            // occupancy row further down.
            if (details.isCoOwned)
            {
                expenseSummary.Attributes.Add(new AttributeModel()
                {
                    Attribute = TextSource.GetText("MOVEPROFILE_PERCCOWNED"),
                    Value = string.Format("{0}", details.ownedPercent)
                });
            }

            // Purchaser names appear one per line, and only when the property is co-owned and the
            // list holds at least one name.
            if (details.isCoOwned)
            {
                if (details?.purchaserNames != null && details != null)
                {
                    if (details.purchaserNames?.Count > 0)
                    {
                        expenseSummary.Attributes.Add(new AttributeModel()
                        {
                            Attribute = TextSource.GetText("HOME_PURCHASE_GENERALINFO_PURCHASER_NAMES"),
                            Value = string.Join(Environment.NewLine, details?.purchaserNames)
                        });
                    }
                }
            }

            // The lot size is shown as stored, with a fixed Acres suffix after it.
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("TEXT_LOT_SIZE"),
                Value = $"{details.lotSize} Acres",
            });
            expenseSummary.Attributes.Add(new AttributeModel()
            {
                Attribute = TextSource.GetText("MOVEPROFILE_ISINCOMEPRODUCING2"),
                Value = HPDraftState.ToYesNo(details.incomeProducing)
            });
            // The principal residence share is asked only for income-producing property and is
            // shown with a percent sign.
            if (details.incomeProducing)
            {
                expenseSummary.Attributes.Add(new AttributeModel()
                {
                    Attribute = TextSource.GetText("HOME_PURCHASE_GENERALINFO_OCCUPIED_PRINCIPAL_RESIDENCE"),
                    Value = $"{details.occupiedAsPrincipalResidencePercent}%"
                });
            }
            // This first group has no GroupTitle; its single summary model carries the destination
            // details heading instead.
            groupExpense.Expenses.Add(expenseSummary);
            GroupExpenses.Add(groupExpense);

            //mortgage finance

            var mortgageFinancingExpenses = HPDraftState.GetAllMortgageAndFinancingExpenses();
            // A section is added only when its getter returns at least one draft, so empty
            // categories leave no heading. The same applies to the legal, inspection and other
            // sections.
            if (mortgageFinancingExpenses.Any())
            {
                GroupExpense groupExpenseMortgages = new GroupExpense
                {
                    GroupTitle = TextSource.GetText("MORTGAGE_FINANCING_TITLE")
                };
                // Each row starts from the same common fields: type, date, amount as currency,
                // location and description. The type checks below then override or add to these
                // for particular expense types.
                foreach (ExpenseDraft mortgageFinancingExpense in mortgageFinancingExpenses)
                {
                    ExpenseSummaryModel expenseSummaryModel = new ExpenseSummaryModel
                    {
                        ExpenseType = mortgageFinancingExpense.type,
                        StartDate = mortgageFinancingExpense?.date,
                        AmountFormatted = $"{mortgageFinancingExpense?.amount:C2}",
                        Subheader = mortgageFinancingExpense?.location,
                        TravelTypeSubheader = mortgageFinancingExpense?.description
                    };

                    // For a short-term loan the headline amount is the fee, not the amount. The
                    // amount appears instead as the principal, the end date as the closing date,
                    // and count as the interest rate.
                    if (mortgageFinancingExpense.type == ExpenseType.ShorttermLoan)
                    {
                        expenseSummaryModel.AttributesBelow = false;
                        expenseSummaryModel.AmountFormatted = $"{mortgageFinancingExpense?.fee:C2}";

                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_CLOSING_DATE"), mortgageFinancingExpense?.end?.ToLocalizedDateFormat())
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_LOAN_PRINCIPAL"), mortgageFinancingExpense.amount)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_INTEREST_RATE"), mortgageFinancingExpense.count)
                        });
                    }
                    // For lender bills and fees, the start date is cleared and the fee becomes the
                    // headline amount. The start and end dates, amount and fee are then listed as
                    // separate lines.
                    if (mortgageFinancingExpense.type == ExpenseType.BillsAndFeesAppliedByTheLender)
                    {
                        expenseSummaryModel.AttributesBelow = false;
                        expenseSummaryModel.StartDate = new DateTimeOffset?();
                        expenseSummaryModel.AmountFormatted = $"{mortgageFinancingExpense?.fee:C2}";
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_CLOSING_DATE_PURCHASE"), mortgageFinancingExpense?.start?.ToLocalizedDateFormat())
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_CLOSING_DATE_SALE"), mortgageFinancingExpense?.end?.ToLocalizedDateFormat())
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_LOAN_AMMOUNT"), mortgageFinancingExpense?.amount)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_ITEMIZE_CHARGE"), mortgageFinancingExpense?.fee)
                        });
                        // The firm sale line reads the draft's date field, which was cleared from
                        // the row header above.
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = TextSource.GetText("DATE_FIRM_SALE") + " - " +
                                     mortgageFinancingExpense?.date.ToLocalizedDateFormat()
                        });
                    }
                    // For this type the row lists the draft's own address. Parts that are null
                    // produce empty text rather than an error because of the null-conditional
                    // reads.
                    if (mortgageFinancingExpense.type == ExpenseType.SalesMortgageUnderRecourse)
                    {
                        expenseSummaryModel.AttributesBelow = false;

                        ExpenseAddress expenseAddress = mortgageFinancingExpense?.address;

                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Attribute = TextSource.GetText("PRA_DESTADDRESS"),
                            Value = expenseAddress?.address + Environment.NewLine + expenseAddress?.city + ", "
                                + expenseAddress?.province + Environment.NewLine
                                + expenseAddress?.country + ", " + expenseAddress?.postalCode
                        });
                    }

                    // This row lists six values from the draft: amount, fee, count, misc1,
                    // originTerm and totalPayableAmount, each under its own localized label. Only
                    // the last one is formatted as currency.
                    if (mortgageFinancingExpense.type == ExpenseType.MortgageInsuranceReconciliationDiscounts)
                    {
                        expenseSummaryModel.AttributesBelow = false;
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_OUTSTANDING"), mortgageFinancingExpense?.amount)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_DEST_PRINCIPAL"), mortgageFinancingExpense?.fee)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_INTEREST_RATE_ORIGIN"), mortgageFinancingExpense?.count)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_RATE_DESTINATION"), mortgageFinancingExpense?.misc1)
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = TextSource.GetText("REMAINING_TERM_ORIGIN") + " - " + mortgageFinancingExpense?.originTerm
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = $"{TextSource.GetText("TOTAL_PAYABLE_AMOUNT")} - {mortgageFinancingExpense?.totalPayableAmount:C2}"
                        });
                    }

                    // The type checks are separate ifs, but a draft has one type, so at most one
                    // of these blocks changes any given row.
                    groupExpenseMortgages.Expenses.Add(expenseSummaryModel);
                }
                GroupExpenses.Add(groupExpenseMortgages);
            }

            //Legal and TaxExpenses
            var legalTaxExpenses = HPDraftState.GetAllLegalTaxExpenses();

            // Legal and tax drafts use the same base row as mortgages, except as noted below.
            if (legalTaxExpenses.Any())
            {
                GroupExpense groupLegalExpenses = new GroupExpense
                {
                    GroupTitle = TextSource.GetText("LEGAL_TAX_TITLE")
                };
                foreach (ExpenseDraft legalTaxExpense in legalTaxExpenses)
                {
                    // For legal fees, the description is kept out of the subheader because it is
                    // shown instead as the service provider line added further down.
                    ExpenseSummaryModel expenseSummaryModel = new ExpenseSummaryModel
                    {
                        ExpenseType = legalTaxExpense.type,
                        StartDate = legalTaxExpense?.date,
                        AmountFormatted = $"{legalTaxExpense?.amount:C2}",
                        Subheader = legalTaxExpense?.location,
                        TravelTypeSubheader = legalTaxExpense.type != ExpenseType.LegalFeesAndDisbursements
                        ? legalTaxExpense?.description : null
                    };

                    // For amortization fees, the header date is cleared. The date is shown as the
                    // date of service and end as the destination closing date, both in the same
                    // day, month and year format used for the closing date above.
                    if (legalTaxExpense.type == ExpenseType.AmortizationFeesPaidAtFirm)
                    {
                        expenseSummaryModel.AttributesBelow = false;
                        expenseSummaryModel.StartDate = new DateTimeOffset?();

                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = legalTaxExpense?.date != null ? legalTaxExpense?.date?.ToString("dd MMMM, yyyy",
                                    new CultureInfo(CultureInfo.CurrentCulture.Name)) : null,
                            Attribute = TextSource.GetText("CLAIMS_DATEOFSERVICE")
                        });
                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = legalTaxExpense?.end != null ? legalTaxExpense?.end?.ToString("dd MMMM, yyyy",
                                    new CultureInfo(CultureInfo.CurrentCulture.Name)) : null,
                            Attribute = TextSource.GetText("CLOSING_DATE_DESTINATION")
                        });
                    }
                    // This is where the legal fee description, left out of the subheader above, is
                    // shown as the service provider.
                    if (legalTaxExpense.type == ExpenseType.LegalFeesAndDisbursements)
                    {
                        expenseSummaryModel.AttributesBelow = false;

                        expenseSummaryModel.Attributes.Add(new AttributeModel()
                        {
                            Value = string.Format(TextSource.GetText("DYNAMIC_SERVICE_PROVIDER"), legalTaxExpense?.description)
                        });
                    }

                    groupLegalExpenses.Expenses.Add(expenseSummaryModel);
                }
                GroupExpenses.Add(groupLegalExpenses);
            }

            //inspections

            var inspectionsExpanses = HPDraftState.GetAllInspectionExpenses();

            // Inspection rows use only the base fields, with no per-type extras.
            if (inspectionsExpanses.Any())
            {
                GroupExpense groupInspectionExpanses = new GroupExpense
                {
                    GroupTitle = TextSource.GetText("INSPECTIONS_TITLE")
                };
                foreach (ExpenseDraft inspectionsExpanse in inspectionsExpanses)
                {
                    ExpenseSummaryModel expenseSummaryModel = new ExpenseSummaryModel
                    {
                        ExpenseType = inspectionsExpanse.type,
                        StartDate = inspectionsExpanse?.date,
                        AmountFormatted = $"{inspectionsExpanse?.amount:C2}",
                        Subheader = inspectionsExpanse?.location,
                        TravelTypeSubheader = inspectionsExpanse?.description
                    };

                    groupInspectionExpanses.Expenses.Add(expenseSummaryModel);
                }
                GroupExpenses.Add(groupInspectionExpanses);
            }

            //anothersExpanses

            var anothersExpanses = HPDraftState.GetAllOthersExpenses();

            // Other home purchase rows likewise use only the base fields.
            if (anothersExpanses.Any())
            {
                GroupExpense groupAnothersExpanses = new GroupExpense
                {
                    GroupTitle = TextSource.GetText("TITLE_OTHER_HOME_PURCHASE")
                };
                foreach (ExpenseDraft anothersExpanse in anothersExpanses)
                {
                    ExpenseSummaryModel expenseSummaryModel = new ExpenseSummaryModel
                    {
                        ExpenseType = anothersExpanse.type,
                        StartDate = anothersExpanse?.date,
                        AmountFormatted = $"{anothersExpanse?.amount:C2}",
                        Subheader = anothersExpanse?.location,
                        TravelTypeSubheader = anothersExpanse?.description
                    };

                    groupAnothersExpanses.Expenses.Add(expenseSummaryModel);
                }
                GroupExpenses.Add(groupAnothersExpanses);
            }

            //Miscellaneous
            var miscellaneousExpanses = HPDraftState.GetAllMiscellaneousExpanses();

            // Unlike the earlier sections, this group is created and added on every call. It
            // always gets at least two entries: a third-party entry and a miscellaneous entry.
            var groupMiscellaneousExpanses = new GroupExpense
            {
                GroupTitle = TextSource.GetText("TITLE_OTHER_INFORMATION")
            };
            // When any provider flag was set, one titled entry lists the numbered labels built at
            // the top. Otherwise a title-less row answers the third-party question with the
            // localized no label.
            if (listClosedByThirdParty.Any())
            {
                expenseSummary = new ExpenseSummaryModel
                {

                    ExpenseTitle = TextSource.GetText("CLOSED_BY_TPSP"),
                    HideSeparatorLine = false
                };
                // Each label goes into Attribute with no Value, so the number is carried by the
                // label text itself.
                foreach (string item in listClosedByThirdParty)
                {
                    expenseSummary.Attributes.Add(new AttributeModel()
                    {
                        Attribute = item
                    });
                }

                groupMiscellaneousExpanses.Expenses.Add(expenseSummary);
            }
            else
            {
                // This entry keeps its separator line, which keeps it visually apart from the
                // miscellaneous rows that follow.
                expenseSummary = new ExpenseSummaryModel
                {
                    HideTitle = true,
                    HideSeparatorLine = false
                };

                expenseSummary.Attributes.Add(new AttributeModel()
                {
                    Attribute = TextSource.GetText("WILL_THIRD_PARTY_TPSP"),
                    Value = TextSource.GetText("PRA_NOLBL")
                });
                groupMiscellaneousExpanses.Expenses.Add(expenseSummary);
            }

            // Miscellaneous drafts are appended as base rows to the same group. If there are none,
            // a single row answers the other expenses question with the no label.
            if (miscellaneousExpanses.Any())
            {
                foreach (ExpenseDraft miscellaneousExpanse in miscellaneousExpanses)
                {
                    ExpenseSummaryModel expenseSummaryModel = new ExpenseSummaryModel
                    {
                        ExpenseType = miscellaneousExpanse.type,
                        StartDate = miscellaneousExpanse?.date,
                        AmountFormatted = $"{miscellaneousExpanse?.amount:C2}",
                        Subheader = miscellaneousExpanse?.location,
                        TravelTypeSubheader = miscellaneousExpanse?.description
                    };

                    groupMiscellaneousExpanses.Expenses.Add(expenseSummaryModel);
                }
            }
            else
            {
                var expenseSummaryMiscModel = new ExpenseSummaryModel
                {
                    HideTitle = true,
                    HideSeparatorLine = true
                };
                expenseSummaryMiscModel.Attributes.Add(new AttributeModel()
                {
                    Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                    Value = TextSource.GetText("PRA_NOLBL")
                });
                groupMiscellaneousExpanses.Expenses.Add(expenseSummaryMiscModel);
            }

            // The closing section is added last, so it always appears after all the expense
            // categories.
            GroupExpenses.Add(groupMiscellaneousExpanses);
        }



        /// <summary>
        /// The toKeep flag is the category's yes or no answer. When it is true nothing happens;
        /// when it is false, HPDraftState is asked to remove drafts of expenseType.
        /// </summary>
        protected void RemoveExpensesType(bool toKeep, ExpenseType expenseType)
        {
            if (!toKeep)
            {
                HPDraftState.RemoveExpensesType(expenseType);
            }
        }
    }
}
