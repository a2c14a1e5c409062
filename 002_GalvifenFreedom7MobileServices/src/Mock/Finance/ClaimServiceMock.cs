/*
 * Answers IClaimService calls from in-memory data that the constructor builds once: seeded claims,
 * summary rows, expense categories, dynamic field definitions, extra expenses and one reusable PMV
 * travel allowance set. Later calls read and change those same objects, so creating, submitting,
 * acknowledging or deleting a claim lasts for the life of the instance. _currentClaim is a
 * separate cache that GetCurrentClaim or UpdateCurrentClaim fill, and CalculateMealAllowances
 * needs it set before it rebuilds a day list. Settings, dictionary and calculation methods return
 * fixed values or apply fixed rate tables, and no method uses the move id to choose data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Finance {
    /// <summary>
    /// All state lives in instance fields and nothing is static, so each new instance starts again
    /// from the same seed data and two instances share nothing.
    /// </summary>
    public class ClaimServiceMock : IClaimService {
        /// <summary>
        /// Cache returned by GetCurrentClaim. Once it is non-null it wins over any claimId passed
        /// there. UpdateCurrentClaim sets it directly, and CalculateMealAllowances writes into it
        /// when it rebuilds the day list.
        /// </summary>
        private ClaimModel _currentClaim;
        /// <summary>
        /// Working store seeded with claim ids 1 to 8. CreateClaim appends to it, Delete removes
        /// from it, and SubmitClaim and AcknowledgeClaim change its entries in place.
        /// </summary>
        private List<ClaimModel> _claims;
        /// <summary>
        /// Summary rows with their own amounts. GetClaimList does not read them; it projects from
        /// _claims instead. Delete removes the matching row here too.
        /// </summary>
        private List<ClaimListModel> _claimList;
        /// <summary>
        /// Field definitions that GetDynamicFields returns for every category. Ids 1, 3 and 4 line
        /// up with the values GetClaimDynamicFields writes and the field ids GetSettings reports.
        /// </summary>
        private List<DynamicFieldInfo> _dynamicList;
        /// <summary>
        /// Category names with ids 1 to 4. GetClaimList resolves each claim's ExpenseCategoryId
        /// against this list.
        /// </summary>
        private List<ExpenseCategoryModel> _expenseCategories;

        /// <summary>
        /// Expenses 7 to 12, kept apart from the ones attached to seeded claims.
        /// GetExpenseByCategory returns them filtered on ExpenseSubTypeId.
        /// </summary>
        private List<ClaimExpenseModel> _additionalExpense;
        /// <summary>
        /// One shared instance that CalculatePMVTravel returns when the request carries no
        /// allowances, so edits a caller makes to it are seen by later callers.
        /// </summary>
        private ClaimPMVTravelAllowances _pmvTravelAllowances;

        /// <summary>
        /// The two setup methods each fill their own fields and neither reads the other's, so their
        /// order does not matter.
        /// </summary>
        public ClaimServiceMock() {
            SetupMockData();
            InitializePMVTravelAllowances();
        }

        /// <summary>
        /// Looks up the stored claim by the incoming ClaimId and changes that stored instance, not
        /// the argument. A new claim with id 0 is used as passed. First throws
        /// InvalidOperationException when no stored claim has a non-zero incoming id.
        /// </summary>
        public async Task<ClaimModel> SubmitClaim(int moveid, ClaimModel claim) {
            // Task.Delay(0) returns an already completed task, so this await does not yield; the
            // first real wait comes from CreateClaim.
            await Task.Delay(0);

            var submitedClaim = claim.ClaimId == 0 ? claim : _claims.Where(s => s.ClaimId == claim.ClaimId).First(); 
            submitedClaim.Status = ClaimStatus.Submitted;
            submitedClaim.SubmittedDate = DateTimeOffset.Now;

            if (claim.ClaimId == 0)
            {
                // CreateClaim assigns the next id, stamps CreatedDate, sets Status to Draft and
                // appends this same instance to _claims.
                await CreateClaim(moveid, submitedClaim);
            }
            else {
                // UpdateClaim does not touch _claims; the status and date set above are already on
                // the stored instance.
                await UpdateClaim(moveid, submitedClaim);
            }

            // Returns the instance that now lives in _claims, so later edits by the caller change
            // the store directly.
            return submitedClaim;
        }

        /// <summary>
        /// Waits 250 ms and changes no stored claim or expense.
        /// </summary>
        public async Task DeleteExpense(int moveId, int expenseId) {
            await Task.Delay(250);
        }

        /// <summary>
        /// Builds a read-only view from a stored claim plus a fixed expense list and fixed
        /// comments; the same four expenses come back for every claim id.
        /// </summary>
        public async Task<ClaimReadonlyModel> GetClaimDetail(int moveid, int ClaimId)
        {
            await Task.Delay(250);

            var expenses = new List<ClaimExpenseReadonlyModel>()
            {
                new ClaimExpenseReadonlyModel()
                {
                    // Only the first and third rows carry a Comment, and the two allowance rows
                    // have no ExpenseId.
                    Name = "Allowance",
                    ExpenseSubTypeName = "Meals",
                    FundingEnvelope = FundingEnvelopeType.Core,
                    RequestedAmount = 2500,
                    EligibleAmount = 2500,
                    Comment = "Some comment"

                },
               new ClaimExpenseReadonlyModel()
                {
                    Name = "Allowance",
                    ExpenseSubTypeName = "Mileage",
                    FundingEnvelope = FundingEnvelopeType.Core,
                    RequestedAmount = 2500,
                    EligibleAmount = 2500
                },
               new ClaimExpenseReadonlyModel()
                {
                    Name = "My Expense 1",
                    ExpenseId = 1,
                    ExpenseSubTypeName = "Lodging - Commercial",
                    FundingEnvelope = FundingEnvelopeType.Custom,
                    RequestedAmount = 1500,
                    EligibleAmount = 1500,
                    Comment = "Everything is OK!"

                },
                new ClaimExpenseReadonlyModel()
                {
                    Name = "My Expense 2",
                    ExpenseId = 2,
                    ExpenseSubTypeName = "Transportation - Parking",
                    FundingEnvelope = FundingEnvelopeType.Core,
                    RequestedAmount = 2500,
                    EligibleAmount = 2500
                }

            };

            // First throws InvalidOperationException when no stored claim has this id, unlike
            // GetClaim, which returns null.
            var claim = _claims.Where(s => s.ClaimId == ClaimId).First();


            // ReviewedDate is taken at call time and ExpenseCategoryName is fixed, so neither
            // follows the stored claim. The comments are new objects on each call, dated at the
            // claim's CreatedDate.
            var detailmodel = new ClaimReadonlyModel() {
                ClaimId = claim.ClaimId,               
                SubmittedDate = claim.SubmittedDate,
                ReviewedDate = DateTimeOffset.Now,
                Comments = new List<DTO.Finance.Claims.FinanceCommentsModel>() {
                    new DTO.Finance.Claims.FinanceCommentsModel   ()
                    {
                    Author = "Baba Yaga",
                    Comments = "Jili byli ded da baba. A table view uses cell objects to draw its visible rows and then caches those objects as long as the rows are visible. Cells inherit from the UITableViewCell class.",
                    CreatedDate = claim.CreatedDate

                    },
                    new DTO.Finance.Claims.FinanceCommentsModel()
                    {
                    Author = "Belosnezhka",
                    Comments = "Jili byli sem gnomov. The smaller area on the right side of the cell is reserved for accessory views: disclosure indicators, detail disclosure controls, control objects such as sliders or switches, and custom views.",
                    CreatedDate = claim.CreatedDate
                    },
                    new DTO.Finance.Claims.FinanceCommentsModel()
                    {
                    Author = "Buratino",
                    Comments = "Jil byl karabas-barabas.",
                    CreatedDate = claim.CreatedDate
                    }
                },
                ExpenseCategoryId = claim.ExpenseCategoryId,
                ExpenseCategoryName = "Home Sale",
                Expenses = expenses,
                Name = claim.Name,
                Status = claim.Status               
            };

            return detailmodel;

        }

        /// <summary>
        /// Ignores categoryId and returns the live _dynamicList, so a caller that changes the list
        /// or its fields changes what every later call gets.
        /// </summary>
        public async Task<IEnumerable<DynamicFieldInfo>> GetDynamicFields(int moveid ,int categoryId)
        {
            await Task.Delay(250);

            return _dynamicList;
        }

        public async Task<ClaimModel> UpdateClaim(int moveId, ClaimModel model) {

            var claim = _claims.FirstOrDefault(cl => cl.ClaimId == model.ClaimId);

            if (claim != null)
            {
            }

            // Hands back the argument itself. When SubmitClaim calls this, the argument is the
            // stored instance, so the caller gets the stored claim.
            return await Task.FromResult(model);
        }

        /// <summary>
        /// Replaces the cache outright, null included. After null, the next GetCurrentClaim looks
        /// the claim up again for a non-zero id or creates a blank one.
        /// </summary>
        public async Task UpdateCurrentClaim(ClaimModel model) {
            _currentClaim = model;
            await Task.FromResult(0);
        }

        /// <summary>
        /// The next id is the current maximum plus one, so the seeded ids 1 to 8 give 9 first, then
        /// 10. An id freed by Delete comes back only if it was the highest.
        /// </summary>
        public async Task<ClaimModel> CreateClaim(int moveId, ClaimModel model) {
            await Task.Delay(250);

            // Max throws InvalidOperationException once every claim has been deleted and the list
            // is empty.
            var id = _claims.Max(c => c.ClaimId) + 1;
            model.ClaimId = id;
            // DateTime.Now converts implicitly to DateTimeOffset using the local offset.
            model.CreatedDate = DateTime.Now;
            // Status becomes Draft here whatever the caller had set.
            model.Status = ClaimStatus.Draft;
            _claims.Add(model);
            return model;
        }

        public async Task Delete(int moveId, int claimId) {
            await Task.Delay(250);

            try
            {
                // FirstOrDefault yields null for an unknown id, and List.Remove(null) returns
                // false without throwing, so deleting a missing claim leaves both lists as they
                // were.
                var claimModel = _claims.Where(s => s.ClaimId == claimId).FirstOrDefault();
                _claims.Remove(claimModel);

                // The summary row is removed separately because _claimList holds its own objects,
                // not views of _claims.
                var claimListModel = _claimList.Where(s => s.ClaimId == claimId).FirstOrDefault();
                _claimList.Remove(claimListModel);
            }
            catch (Exception) {
            }
        }

        public async Task<ClaimModel> GetClaim(int moveId, int claimId) {
            await Task.Delay(250);
            // Returns null for an unknown id rather than throwing.
            return _claims.FirstOrDefault(c => c.ClaimId == claimId);
        }

        /// <summary>
        /// Routes to the cached current claim or to a plain lookup, passing 0 as the move id.
        /// </summary>
        public Task<ClaimModel> GetClaim(int claimId, bool current, bool isNew) => current ? GetCurrentClaim(0, claimId) : GetClaim(0, claimId);

        public async Task<ClaimModel> GetCurrentClaim(int moveId, int claimId) {
            await Task.Delay(250);

            // The lookup runs only while nothing is cached, so later claimIds are ignored until
            // UpdateCurrentClaim resets the cache. Example: a call with 3 caches claim 3, and a
            // later call with 5 still returns claim 3.
            if (claimId != 0 && _currentClaim == null) {
                _currentClaim = _claims.FirstOrDefault(c => c.ClaimId == claimId);
            }

            if (_currentClaim == null) {
                // Reached for id 0, for an id missing from _claims, or when the lookup above found
                // nothing. A new blank model is cached so later calls return the same object.
                _currentClaim = new ClaimModel();
            }

            return _currentClaim;
        }

        public async Task<IQueryable<ClaimModel>> GetClaims(int moveId, ClaimFilterParameters _filterParameters) {
            await Task.Delay(250);

            // Returns a queryable view over the live list, not a snapshot, so claims added or
            // removed later show up when it is enumerated.
            return _claims.AsQueryable();
        }

        public async Task<IEnumerable<ClaimListModel>> GetClaimList(int moveId) {
            // Select and AsQueryable are deferred. The projection runs each time the caller
            // enumerates, reads _claims and _expenseCategories as they are at that moment, and
            // builds new rows every time.
            return await Task.FromResult(_claims.Select(c => new ClaimListModel() {
                ClaimId = c.ClaimId,
                Name = c.Name,
                ExpenseCategoryId = c.ExpenseCategoryId,
                ExpenseCategoryName = _expenseCategories.FirstOrDefault(e => e.ExpenseCategoryId == c.ExpenseCategoryId).Name,
                Amount = c.Amount,
                CreatedDate = c.CreatedDate,
                SubmittedDate = c.SubmittedDate,
                Status = c.Status,
                AllowancesAmount = c.MealAllowances != null && c.MealAllowances.Count > 0 ? c.MealAllowances.Sum(a => a.MealAmount) : 0,
                Expenses = c.Expenses

            }).AsQueryable());
        }

        public async Task<List<ClaimExpenseModel>> GetExpenseByCategory(int moveId, int expenseCategoryId) {
            await Task.FromResult(0);

            // Compares the passed id with ExpenseSubTypeId: 1 gives expenses 7 to 9, 2 gives 10 to
            // 12, and anything else gives an empty list. ToList makes a new list, but the expense
            // objects are the stored ones.
            return _additionalExpense.Where(s => s.ExpenseSubTypeId == expenseCategoryId).ToList();
        }

        public async Task<IEnumerable<ExpenseCategoryModel>> GetCategories(int moveId) {
            await Task.FromResult(0);

            // Returns the same live category list that GetClaimList reads.
            return _expenseCategories;
        }

        public async Task<ClaimCategorySettings> GetSettingsByCategory(int moveId, int categoryId) {
            // Same fixed settings for every category, pointing only at dynamic field 1.
            return await Task.FromResult(new ClaimCategorySettings() {
                ModeOfTravelDynamicFieldId = 1
            });
            
        }

        public async Task<ClaimModeOfTravelSettings> GetSettingsByModeOfTravel(int moveId, int categoryId, string modeOfTravel) {
            // Fixed answer for every mode of travel: PMV allowances shown, commercial allowances
            // hidden. GetIsTravelDeductions reuses it.
            return await Task.FromResult(new ClaimModeOfTravelSettings() {
                ShowCommercialTravelAllowances = false,
                ShowPMVTravelAllowances = true
            });
        }

        public async Task<IEnumerable<DictionaryItem>> GetVehicleRegistrationProvinces(int moveId) {
            // Uses the same province ids 1 to 3 as the list each seeded vehicle carries, and
            // CalculatePMVTravel maps those ids to rates.
            return await Task.FromResult(new List<DictionaryItem>() {
                new DictionaryItem() { Id = "1", Title = "Province 1" },
                new DictionaryItem() { Id = "2", Title = "Province 2" },
                new DictionaryItem() { Id = "3", Title = "Province 3" } });
        }

        public async Task<ClaimCategorySettings> GetSettings(int moveId, int categoryId) {
            ClaimCategorySettings s = new ClaimCategorySettings();
            // Category 2 hides allowances. Any other id, unknown ones included, shows them and
            // names fields 3 and 4 as the meal allowance start and end dates, which match
            // StartDate and EndDate in _dynamicList.
            if (categoryId == 2)
            {
                s = new ClaimCategorySettings()
                {
                    ShowAllowances = false,
                    ModeOfTravelDynamicFieldId = 1
                };
            }
            else {
                s = new ClaimCategorySettings()
                {
                    ShowAllowances = true,
                    ModeOfTravelDynamicFieldId = 1,
                    MealAllowancesEndDateDynamicFieldId = 4,
                    MealAllowancesStartDateDynamicFieldId = 3
                };
            }
            // Task.FromResult is already complete, so this await returns at once and the method
            // finishes synchronously.
            return await Task.FromResult(s);
        }

        /// <summary>
        /// Builds the shared seed objects first, then claims that point into them. Several claims
        /// reference the same commercial and PMV travel objects and the same expense objects, so
        /// editing one through a claim shows up in the others.
        /// </summary>
        private void SetupMockData() {
            // These seven amounts feed only AllowancesAmount on the _claimList rows below.
            int containerMealAllowances1 = 2300;
            int containerMealAllowances2 = 500;
            int containerMealAllowances3 = 1300;
            int containerMealAllowances4 = 800;
            int containerMealAllowances5 = 700;
            int containerMealAllowances6 = 400;
            int containerMealAllowances7 = 300;

            // comments
            var comments = new List<FinanceCommentsModel>() {
                new FinanceCommentsModel()  {
                    Author = "Ivan Petrov",
                    Comments = "Done",
                    CreatedDate = DateTimeOffset.Now
                },
                new FinanceCommentsModel() {
                    Author = "Fedor Petrov",
                    Comments = "Evetything is fine",
                    CreatedDate = DateTimeOffset.Now
                },
                new FinanceCommentsModel() {
                    Author = "Oleg Petrov",
                    Comments = "Please update second expense",
                    CreatedDate = DateTimeOffset.Now
                } };

            // meal allowances
            var mealAllowances = new List<ClaimMealAllowancesModel>() {
                new ClaimMealAllowancesModel() {
                    // The two entries are dated 16 and 15 days back; the date windows used for
                    // claims 2 to 8 below decide which claims get them.
                    Date = DateTime.Now.AddDays(-16),
                    MealAmount = 350,

                    BreakfastMealZoneId = "AB",
                    BreakfastRate = 20,
                    LunchMealZoneId = "BC",
                    LunchRate = 30,
                    DinnerMealZoneId = "MB",
                    DinnerRate = 20,

                    IncidentalAmount = 120,
                    IncidentalAmountZoneId = "NB",
                    IsMember = true,
                    IsSpouse = false,
                    NumberOfDepentants = 1,

                    MiscellaneousAmount = 80,
                    MiscellaneousAmountZoneId = "NL"
                },

                 new ClaimMealAllowancesModel() {
                    Date = DateTime.Now.AddDays(-15),
                    MealAmount = 250,
                    BreakfastMealZoneId = "AB",
                    BreakfastRate = 20,
                    LunchMealZoneId = "BC",
                    LunchRate = 30,
                    DinnerMealZoneId = "MB",
                    DinnerRate = 20,
                    IncidentalAmount = 120,
                    IncidentalAmountZoneId = "NB",
                    IsMember = true,
                    IsSpouse = false,
                    NumberOfDepentants = 1,

                    MiscellaneousAmount = 80,
                    MiscellaneousAmountZoneId = "NL"
                }
            };

            // commercial travel 
            var commercialTravel = new ClaimCommercialTravelAllowances() {
                MileageTotal = 200,
                MileageRate = 10,
            };

            // pmv travel 
            var pmvTravel = new ClaimPMVTravelAllowances() {
                MileageTotal = 150,
                TotalTravelDistance = 320
            };

            // expenses
            var expenses = new List<ClaimExpenseModel> {
                new ClaimExpenseModel()
                {
                    // Expenses 1 to 3 have subtype 1 and go to claims 1 to 3; expenses 4 to 6 have
                    // subtype 2 and go to claims 4 to 8, each claim getting its own list of the
                    // shared objects.
                    Amount = 200,
                    ExpenseId = 1,
                    Name = "exp 1",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = true
                },
                new ClaimExpenseModel()
                {
                    Amount = 300,
                    ExpenseId = 2,
                    Name = "exp 2",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 400,
                    ExpenseId = 3,
                    Name = "exp 3",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = true
                },
                new ClaimExpenseModel()
                {
                    Amount = 200,
                    ExpenseId = 4,
                    Name = "exp 4",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 300,
                    ExpenseId = 5,
                    Name = "exp 5",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 400,
                    ExpenseId = 6,
                    Name = "exp 6",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = true
                }
            };

            // Ids 7 to 12 follow on from the attached expenses' 1 to 6, so ids stay distinct
            // across both sets.
            _additionalExpense = new List<ClaimExpenseModel> {
                new ClaimExpenseModel()
                {
                    Amount = 220,
                    ExpenseId = 7,
                    Name = "exp 7",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = true
                },
                new ClaimExpenseModel()
                {
                    Amount = 330,
                    ExpenseId = 8,
                    Name = "exp 8",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 440,
                    ExpenseId = 9,
                    Name = "exp 9",
                    ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Sale",
                    IsValid = true
                },
                new ClaimExpenseModel()
                {
                    Amount = 250,
                    ExpenseId = 10,
                    Name = "exp 10",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 360,
                    ExpenseId = 11,
                    Name = "exp 11",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = false
                },
                new ClaimExpenseModel()
                {
                    Amount = 470,
                    ExpenseId = 12,
                    Name = "exp 12",
                    ExpenseSubTypeId = 2,
                    ExpenseSubTypeName = "House Hunting Trip",
                    IsValid = true
                }
            };

            // dynamic fields
            _dynamicList = new List<DynamicFieldInfo>()
            {
                new DynamicFieldInfo() {
                    // Field 6 has a default of 1024 and is not among the ids that GetSettings
                    // reports or GetClaimDynamicFields fills.
                    FieldId = 6,
                    FieldName = "DistanceToPMVDepot",
                    DefaultValue = "1024",
                    Title = "Distance to PMV Depot",
                    TypeInfo = new DynamicFieldTypeInfo()
                    {
                        FieldType = DynamicFieldType.Integer
                    },
                    ValidationsInfo = new List<DynamicFieldValidationInfo>()
                    {
                        new DynamicFieldValidationInfo()
                        {
                            ValidationType = DynamicFieldValidationType.Required,
                            ErrorMessage = "Required",
                            Value = ""
                        }
                    }
                },
                new DynamicFieldInfo() {
                    FieldId = 1,
                    FieldName = "ModeOfTravel",
                    DefaultValue = "1",
                    Title = "Mode of travel",
                    TypeInfo = new DynamicFieldTypeInfo()
                    {
                        FieldType = DynamicFieldType.Dropdown,
                        AdditionalInfo = "ModeOfTravel"
                    },
                    ValidationsInfo = new List<DynamicFieldValidationInfo>()
                    {
                        new DynamicFieldValidationInfo()
                        {
                            // The mode of travel field above is a Required dropdown. Its
                            // AdditionalInfo key, ModeOfTravel, is one of the two names
                            // GetDictionatyForDynamicDropDown accepts, and its default of 1
                            // matches the value GetClaimDynamicFields stores.
                            ValidationType = DynamicFieldValidationType.Required,
                            ErrorMessage = "Required",
                            Value = ""
                        }
                    }
                },
                new DynamicFieldInfo() {
                    FieldId = 3,
                    FieldName = "StartDate",
                    Title = "Start Date",
                    TypeInfo = new DynamicFieldTypeInfo()
                    {
                        FieldType = DynamicFieldType.Date
                    },
                    ValidationsInfo = new List<DynamicFieldValidationInfo>()
                    {
                        new DynamicFieldValidationInfo()
                        {
                            // Fields 3 and 4 receive DateTimeOffset.ToString output from
                            // GetClaimDynamicFields, so reading them back as dates depends on the
                            // current culture.
                            ValidationType = DynamicFieldValidationType.Required,
                            ErrorMessage = "Required",
                            Value = ""
                        }
                    }
                },
                new DynamicFieldInfo() {
                    FieldId = 4,
                    FieldName = "EndDate",
                    Title = "End Date",
                    TypeInfo = new DynamicFieldTypeInfo()
                    {
                        FieldType = DynamicFieldType.Date
                    },
                    ValidationsInfo = new List<DynamicFieldValidationInfo>()
                    {
                        new DynamicFieldValidationInfo()
                        {
                            ValidationType = DynamicFieldValidationType.Required,
                            ErrorMessage = "Required",
                            Value = ""
                        }
                    }
                }
            };

            // Each claim is created one day earlier than the one before, and exactly the non-Draft
            // claims have a SubmittedDate. Each later claim keeps the seeded meal allowances dated
            // inside its window. Both entries are older than the windows of claims 2 to 5, so
            // those claims get empty lists, while claim 8's window, 17 to 9 days back, holds both
            // entries.
            _claims = new List<ClaimModel> {
                new ClaimModel {
                    // Claim 1 takes the meal allowance list object itself rather than a filtered
                    // copy, so changes to its allowances change that seed list.
                    ClaimId = 1,
                    Amount = 2100,
                    CreatedDate = DateTimeOffset.Now.AddDays(-10),
                    ExpenseCategoryId = 1,
                    Name = "Claim 1",
                    Status = ClaimStatus.Submitted,
                    SubmittedDate = DateTimeOffset.Now.AddDays(-2),
                    MealAllowances = mealAllowances,
                    CommercialTravelAllowances = commercialTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList(),
                    Comment = "Starting with iOS 8, Apple added the ability to create a Table View (UITableView) that can automatically grow and shrink the height of a given Row based on the size of its content using Auto Layout, Size Classes and Constraints.",
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-20), DateTimeOffset.Now.AddDays(-10))
                },
                 new ClaimModel {
                    ClaimId = 2,
                    Amount = 3200,
                    CreatedDate = DateTimeOffset.Now.AddDays(-11),
                    ExpenseCategoryId = 1,
                    Name = "Claim 2",
                    Status = ClaimStatus.Draft,
                    MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-11) && d.Date < DateTimeOffset.Now.AddDays(-3)).ToList(),
                    PMVTravelAllowances = pmvTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList(),
                    Comments = comments,
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-21), DateTimeOffset.Now.AddDays(-11))
                },
                  new ClaimModel {
                    ClaimId = 3,
                    Amount = 4300,
                    CreatedDate = DateTimeOffset.Now.AddDays(-12),
                    ExpenseCategoryId = 1,
                    Name = "Claim 3",
                    Status = ClaimStatus.Reconciled,
                    SubmittedDate = DateTimeOffset.Now.AddDays(-4),
                    MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-12) && d.Date < DateTimeOffset.Now.AddDays(-4)).ToList(),
                    CommercialTravelAllowances = commercialTravel,
                    PMVTravelAllowances = pmvTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList(),
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-22), DateTimeOffset.Now.AddDays(-12))
                },
                   new ClaimModel {
                    ClaimId = 4,
                    Amount = 5400,
                    CreatedDate = DateTimeOffset.Now.AddDays(-13),
                    ExpenseCategoryId = 2,
                    Name = "Claim 4",
                    Status = ClaimStatus.Returned,
                       SubmittedDate = DateTimeOffset.Now.AddDays(-5),
                    MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-13) && d.Date < DateTimeOffset.Now.AddDays(-5)).ToList(),
                    CommercialTravelAllowances = commercialTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList(),
                    Comments = comments,
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-23), DateTimeOffset.Now.AddDays(-13))
                },
                    new ClaimModel {
                    ClaimId = 5,
                    Amount = 6500,
                    CreatedDate = DateTimeOffset.Now.AddDays(-14),
                    ExpenseCategoryId = 2,
                    Name = "Claim 5",
                    Status = ClaimStatus.Submitted,
                        SubmittedDate = DateTimeOffset.Now.AddDays(-6),
                        MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-14) && d.Date < DateTimeOffset.Now.AddDays(-6)).ToList(),
                    CommercialTravelAllowances = commercialTravel,
                    PMVTravelAllowances = pmvTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList(),
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-24), DateTimeOffset.Now.AddDays(-14))
                },
                    new ClaimModel {
                    ClaimId = 6,
                    Amount = 7600,
                    CreatedDate = DateTimeOffset.Now.AddDays(-15),
                    ExpenseCategoryId = 2,
                    Name = "Claim 6",
                    Status = ClaimStatus.Draft,
                        MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-15) && d.Date < DateTimeOffset.Now.AddDays(-7)).ToList(),
                        CommercialTravelAllowances = commercialTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList(),
                    Comments = comments,
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-25), DateTimeOffset.Now.AddDays(-15))
                },
                    new ClaimModel {
                    ClaimId = 7,
                    Amount = 8700,
                    CreatedDate = DateTimeOffset.Now.AddDays(-16),
                    ExpenseCategoryId = 2,
                    Name = "Claim 7",
                    Status = ClaimStatus.Reconciled,
                        SubmittedDate = DateTimeOffset.Now.AddDays(-8),
                    MealAllowances = mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-16) && d.Date < DateTimeOffset.Now.AddDays(-8)).ToList(),
                    CommercialTravelAllowances = commercialTravel,
                    PMVTravelAllowances = pmvTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList(),
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-26), DateTimeOffset.Now.AddDays(-16))
                },
                    new ClaimModel {
                    ClaimId = 8,
                    Amount = 9800,
                    CreatedDate = DateTimeOffset.Now.AddDays(-17),
                    ExpenseCategoryId = 2,
                    Name = "Claim 8",
                    Status = ClaimStatus.Reviewed,
                        SubmittedDate = DateTimeOffset.Now.AddDays(-9),
                        MealAllowances =  mealAllowances.Where(d => d.Date > DateTimeOffset.Now.AddDays(-17) && d.Date < DateTimeOffset.Now.AddDays(-9)).ToList(),
                    CommercialTravelAllowances = commercialTravel,
                    PMVTravelAllowances = pmvTravel,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList(),
                    DynamicFields = GetClaimDynamicFields(DateTimeOffset.Now.AddDays(-27), DateTimeOffset.Now.AddDays(-17))
                }
            };            

            // Replaces Comments on every claim, including lists assigned in the initializers
            // above, with three new comments dated at that claim's CreatedDate. The comment
            // objects are new for each claim, so they are not shared.
            foreach (var model in _claims)
            {
                model.Comments = new List<FinanceCommentsModel>()
                {
                    new FinanceCommentsModel()
                    {
                    Author = "Baba Yaga",
                    Comments = "Jili byli ded da baba. A table view uses cell objects to draw its visible rows and then caches those objects as long as the rows are visible. Cells inherit from the UITableViewCell class.",
                    CreatedDate = model.CreatedDate

                    },
                    new FinanceCommentsModel()
                    {
                    Author = "Belosnezhka",
                    Comments = "Jili byli sem gnomov. The smaller area on the right side of the cell is reserved for accessory views: disclosure indicators, detail disclosure controls, control objects such as sliders or switches, and custom views.",
                    CreatedDate = model.CreatedDate
                    },
                    new FinanceCommentsModel()
                    {
                    Author = "Buratino",
                    Comments = "Jil byl karabas-barabas.",
                    CreatedDate = model.CreatedDate
                    }
                };
            }

            // These rows carry their own Amount, AllowancesAmount and category values and are not
            // derived from _claims; Delete is the only method that reads this list.
            _claimList = new List<ClaimListModel> {
                new ClaimListModel() {
                    ClaimId = 1,
                    Name = "Claim 1",
                    Status = ClaimStatus.Submitted,
                    CreatedDate = DateTimeOffset.Now.AddDays(-10),
                    SubmittedDate = DateTimeOffset.Now.AddDays(-10),
                    Amount = 1200,
                    ExpenseCategoryId = 1,
                    ExpenseCategoryName = "Home Sale",
                    AllowancesAmount = containerMealAllowances1,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList()

                },
                new ClaimListModel() {
                    ClaimId = 2,
                    Name = "Claim 2",
                    Status = ClaimStatus.Draft,
                    CreatedDate = DateTimeOffset.Now.AddDays(-11),
                    SubmittedDate = null,
                    Amount = 200,
                    ExpenseCategoryId = 1,
                    ExpenseCategoryName = "Home Sale",
                    AllowancesAmount = containerMealAllowances2,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 3,
                    Name = "Claim 3",
                    Status = ClaimStatus.Reconciled,
                    CreatedDate = DateTimeOffset.Now.AddDays(-12),
                    SubmittedDate = null,
                    Amount = 1300,
                    ExpenseCategoryId = 1,
                    ExpenseCategoryName = "Home Sale",
                    AllowancesAmount = containerMealAllowances3,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 1).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 4,
                    Name = "Claim 4",
                    Status = ClaimStatus.Returned,
                    CreatedDate = DateTimeOffset.Now.AddDays(-13),
                    SubmittedDate = null,
                    Amount = 800,
                    ExpenseCategoryId = 4,
                    ExpenseCategoryName = "House hunting trip",
                    AllowancesAmount = containerMealAllowances1,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 5,
                    Name = "Claim 5",
                    Status = ClaimStatus.Submitted,
                    CreatedDate = DateTimeOffset.Now.AddDays(-14),
                    SubmittedDate = DateTimeOffset.Now.AddDays(-10),
                    Amount = 900,
                    ExpenseCategoryId = 4,
                    ExpenseCategoryName = "House hunting trip",
                    AllowancesAmount = containerMealAllowances4,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 6,
                    Name = "Claim 6",
                    Status = ClaimStatus.Draft,
                    CreatedDate = DateTimeOffset.Now.AddDays(-15),
                    SubmittedDate = null,
                    Amount = 200,
                    ExpenseCategoryId = 4,
                    ExpenseCategoryName = "House hunting trip",
                    AllowancesAmount = containerMealAllowances5,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 7,
                    Name = "Claim 7",
                    Status = ClaimStatus.Reconciled,
                    CreatedDate = DateTimeOffset.Now.AddDays(-16),
                    SubmittedDate = null,
                    Amount = 1100,
                    ExpenseCategoryId = 4,
                    ExpenseCategoryName = "House hunting trip",
                    AllowancesAmount = containerMealAllowances6,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList()
                },
                new ClaimListModel() {
                    ClaimId = 8,
                    Name = "Claim 8",
                    Status = ClaimStatus.Reviewed,
                    CreatedDate = DateTimeOffset.Now.AddDays(-17),
                    SubmittedDate = null,
                    Amount = 3200,
                    ExpenseCategoryId = 4,
                    ExpenseCategoryName = "House hunting trip",
                    AllowancesAmount = containerMealAllowances7,
                    Expenses = expenses.Where(s => s.ExpenseSubTypeId == 2).ToList()
                }
            };

            // These ids must cover every ExpenseCategoryId in _claims for GetClaimList's name
            // lookup. Categories 3 and 4 have no claim in _claims.
            _expenseCategories = new List<ExpenseCategoryModel> {
                new ExpenseCategoryModel() {
                    ExpenseCategoryId = 1,
                    Name = "Home Sale"
                },
                new ExpenseCategoryModel() {
                    ExpenseCategoryId = 2,
                    Name = "Temporary Dual Residence Assistance"
                },
                new ExpenseCategoryModel() {
                    ExpenseCategoryId = 3,
                    Name = "Vehicle"
                },
                 new ExpenseCategoryModel() {
                    ExpenseCategoryId = 4,
                    Name = "House Hunting Trip"
                }
            };
        }

        /// <summary>
        /// Builds the per-claim values for dynamic fields 1, 3 and 4. The dates are stored as text
        /// through DateTimeOffset.ToString, which formats with the current culture.
        /// </summary>
        private List<DynamicFieldValue> GetClaimDynamicFields(DateTimeOffset startDate, DateTimeOffset endDate) {
            return new List<DynamicFieldValue> {
                   new DynamicFieldValue {
                        FieldId = 1,   // mode of travel
                        FieldValue = "1"
                   },
                   new DynamicFieldValue {
                        FieldId = 3,   // Start date
                        FieldValue = startDate.ToString()
                   },
                   new DynamicFieldValue {
                        FieldId = 4,   // End date
                        FieldValue = endDate.ToString()
                   },
            };
        }

        /// <summary>
        /// Rebuilds the lookup table on each call and indexes it by name. Only PMVProvince and
        /// ModeOfTravel are accepted: any other name, including a different case, throws
        /// KeyNotFoundException, and null throws ArgumentNullException.
        /// </summary>
        public async Task<IEnumerable<DictionaryItem>> GetDictionatyForDynamicDropDown(int moveId, String name) {

            await Task.Delay(150);

            var items = new Dictionary<string, List<DictionaryItem>>() {
               
                {
                    "PMVProvince",
                    
                    new List<DictionaryItem>() {
                            new DictionaryItem() { Id = "1", Title = "Province 1" },
                            new DictionaryItem() { Id = "2", Title = "Province 2" },
                            new DictionaryItem() { Id = "3", Title = "Province 3" },
                             new DictionaryItem() { Id = "4", Title = "Province 4" }
                    }   
                },
               {
                    "ModeOfTravel",
                    new List<DictionaryItem>() {
                            new DictionaryItem() { Id = "1", Title = "Type 1" },
                            new DictionaryItem() { Id = "2", Title = "Type 3" },
                            new DictionaryItem() { Id = "3", Title = "Type 2" },
                            new DictionaryItem() { Id = "4", Title = "Type 4" }
                    }
                }
            };


            return items[name];
        }



        /// <summary>
        /// Returns the same fixed figures whatever the request holds.
        /// </summary>
        public async Task<ClaimCommercialTravelAllowances> CalculateCommercialTravel(int moveId, CalculateCommercialTravelAllowances model)
        {
            return await Task.FromResult(new ClaimCommercialTravelAllowances()
            {

                MileageRate = 5.1m,
                MileageTotal = 110,
                ProvinceOfVehicleRegistrationId = "1",
                DistanceToCommercialCarrier = 55,

            });
        }

        public async Task<ClaimPMVTravelAllowances> CalculatePMVTravel(int moveId, CalculatePMVTravelAllowances model)
        {

            // With no allowances in the request it returns the shared _pmvTravelAllowances.
            // Otherwise it rewrites rates on the request's own vehicles and returns the request's
            // own object.
            if (model.PMVTravelAllowances == null)
            {
                return await Task.FromResult(_pmvTravelAllowances);
            }
            else
            {
                foreach (var vehicle in model.PMVTravelAllowances.Vehicles)
                {
                    // Province ids 1, 2 and 3 get fixed rates; any other id, null included,
                    // matches no case and keeps the vehicle's current rate. Example: a seeded
                    // vehicle with province 2 at 3.40 comes back at 5.76.
                    switch (vehicle.ProvinceOfVehicleRegistrationId)
                    {
                        case "1": vehicle.MileageRate = 2.45m; break;
                        case "2": vehicle.MileageRate = 5.76m; break;
                        case "3": vehicle.MileageRate = 11.84m; break;
                    }
                }

                return await Task.FromResult(model.PMVTravelAllowances);
            }
        }

        /// <summary>
        /// All three vehicles share one provinces list object, and only the first vehicle hides its
        /// delete button.
        /// </summary>
        private void InitializePMVTravelAllowances()
        {
            var provinces = new List<DictionaryItem>()
                {
                    new DictionaryItem() { Id = "1", Title = "Province 1" },
                    new DictionaryItem() { Id = "2", Title = "Province 2" },
                    new DictionaryItem() { Id = "3", Title = "Province 3" },
                };

            var types = new List<DictionaryItem>()
                {
                    new DictionaryItem() { Id = "1", Title = "Type 1" },
                    new DictionaryItem() { Id = "2", Title = "Type 2" },
                    new DictionaryItem() { Id = "3", Title = "Type 3" },
                };

            var vehicles = new List<ClaimPMVTravelVehicle>()
            {
                new ClaimPMVTravelVehicle()
                {
                    // Vehicle 1's rate of 2.45 already equals what CalculatePMVTravel assigns to
                    // province 1, while vehicles 2 and 3 change to 5.76 and 11.84 once
                    // recalculated.
                    VehicleType = "1",
                    AvailableProvinces = provinces,
                    ProvinceOfVehicleRegistrationId = "1",
                    OnSiteDistance = 110,
                    ShowOnSiteDistance = true,
                    MileageRate = 2.45m,
                ShowDeleteButton = false
                },
                new ClaimPMVTravelVehicle()
                {
                    VehicleType = "2",
                    AvailableProvinces = provinces,
                    ProvinceOfVehicleRegistrationId = "2",
                    OnSiteDistance = 220,
                    ShowOnSiteDistance = true,
                    MileageRate = 3.40m,
                    ShowDeleteButton = true
                },
                new ClaimPMVTravelVehicle()
                {
                    VehicleType = "3",
                    AvailableProvinces = provinces,
                    ProvinceOfVehicleRegistrationId = "3",
                    OnSiteDistance = 420,
                    ShowOnSiteDistance = true,
                    MileageRate = 4.12m,
                    ShowDeleteButton = true
                }
            };

            _pmvTravelAllowances = new ClaimPMVTravelAllowances()
            {
                MileageTotal = 110,
                DescriptionOfDistance = "Description of distance",
                ShowAddVehicleButton = true,
                ShowTotalTravelDistance = true,
                TotalTravelDistance = 1130,
                AvailableVehicleTypes = types,
                Vehicles = vehicles
            };
        }

        /// <summary>
        /// Works in two passes across calls. If the number of entries does not match the day count,
        /// it returns blank day entries without rates; once the caller sends back one entry per
        /// day, it fills in rates and amounts.
        /// </summary>
        public async Task<IEnumerable<ClaimMealAllowancesModel>> CalculateMealAllowances(int moveId, CalculateMealAllowances model)
        {
            // Counts days inclusively. TimeSpan.Days drops partial days, so a start on the 1st and
            // an end on the 3rd give 2 + 1 = 3. An end one day before the start gives 0, and the
            // loop below adds nothing.
            var days = (model.EndDate - model.StartDate).Days + 1;

            if (model.MealAllowances == null || model.MealAllowances.Count != days)
            {

                // Any entries the caller sent are dropped here, so zones already chosen are lost
                // when the count changes.
                model.MealAllowances = new List<ClaimMealAllowancesModel>();

                for (int i=0; i< days; i++)
                {
                    // Each date starts from StartDate's DateTime part, so the start's time of day
                    // is kept on every entry.
                    var ma = new ClaimMealAllowancesModel() {
                        Date = model.StartDate.DateTime.AddDays(i)
                };
                    model.MealAllowances.Add(ma);
                }

                // Requires _currentClaim to be set first, through GetCurrentClaim or
                // UpdateCurrentClaim. The rebuilt list becomes that claim's MealAllowances by
                // reference.
                _currentClaim.MealAllowances = model.MealAllowances;

                return model.MealAllowances;
            }

            // Zone surcharges keyed by zone id. NotSelected maps to 0, so a cleared choice still
            // looks up without failing; an id not in the table throws KeyNotFoundException.
            var zones = new Dictionary<string, decimal>();
            zones.Add("AB", 5);
            zones.Add("BC", 10);
            zones.Add("MB", 15);
            zones.Add("NB", 20);
            zones.Add("NL", 25);
            zones.Add("AL", 30);
            zones.Add("NotSelected", 0);

            foreach (var mealAllowance in model.MealAllowances)
            {
                // A null or empty zone skips the lookup, and the entry keeps whatever rate it
                // already had.
                if (!string.IsNullOrEmpty(mealAllowance.BreakfastMealZoneId))
                {
                    // Each meal has its own base, 10 for breakfast, 20 for lunch and 15 for
                    // dinner, plus the zone surcharge.
                    mealAllowance.BreakfastRate = 10 + zones[mealAllowance.BreakfastMealZoneId];
                }

                if (!string.IsNullOrEmpty(mealAllowance.LunchMealZoneId))
                {
                    mealAllowance.LunchRate = 20 + zones[mealAllowance.LunchMealZoneId];
                }

                if (!string.IsNullOrEmpty(mealAllowance.DinnerMealZoneId))
                {
                    mealAllowance.DinnerRate = 15 + zones[mealAllowance.DinnerMealZoneId];
                }

                // Example: breakfast in BC gives 10 + 10 = 20, lunch in AB gives 20 + 5 = 25 and
                // dinner NotSelected gives 15 + 0 = 15. MealAmount is then 60, IncidentalAmount
                // copies breakfast's 20 and MiscellaneousAmount copies lunch's 25.
                mealAllowance.MealAmount = mealAllowance.BreakfastRate + mealAllowance.LunchRate + mealAllowance.DinnerRate;
                mealAllowance.IncidentalAmount = mealAllowance.BreakfastRate;
                mealAllowance.MiscellaneousAmount = mealAllowance.LunchRate;
            }


            // The entries were changed in place, so the caller's objects already hold the new
            // values.
            return await Task.FromResult(model.MealAllowances);
        }

        /// <summary>
        /// Explicit interface member returning a plain Task. It forwards to the public overload
        /// that returns the model, so both share one implementation.
        /// </summary>
        Task IClaimService.AcknowledgeClaim(int moveid, ClaimReadonlyModel claimModel) => AcknowledgeClaim(moveid, claimModel);

        public async Task<ClaimReadonlyModel> AcknowledgeClaim(int moveid, ClaimReadonlyModel claimModel)
        {
            // An unknown id leaves _claims untouched, but the passed model is still marked
            // Reconciled.
            var claim = _claims.FirstOrDefault(c => c.ClaimId == claimModel.ClaimId);

            if (claim != null)
            {
                claim.Status = ClaimStatus.Reconciled;
            }

            claimModel.Status = ClaimStatus.Reconciled;

            return claimModel;
        }

        /// <summary>
        /// Always true when it returns, because the overload sets Reconciled on the model created
        /// here whether or not the claim exists.
        /// </summary>
        public async Task<bool> AcknowledgeClaim(int moveId, int claimId) =>
            (await AcknowledgeClaim(moveId, new ClaimReadonlyModel { ClaimId = claimId })).Status == ClaimStatus.Reconciled;

        /// <summary>
        /// Valid reflects the status of the claim that SubmitClaim returns.
        /// </summary>
        public async Task<ClaimSubmitResult> SubmitCurrentClaim(int moveId, ClaimModel claim) =>
            new ClaimSubmitResult { Valid = (await SubmitClaim(moveId, claim)).Status == ClaimStatus.Submitted };

        public async Task<ClaimCategorySettings> GetCategorySettings(CategorySettingsRequest request)
        {
            // GetSettings returns a new object on each call, so stamping the request's ClaimId on
            // it affects no other caller.
            var settings = await GetSettings(request.MoveId, request.ExpenseCategoryId);
            settings.ClaimId = request.ClaimId;
            return settings;
        }

        public async Task<Tuple<bool, bool>> GetIsTravelDeductions(string claimId)
        {
            // Gives the fixed mode-of-travel answer as (commercial, PMV) = (false, true) for any
            // claim id.
            var settings = await GetSettingsByModeOfTravel(0, 0, null);
            return Tuple.Create(settings.ShowCommercialTravelAllowances, settings.ShowPMVTravelAllowances);
        }

        /// <summary>
        /// One fixed item keyed MileageRate, with its value held as the Title text.
        /// </summary>
        public Task<IEnumerable<DictionaryItem>> GetModeOfTravelSettings() =>
            Task.FromResult<IEnumerable<DictionaryItem>>(new List<DictionaryItem> { new DictionaryItem { Id = "MileageRate", Title = "0.5" } });

        public Task<ClaimModel> GetCurrentClaim(int moveId, bool isNew = false) => throw new NotImplementedException();
        public Task<byte[]> GetClaimReport(int moveid, int ClaimId) => throw new NotImplementedException();
        /// <summary>
        /// Creating first gives the claim a non-zero id and a place in _claims, so SubmitClaim then
        /// finds that same stored instance and marks it Submitted.
        /// </summary>
        public async Task<ClaimModel> CreateAndSubmitClaim(int moveid, ClaimModel claim) => await SubmitClaim(moveid, await CreateClaim(moveid, claim));
        /// <summary>
        /// Forwards straight to SubmitClaim, so a claim with id 0 goes down the create path and an
        /// existing one is looked up.
        /// </summary>
        public Task<ClaimModel> UpdateAndSubmit(int moveid, ClaimModel claim) => SubmitClaim(moveid, claim);
        public Task SubmitSpecificClaim(int moveId, ClaimModel claim) => SubmitClaim(moveId, claim);
        public Task<string> GetToken() => throw new NotImplementedException();
        public Task<ClaimDraft> GetClaimDraft(int moveId, int claimId) => throw new NotImplementedException();
        public Task<ClaimDraft> CreateClaimDraft(ClaimDraft claimDraft) => throw new NotImplementedException();
        public Task<ClaimDraft> UpdateClaimDraft(ClaimDraft claimDraft) => throw new NotImplementedException();
        public Task<ClaimMealAllowancesModel> CalculateMealAllowance(int moveId, CalculateMealAllowances calculateMealAllowances) => throw new NotImplementedException();
        public Task<List<ClaimReadonlyModel>> GetClaimDetails(int moveid, int claimId) => throw new NotImplementedException();
        public Task<ClaimReadonlyModel> GetClaimDetailExpenses(int moveid, int claimId) => throw new NotImplementedException();
        /// <summary>
        /// Same fixed-expense detail view as GetClaimDetail, including its exception for an unknown
        /// id.
        /// </summary>
        public Task<ClaimReadonlyModel> GetReadOnlyClaim(int moveId, int ClaimId) => GetClaimDetail(moveId, ClaimId);
        public Task<ClaimDraft> UnsubmitDraft(int moveId, int claimId) => throw new NotImplementedException();
        public Task<ClaimCeilling> CeilingRate(int moveid, ClaimCeillingRateInput input) => throw new NotImplementedException();
    }
}
