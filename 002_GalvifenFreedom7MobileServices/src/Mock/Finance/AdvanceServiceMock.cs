/*
 * Serves advance data for a move from collections built once by the constructor, and passes
 * expense lookups on to the expense service from the MvvmCross container. The methods that read
 * local data ignore moveId, pause for 250 ms and then read or change one shared list of advances,
 * so a deletion shows up in every later read on the same instance. Single-advance lookups match on
 * AdvanceId with First, so an unknown id throws instead of returning null. GetAvailableExpenses
 * and GetExpenseCategories add no pause of their own; they await IExpenseService and reshape what
 * it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Finance
{
    /// <summary>
    /// Implements IAdvanceService over data held in memory for the life of the instance.
    /// </summary>
    public class AdvanceServiceMock : IAdvanceService
    {
        /// <summary>
        /// Built once in SetupMockData and handed out as the same object on every GetAdvanceInfo
        /// call, so a change a caller makes to it is seen by later callers.
        /// </summary>
        private AdvanceInfoModel info;
        /// <summary>
        /// The same list object becomes info.AvailableCategories, so the two references always hold
        /// the same entries.
        /// </summary>
        private List<AdvanceCategoryInfoModel> categoriesInfo;
        /// <summary>
        /// The one store that the list, lookup and delete methods all work on; entries removed by
        /// DeleteAdvance stay gone for the rest of the instance's life.
        /// </summary>
        private List<AdvanceReadonlyModel> advances = new List<AdvanceReadonlyModel>();

        public AdvanceServiceMock()
        {
            // Must run before any method is called: GetAdvanceInfo would return null and the
            // lookups would find nothing if the fields were left unset.
            SetupMockData();
        }

        public async Task<AdvanceInfoModel> GetAdvanceInfo(int moveId)
        {
            // Gives callers a real asynchronous pause before the result, as each local-data method
            // here does.
            await Task.Delay(250);
            return info;
        }

        public Task<AdvanceModel> CreateAdvance(int moveId, AdvanceModel advance)
        {
            throw new NotImplementedException();
        }

        public Task<AdvanceModel> CreateAndSubmitAdvance(int moveId, AdvanceModel advance)
        {
            throw new NotImplementedException();
        }

        public async Task<bool> DeleteAdvance(int moveId, int advanceId)
        {
            await Task.Delay(250);
            // Matches on id alone; an unknown id returns false rather than throwing, and Remove
            // then drops that exact object from the shared list.
            var adv = advances.FirstOrDefault(s => s.AdvanceId == advanceId);
            if (adv == null)
                return false;
            return advances.Remove(adv);
        }

        public async Task<AdvanceModel> GetAdvance(int moveId, int advanceId)
        {
            await Task.Delay(250);
            // Builds an AdvanceModel for every stored advance, then keeps the one with the
            // requested id; only ids, dates, status and comments are carried over, not categories
            // or amounts. First throws InvalidOperationException when no id matches, for example
            // GetAdvance for id 2 after DeleteAdvance has removed id 2.
            return advances.Select(s => new AdvanceModel
                {
                    AdvanceId = s.AdvanceId,
                    CreatedDate = s.CreatedDate,
                    ProcessDate = s.ProcessDate,
                    SubmitedDate = s.SubmitedDate,
                    Status = s.Status,
                    Comments = s.Comments
                })
                .Where(s => s.AdvanceId == advanceId)
                .First();
        }

        public Task<List<AdvanceDocumentsFolderModel>> GetDocumentsForAdvance(int moveId)
        {
            throw new NotImplementedException();
        }

        public async Task<List<AdvanceListModel>> GetAdvanses(int moveId)
        {
            await Task.Delay(250);
            // TotalRequestedAmount and TotalApprovedAmount are read with .Value, so a stored
            // advance with either total unset would throw here; with the seeded data, advance 2
            // yields requested 120 and approved 110.
            return advances.Select(s => new AdvanceListModel
                {
                    AdvanceId = s.AdvanceId,
                    CreatedDate = s.CreatedDate,
                    ProcessDate = s.ProcessDate,
                    SubmitedDate = s.SubmitedDate,
                    Status = s.Status,
                    RequestedAmount = s.TotalRequestedAmount.Value,
                    ApprovedAmount = s.TotalApprovedAmount.Value
                })
                .ToList();
        }

        public async Task<List<AdvanceCreateExpenseModel>> GetAvailableExpenses(int moveId)
        {
            // Resolved from the MvvmCross container on each call, so an IExpenseService has to be
            // registered before this runs.
            var service = Mvx.IoCProvider.Resolve<IExpenseService>();
            var expenses = await service.GetExpenses(moveId, new ExpensesFilterParameters());
            // Keeps only expenses in Draft status and turns each into a creatable line marked
            // valid and set to the Personalized funding envelope; the filter passes moveId and
            // default ExpensesFilterParameters.
            return expenses
                .Where(s => s.Status == ExpenseStatus.Draft)
                .Select(s => new AdvanceCreateExpenseModel
                {
                    ExpenseCategoryId = s.ExpenseCategoryId,
                    ExpenseSubTypeId = s.ExpenseSubTypeId,
                    ExpenseSubTypeName = s.ExpenseSubTypeName,
                    IsValid = true,
                    FundingEnvelope = FundingEnvelopeType.Personalized
                })
            .ToList();
        }

        public Task<List<DTO.Finance.Dynamic.DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId)
        {
            throw new NotImplementedException();
        }

        public async Task<List<ExpenseCategoryModel>> GetExpenseCategories(int moveId)
        {
            var service = Mvx.IoCProvider.Resolve<IExpenseService>();
            // Awaits the expense service and copies its result into a new List for the caller.
            return (await service.GetExpenseCategories(moveId)).ToList();
        }

        public async Task<AdvanceReadonlyModel> GetReadonlyAdvance(int moveId, int advanceId)
        {
            await Task.Delay(250);
            // Returns the stored object itself rather than a projection, so changes a caller makes
            // to it show in later reads; an unknown id throws from First.
            return advances
                .Where(s => s.AdvanceId == advanceId)
                .First();
        }

        public Task<bool> SubmitAdvance(int moveId, int advanceId)
        {
            throw new NotImplementedException();
        }

        public Task<AdvanceModel> UpdateAdvance(int moveId, AdvanceModel advance)
        {
            throw new NotImplementedException();
        }

        public Task<AdvanceModel> UpdateAndSubmitAdvance(int moveId, AdvanceModel advance)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills info, categoriesInfo and advances; the local amounts are reused across several
        /// records so related figures stay consistent.
        /// </summary>
        void SetupMockData()
        {
            // estimate (100) becomes the remaining estimate, every category's approved amount,
            // advance 1's approved total and both totals of advance 4.
            var estimate = 100;
            var ridAmount = 200;
            var ridAmount2 = 130;
            var hhgAmount1 = 120;
            var hhgAmount2 = 110;
            // Four categories with ids 1, 2, 3 and 11; the relo-card history and the readonly
            // categories reuse ids 1 to 3.
            categoriesInfo = new List<AdvanceCategoryInfoModel>()
            {
                new AdvanceCategoryInfoModel
                {
                    ExpenseCategoryId = 1,
                    ExpenseCategoryName = "Category 1"
                },
                new AdvanceCategoryInfoModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseCategoryName = "Category 2"
                },
                new AdvanceCategoryInfoModel
                {
                    ExpenseCategoryId = 3,
                    ExpenseCategoryName = "Category 3"
                },
                new AdvanceCategoryInfoModel
                {
                    ExpenseCategoryId = 11,
                    ExpenseCategoryName = "Category 11"
                }
            };



            // RemainingEstimate is 100 and AvailableCategories points at the list just built.
            info = new AdvanceInfoModel
            {
                RemainingEstimate = estimate,
                AvailableCategories = categoriesInfo,
                ReloCardHistory = new List<AdvanceReloCardInfoModel>()
                {
                    new AdvanceReloCardInfoModel
                    {
                        // Dates are counted back from today (8 and 10 days), so they move with the
                        // current day rather than staying fixed.
                        ExpenseCategoryId = 1,
                        ExpenseCategoryName = "Category 1",
                        Date = DateTime.Today.AddDays(-8),
                        LoadedAmount = 75.56m
                    },
                    new AdvanceReloCardInfoModel
                    {
                        ExpenseCategoryId = 3,
                        ExpenseCategoryName = "Category 3",
                        Date = DateTime.Today.AddDays(-10),
                        LoadedAmount = 11.44m
                    }
                }
            };

            // Three readonly categories, each requesting 200 and approved for 100; the advance
            // totals below are set separately and are not summed from these entries.
            var cat = new List<AdvanceCategoryReadonlyModel>();
            cat.Add(new DTO.Finance.Advances.AdvanceCategoryReadonlyModel
            {
                ExpenseCategoryId = 1,
                ExpenseCategoryName = "HHT",
                ApprovedAmount = estimate,
                IsValid = true,
                RequestedAmount = ridAmount,
                ApprovedComments = "app",
                RequestedComments = "rec"
            });

            cat.Add(new DTO.Finance.Advances.AdvanceCategoryReadonlyModel
            {
                ExpenseCategoryId = 2,
                ExpenseCategoryName = "Home Sale",
                ApprovedAmount = estimate,
                IsValid = true,
                RequestedAmount = ridAmount,
                ApprovedComments = "app",
                RequestedComments = "rec"
            });
            cat.Add(new DTO.Finance.Advances.AdvanceCategoryReadonlyModel
            {
                ExpenseCategoryId = 3,
                ExpenseCategoryName = "Sposal Expenses",
                ApprovedAmount = estimate,
                IsValid = true,
                RequestedAmount = ridAmount,
                ApprovedComments = "app",
                RequestedComments = "rec"
            });

            // CreatedDate is taken at setup time, so all three comments carry nearly the same
            // timestamp.
            var comments = new List<DTO.Finance.Advances.FinanceCommentsModel>();
            comments.Add(new DTO.Finance.Advances.FinanceCommentsModel
            {
                Author = "kotik",
                Comments = "Even though the new style in IOS 7 makes buttons almost only a text label, I would like to create a button with a single line border around it.",
                CreatedDate = DateTimeOffset.Now
            });
            comments.Add(new DTO.Finance.Advances.FinanceCommentsModel
            {
                Author = "myshka",
                Comments = "Even though the new style in IOS 7 makes buttons almost only a text label, I would like to create a button with a single line border around it.",
                CreatedDate = DateTimeOffset.Now
            });
            comments.Add(new DTO.Finance.Advances.FinanceCommentsModel
            {
                Author = "sinichka",
                Comments = "Even though the new style in IOS 7 makes buttons almost only a text label, I would like to create a button with a single line border around it.",
                CreatedDate = DateTimeOffset.Now
            });


            // All four advances share the same cat and comments list objects, so a change through
            // one advance's Categories or Comments appears in every advance. There is one advance
            // per status (Approved, Rejected, Draft, Submitted).
            advances = new List<AdvanceReadonlyModel>()
            {
                new AdvanceReadonlyModel 
                {
                    // Ids 1 to 4 are unique, which the First-based lookups depend on to return the
                    // intended record.
                    AdvanceId = 1,
                    Categories = cat,
                    Comments = comments,
                    TotalRequestedAmount = ridAmount2,
                    TotalApprovedAmount = estimate,
                    CreatedDate = DateTimeOffset.Parse("2017-01-02"),
                    SubmitedDate = DateTimeOffset.Parse("2017-01-03"),
                    ProcessDate = DateTimeOffset.Parse("2017-01-04"),
                    Status = AdvanceStatus.Approved
                },
                new AdvanceReadonlyModel 
                {
                    AdvanceId = 2,
                    Categories = cat,
                    Comments = comments,
                    TotalRequestedAmount = hhgAmount1,
                    TotalApprovedAmount = hhgAmount2,
                    CreatedDate = DateTimeOffset.Parse("2017-01-11"),
                    SubmitedDate = DateTimeOffset.Parse("2017-01-13"),
                    ProcessDate = DateTimeOffset.Parse("2017-02-04"),
                    Status = AdvanceStatus.Rejected
                },
                new AdvanceReadonlyModel 
                {
                    AdvanceId = 3,
                    Categories = cat,
                    Comments = comments,
                    TotalRequestedAmount = hhgAmount2,
                    TotalApprovedAmount = hhgAmount2,
                    CreatedDate = DateTimeOffset.Parse("2017-01-09"),
                    SubmitedDate = null,
                    ProcessDate = null,
                    Status = AdvanceStatus.Draft
                },
                new AdvanceReadonlyModel 
                {
                    AdvanceId = 4,
                    Categories = cat,
                    Comments = comments,
                    TotalRequestedAmount = estimate,
                    TotalApprovedAmount = estimate,
                    CreatedDate = DateTimeOffset.Parse("2017-01-04"),
                    SubmitedDate = DateTimeOffset.Parse("2017-01-06"),
                    ProcessDate = null,
                    Status = AdvanceStatus.Submitted
                }
            };
        }

        public Task<AdvanceValidationInfo> ValidateAdvance(int moveId, string action, AdvanceModel advance)
        {
            throw new NotImplementedException();
        }

        public Task<AdvanceExpenseCategoryModel> ValidateAdvanceCategory(int moveId, AdvanceExpenseCategoryModel category)
        {
            throw new NotImplementedException();
        }

        public AdvanceModel GetCurrentAdvance()
        {
            throw new NotImplementedException();
        }

        public void UpdateCurrentAdvance(AdvanceModel model)
        {
            throw new NotImplementedException();
        }
    }
}
