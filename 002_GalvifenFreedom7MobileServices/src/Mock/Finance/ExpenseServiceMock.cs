/*
 * Implements IExpenseService over in-memory lists and dictionaries that the constructor fills with
 * fixed sample categories, subtypes, dynamic-field definitions and three expenses. Every read and
 * write works on these shared collections, so an expense created, updated or deleted through one
 * method is seen by the others for the life of the instance. Most methods pause 150 or 250 ms
 * before acting. CreateExpense links a receipt through the MvvmCross IoC container when one is
 * given, and otherwise calls GetExpenseSubTypes to decide whether the new expense is valid.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Finance
{
    /// <summary>
    /// Holds all state in instance fields, so separate instances do not share expenses; changes
    /// last only as long as the instance does.
    /// </summary>
    public class ExpenseServiceMock : IExpenseService
    {

        /// <summary>
        /// Expense store used by every expense method; seeded with ids 1 to 3, so the first
        /// CreateExpense assigns id 4.
        /// </summary>
        private List<ExpenseModel> _expenses;
        /// <summary>
        /// Category list returned as-is by GetExpenseCategories; seeded ids are 1, 2, 3, 4, 11 and
        /// 12, and the last three have no subtypes.
        /// </summary>
        private List<ExpenseCategoryModel> _expenseCategories;
        /// <summary>
        /// Flat subtype list; each entry points to its category through ExpenseCategoryId, and
        /// GetExpenseSubTypes filters on that key.
        /// </summary>
        private List<ExpenseSubTypeModel> _expenseSubTypes;

        /// <summary>
        /// Dynamic-field definitions keyed by ExpenseSubTypeId; only subtypes 4, 5, 6, 7 and 9 have
        /// entries, the rest fall back to an empty list.
        /// </summary>
        private Dictionary<int, List<DynamicFieldInfo>> _subtypeDynamicFields;
        /// <summary>
        /// Drop-down lookup keyed by the name that a Dropdown field carries in
        /// TypeInfo.AdditionalInfo; it stays null until GetDictionatyForDynamicDropDown first runs.
        /// </summary>
        private Dictionary<string, List<DictionaryItem>> _dynamicDropDownLists;

        public ExpenseServiceMock()
        {
            // Must run before any other member is used, because every field starts null and each
            // method dereferences one of them.
            SetupMockData();
        }

        /// <summary>
        /// Adds a new draft expense and returns the same model object after setting its id, status
        /// and IsValid.
        /// </summary>
        public async Task<ExpenseModel> CreateExpense(int moveId, ExpenseModel model)
        {
            await Task.Delay(250);
            // Takes the highest existing id plus one: with seeds 1, 2 and 3 the new id is 4. Ids
            // freed by deletion are not reused unless the maximum itself was removed. On an empty
            // list First throws InvalidOperationException.
            model.ExpenseId = _expenses.OrderByDescending(s => s.ExpenseId).Select(s => s.ExpenseId).First() + 1;
            // Any status the caller sent is overwritten, so a created expense always starts as
            // Draft.
            model.Status = ExpenseStatus.Draft;

            // The model is stored by reference before the receipt or subtype lookups run, so it
            // stays in the list even if those lookups throw.
            _expenses.Add(model);

            if (model.ReceiptId.HasValue)
            {
                // An attached receipt makes the expense valid regardless of whether its subtype
                // requires one.
                model.IsValid = true;
                // Fetches the receipt through whatever IReceiptService is registered in the
                // MvvmCross container, using the move id from AppSettings.CurrentMove rather than
                // the moveId argument.
                var receipt = await Mvx.IoCProvider.Resolve<IReceiptService>().Get(AppSettings.CurrentMove.MoveId, model.ReceiptId.Value);
                // Marks the fetched receipt as belonging to this expense; whether that reaches the
                // receipt service's own data depends on whether Get returns its stored object.
                receipt.ExpenseId = model.ExpenseId;
                receipt.Status = ReceiptStatus.Assigned;
            }
            else
            {
                // Looks the subtype up among the category's subtypes; First throws if the subtype
                // id is not under the model's category, for example subtype 7 with category 2.
                var subtype = (await GetExpenseSubTypes(moveId, model.ExpenseCategoryId)).First(s => s.ExpenseSubTypeId == model.ExpenseSubTypeId);
                // Without a receipt, validity is the opposite of IsReceiptRequired: subtype 4
                // gives true, subtype 5 gives false.
                model.IsValid = !subtype.IsReceiptRequired;
            }
            

            return model;
        }

        /// <summary>
        /// Removes an expense quietly; an unknown id or a Submitted expense returns without error
        /// and leaves the list unchanged. The moveId argument is not used.
        /// </summary>
        public async Task DeleteExpense(int moveId, int expenseId)
        {
            await Task.Delay(250);
            var expense = _expenses.FirstOrDefault(s => s.ExpenseId == expenseId);
            if(expense == null)
                return;
            // Submitted expenses are kept, so deleting seed expense 1 has no effect.
            if (expense.Status == ExpenseStatus.Submitted)
                return;
            _expenses.Remove(expense);
        }

        /// <summary>
        /// True when DeleteExpense took an expense out of the list.
        /// </summary>
        public async Task<bool> Delete(int moveId, int expenseId)
        {
            // Snapshots the count so the result can tell whether DeleteExpense actually removed
            // something, since that method reports nothing.
            var count = _expenses.Count;
            await DeleteExpense(moveId, expenseId);
            // Deleting seed expense 3 (Draft) drops the count from 3 to 2 and returns true;
            // expense 1 (Submitted) or a missing id leaves 3 and returns false.
            return _expenses.Count < count;
        }

        /// <summary>
        /// Passes 0 as the move id, which DeleteExpense ignores, so this behaves exactly like
        /// Delete with any move id.
        /// </summary>
        public Task<bool> DeleteExpense(int expenseId) => Delete(0, expenseId);

        /// <summary>
        /// Returns the stored object itself, so changes the caller makes to it show up in later
        /// reads without calling UpdateExpense.
        /// </summary>
        public async Task<ExpenseModel> GetExpense(int moveId, int expenseId)
        {
            await Task.Delay(250);
            var expense = _expenses.FirstOrDefault(s => s.ExpenseId == expenseId);
            // A missing id raises a plain System.Exception rather than returning null.
            if(expense == null)
                throw new System.Exception("Expense not found");
            return expense;
        }

        /// <summary>
        /// Returns the field itself, not a copy, so a caller adding to or removing from the result
        /// changes what later calls return.
        /// </summary>
        public async Task<List<ExpenseCategoryModel>> GetExpenseCategories(int moveId)
        {
            await Task.Delay(250);
            return _expenseCategories;
        }

        /// <summary>
        /// Applies each filter that is set, combining them with AND, then sorts; the result is a
        /// new list whose items are the stored expense objects.
        /// </summary>
        public async Task<List<ExpenseModel>> GetExpenses(int moveId, ExpensesFilterParameters _filterParameters)
        {
            // AsQueryable lets the optional Where and OrderBy steps be chained onto one variable;
            // nothing runs until ToList at the end.
            var expenses = _expenses.AsQueryable();
            // FromDate and ToDate are inclusive bounds on TransactionDate; either may be left null
            // to leave that side open.
            if (_filterParameters.FromDate != null)
            {
                expenses = expenses.Where(s => s.TransactionDate >= _filterParameters.FromDate);
            }
            if (_filterParameters.ToDate != null)
            {
                expenses = expenses.Where(s => s.TransactionDate <= _filterParameters.ToDate);
            }
            // CategoryId 1 keeps seed expenses 1 and 3; CategoryId 2 keeps only expense 2.
            if (_filterParameters.CategoryId != null)
            {
                expenses = expenses.Where(s => s.ExpenseCategoryId == _filterParameters.CategoryId);
            }

            // Matches one exact status; Draft keeps only seed expense 3.
            if (_filterParameters.Status != null)
            {
                expenses = expenses.Where(s=>s.Status == _filterParameters.Status);
            }
            // Every sort option breaks ties by ExpenseId descending, so equal keys list the
            // newest-created expense first.
            if (_filterParameters.SortById != null)
            {
                // Options 0 and 1 sort by Name ascending and descending; 2 to 4 by category,
                // subtype and merchant name; 5 by status; 6 by date; 7 by amount.
                switch (_filterParameters.SortById)
                {
                    case 0: expenses = expenses.OrderBy(s => s.Name).ThenByDescending(s => s.ExpenseId); break;
                    case 1: expenses = expenses.OrderByDescending(s => s.Name).ThenByDescending(s => s.ExpenseId); break;
                    case 2: expenses = expenses.OrderBy(s => s.ExpenseCategoryName).ThenByDescending(s => s.ExpenseId); break;
                    case 3: expenses = expenses.OrderBy(s => s.ExpenseSubTypeName).ThenByDescending(s => s.ExpenseId); break;
                    case 4: expenses = expenses.OrderBy(s => s.MerchantName).ThenByDescending(s => s.ExpenseId); break;
                    // Status is compared as its enum name text, so the order is alphabetical by
                    // name rather than by the enum's numeric value.
                    case 5: expenses = expenses.OrderBy(s => s.Status.ToString()).ThenByDescending(s => s.ExpenseId); break;
                    case 6: expenses = expenses.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId); break;
                    case 7: expenses = expenses.OrderBy(s => s.Amount).ThenByDescending(s => s.ExpenseId); break;  
                    // Any number outside 0 to 7 falls back to the same newest-first date order as
                    // option 6.
                    default: expenses = expenses.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId); break;
                }
            }
            else
            {
                // With no sort chosen, seed dates 1 April, 1 March and 1 February 2017 give the
                // order 3, 2, 1.
                expenses = expenses.OrderByDescending(s => s.TransactionDate).ThenByDescending(s => s.ExpenseId);
            }

            return expenses.ToList();
        }

        /// <summary>
        /// Category 2 yields subtypes 4, 5, 6, 9 and 10; categories 4, 11 and 12 yield an empty
        /// list, not null.
        /// </summary>
        public async Task<List<ExpenseSubTypeModel>> GetExpenseSubTypes(int moveId, int categoryId)
        {
            await Task.Delay(250);
            return _expenseSubTypes.Where(s => s.ExpenseCategoryId == categoryId).ToList();
        }

        /// <summary>
        /// Replaces the stored expense that has the model's id with the model object itself; no
        /// fields are merged, and status and IsValid are taken as sent.
        /// </summary>
        public async Task<ExpenseModel> UpdateExpense(int moveId, ExpenseModel model)
        {
            await Task.Delay(250);
            var expense = _expenses.FirstOrDefault(s => s.ExpenseId == model.ExpenseId);
            // A model whose id is not stored raises System.Exception instead of being added.
            if (expense == null)
                throw new System.Exception("Expense not found");
            // Remove then Add moves the updated expense to the end of the list; GetExpenses
            // re-sorts, so that position does not affect its output.
            _expenses.Remove(expense);
            _expenses.Add(model);
            return model;
        }

        public Task<List<DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId)
        {
            return null;
        }

        /// <summary>
        /// Returns the field definitions a subtype's form needs, or an empty list for subtypes with
        /// none, such as 1 or 10.
        /// </summary>
        public async Task<List<DynamicFieldInfo>> GetSubtypeDynamicFields(int moveId, int subtypeId)
        {
            await Task.Delay(250);
            if (!_subtypeDynamicFields.ContainsKey(subtypeId))
                return new List<DynamicFieldInfo>();
            // The stored list is returned, not a copy, so caller edits to the definitions persist
            // across calls.
            return _subtypeDynamicFields[subtypeId];
        }

        /// <summary>
        /// Supplies the options for a Dropdown dynamic field, looked up by the name held in that
        /// field's AdditionalInfo.
        /// </summary>
        public async Task<List<DictionaryItem>> GetDictionatyForDynamicDropDown(int moveId, string name)
        {
            await Task.Delay(150);
            // The dictionary is rebuilt on every call, so changes a caller makes to a returned
            // list are gone on the next call.
            _dynamicDropDownLists = new Dictionary<string, List<DictionaryItem>>
            {
                {"PMVProvince", new List<DictionaryItem>
                {
                    new DictionaryItem
                    {
                        // Ids are strings; field 7's DefaultValue "1" matches the first entry
                        // here.
                        Id = "1",
                        Title = "Province 1"
                    },
                    new DictionaryItem
                    {
                        Id = "2",
                        Title = "Province 2"
                    },
                    new DictionaryItem
                    {
                        Id = "3",
                        Title = "Province 3"
                    },
                    new DictionaryItem
                    {
                        Id = "4",
                        Title = "Province 4"
                    }
                }
                }
            };
            // Only "PMVProvince" exists; any other name throws KeyNotFoundException from the
            // indexer.
            return _dynamicDropDownLists[name];
        }

        /// <summary>
        /// Fills every collection the other methods read; called once from the constructor.
        /// </summary>
        private void SetupMockData()
        {
            // Per-day amount used both as field 1's AmountMultiplier and in its DefaultValue text.
            var expensePerDay = 35;
            // Used three times in the field 1 text and also reused as Tax1Amount on all three seed
            // expenses, giving 25 each.
            var expensesPerDayReceiptRequired = 25;
            // Category ids are not contiguous; 11 and 12 sit after 4.
            _expenseCategories = new List<ExpenseCategoryModel>()
            {
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 1,
                    Name = "Home Sale"
                },
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 2,
                    Name = "Temporary Dual Residence Assistance"
                },
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 3,
                    Name = "Vehicle"
                },
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 4,
                    Name = "House Hunting Trip"
                },
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 11,
                    Name = "Destination Inspection Trip"
                },
                new ExpenseCategoryModel
                {
                    ExpenseCategoryId = 12,
                    Name = "HHT"
                },
            };
            // Subtype ids are unique across all categories, which lets _subtypeDynamicFields key
            // on subtype id alone.
            _expenseSubTypes = new List<ExpenseSubTypeModel>()
            {
                new ExpenseSubTypeModel
                {
                    // Only subtype 4 has IsReceiptRequired false, so it is the one subtype for
                    // which CreateExpense marks a receipt-less expense valid.
                    ExpenseCategoryId = 1,
                    ExpenseSubTypeId = 1,
                    IsReceiptRequired = true,
                    Name = "Home Equity Assistance"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseSubTypeId = 4,
                    IsReceiptRequired = false,
                    Name = "Receipt needless subtype"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseSubTypeId = 5,
                    IsReceiptRequired = true,
                    Name = "Expense Sub Type 5"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseSubTypeId = 6,
                    IsReceiptRequired = true,
                    Name = "Expense Sub Type 6"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 3,
                    ExpenseSubTypeId = 7,
                    IsReceiptRequired = true,
                    Name = "Travel to PMV Depot"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseSubTypeId = 9,
                    IsReceiptRequired = true,
                    Name = "Subtype w amount multiplier"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 2,
                    ExpenseSubTypeId = 10,
                    IsReceiptRequired = true,
                    Name = "Transportation - Parking"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 1,
                    ExpenseSubTypeId = 11,
                    IsReceiptRequired = true,
                    Name = "Lodging - Commercial"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 1,
                    ExpenseSubTypeId = 12,
                    IsReceiptRequired = true,
                    Name = "Mileage"
                },
                new ExpenseSubTypeModel
                {
                    ExpenseCategoryId = 1,
                    ExpenseSubTypeId = 13,
                    IsReceiptRequired = true,
                    Name = "Meals"
                }
            };

            // Each key is an ExpenseSubTypeId and each value is the ordered field list for that
            // subtype's form; FieldId values are unique across the whole dictionary.
            _subtypeDynamicFields = new Dictionary<int, List<DynamicFieldInfo>>
            {
                {
                    4, new List<DynamicFieldInfo>
                    {
                        new DynamicFieldInfo
                        {
                            // FieldId is what DynamicFieldValue entries on an expense refer to;
                            // the seed expenses store values for ids 1, 2 and 3.
                            FieldId = 2,
                            FieldName = "NumberOfChildren",
                            DefaultValue = "1",
                            Title = "Number of children",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Integer
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Every Required rule here carries an empty Value; the rule
                                    // type alone defines the check.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        },
                        new DynamicFieldInfo
                        {
                            FieldId = 3,
                            FieldName = "ChildrenIsRelocating",
                            DefaultValue = "true",
                            Title = "Children Is Relocating",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Boolean
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Same Required rule as field 2, attached separately to the
                                    // Boolean field.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        },
                        new DynamicFieldInfo
                        {
                            FieldId = 4,
                            FieldName = "StaticInstruction",
                            DefaultValue = "Static Instruction",
                            Title = "Static Instruction",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.StaticInstruction
                            }
                        },
                    }
                },
                {
                    5, new List<DynamicFieldInfo>
                    {
                        new DynamicFieldInfo
                        {
                            // Text field for subtype 5, starting blank and marked Required.
                            FieldId = 5,
                            FieldName = "DynamicText",
                            DefaultValue = "",
                            Title = "Dynamic Text",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.String
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        }
                    }
                },
                {
                    6, new List<DynamicFieldInfo>
                    {
                        new DynamicFieldInfo
                        {
                            // The date default is a yyyy-MM-dd string, like every DefaultValue
                            // here is text whatever the FieldType.
                            FieldId = 8,
                            FieldName = "DynamicDate",
                            DefaultValue = "2007-11-23",
                            Title = "Dynamic Date",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Date
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Required rule on the Date field of subtype 6.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        }
                    }
                },
                {
                    7, new List<DynamicFieldInfo>
                    {
                        new DynamicFieldInfo
                        {
                            // Subtype 7 carries two fields: a distance integer and the province
                            // drop-down that reads its options by name.
                            FieldId = 6,
                            FieldName = "DistanceToPMVDepot",
                            DefaultValue = "",
                            Title = "Distance to PMV Depot",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Integer
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Required rule on the distance field, which starts with an
                                    // empty default.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        },
                        new DynamicFieldInfo
                        {
                            FieldId = 7,
                            FieldName = "PMVRegistrationProvince",
                            DefaultValue = "1",
                            Title = "PMV registration Province",
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Dropdown,
                                AdditionalInfo = "PMVProvince"
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Required rule on the province drop-down, whose default "1"
                                    // is already a valid option id.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        }
                    }
                },
                {
                    9, new List<DynamicFieldInfo>
                    {
                        new DynamicFieldInfo
                        {
                            // With expensePerDay 35 and expensesPerDayReceiptRequired 25, the
                            // DefaultValue reads "$35.00/day, no receipt required, up to $75.00
                            // with receipts"; each leading $ inside the text is a literal dollar
                            // sign. AutoGenerateAmount with AmountMultiplier 35 pairs the day
                            // count with the 35 per-day rate.
                            FieldId = 1,
                            FieldName = "NumberOfDays",
                            DefaultValue = $"${expensePerDay}.00/day, no receipt required, up to ${expensesPerDayReceiptRequired * 3}.00 with receipts",
                            Title = "Number of days",
                            AutoGenerateAmount = true,
                            AmountMultiplier = expensePerDay,
                            TypeInfo = new DynamicFieldTypeInfo
                            {
                                FieldType = DynamicFieldType.Integer
                            },
                            ValidationsInfo = new List<DynamicFieldValidationInfo>
                            {
                                new DynamicFieldValidationInfo
                                {
                                    // Required rule on the day-count field of subtype 9.
                                    ValidationType = DynamicFieldValidationType.Required,
                                    ErrorMessage = "Required",
                                    Value = ""
                                }
                            }
                        }
                    }
                }
            };
           

            // Three seed expenses, one per status Submitted, Assigned and Draft, so status
            // filtering and the delete guard each have a case to hit.
            _expenses = new List<ExpenseModel>()
            {
               new ExpenseModel
               {
                    // Expense 1 is Submitted, so DeleteExpense leaves it in place.
                    Amount = 100,
                    ClaimId = 1,
                    Description = "Comments",
                    ExpenseCategoryId = 1,
                   ExpenseCategoryName = "Home Sale",
                   ExpenseId = 1,
                   ExpenseSubTypeId = 1,
                   ExpenseSubTypeName = "Home Equity Assistance",
                   IsValid = true,
                   MerchantName = "MerchantName",
                   Name = "My expense 1",
                   ReceiptId = 1,
                   ReceiptIsLost = false,
                   Status = ExpenseStatus.Submitted,
                   TransactionDate = new System.DateTimeOffset(new System.DateTime(2017, 2, 1)),
                   Tax1 = Tax1Type.GST,
                   Tax1Amount = expensesPerDayReceiptRequired,
                   Tax2 = Tax2Type.QST,
                   Tax2Amount = 12.54m,
                   DynamicFields = new List<DynamicFieldValue>
                   {
                       new DynamicFieldValue
                       {
                           // Values here refer to field definitions by FieldId; 2 and 3 are the
                           // fields defined for subtype 4.
                           FieldId = 2,
                           FieldValue = "0"
                       },
                       new DynamicFieldValue
                       {
                           FieldId = 3,
                           FieldValue =  "true"
                       }
                   }
               },
                 new ExpenseModel
               {
                    Amount = 5000,
                    ClaimId = 2,
                    Description = "Comments 2",
                    ExpenseCategoryId = 2,
                   ExpenseCategoryName = "Temporary Dual Residence Assistance",
                   ExpenseId = 2,
                   ExpenseSubTypeId = 4,
                    ExpenseSubTypeName = "Receipt needless subtype",
                   IsValid = false,
                   MerchantName = "MerchantName",
                   Name = "My expense 2",
                   ReceiptId = 2,
                   ReceiptIsLost = false,
                   Status = ExpenseStatus.Assigned,
                   TransactionDate = new System.DateTimeOffset(new System.DateTime(2017, 3, 1)),
                   Tax1 = Tax1Type.GST,
                   Tax1Amount = expensesPerDayReceiptRequired,
                   Tax2 = Tax2Type.PST,
                   Tax2Amount = 12.54m,
                   DynamicFields = new List<DynamicFieldValue>
                   {
                       new DynamicFieldValue
                       {
                           // Expense 2 uses subtype 4 and carries values for that subtype's fields
                           // 2 and 3, although it is stored with IsValid false.
                           FieldId = 2,
                           FieldValue = "0"
                       },
                       new DynamicFieldValue
                       {
                           FieldId = 3,
                           FieldValue =  "true"
                       }
                   }
               },
                  new ExpenseModel
               {
                    Amount = 4000,
                    ClaimId = 3,
                    Description = "Comments 3",
                    ExpenseCategoryId = 1,
                   ExpenseCategoryName = "Home Sale",
                   ExpenseId = 3,
                   ExpenseSubTypeId = 1,
                    ExpenseSubTypeName = "Home Equity Assistance",
                   IsValid = true,
                   MerchantName = "MerchantName",
                   Name = "My expense 3",
                   ReceiptId = 3,
                   ReceiptIsLost = false,
                   Status = ExpenseStatus.Draft,
                   TransactionDate = new System.DateTimeOffset(new System.DateTime(2017, 4, 1)),
                   Tax1 = Tax1Type.GST,
                   Tax1Amount = expensesPerDayReceiptRequired,
                   Tax2 = Tax2Type.QST,
                   Tax2Amount = 12.54m,
                   DynamicFields = new List<DynamicFieldValue>
                   {
                       new DynamicFieldValue
                       {
                           // Expense 3 also stores a value for field 1, which is defined under
                           // subtype 9; values are kept by FieldId with no check against the
                           // expense's own subtype.
                           FieldId = 1,
                           FieldValue = "10"
                       },
                       new DynamicFieldValue
                       {
                           FieldId = 2,
                           FieldValue = "2"
                       },
                       new DynamicFieldValue
                       {
                           FieldId = 3,
                           FieldValue =  "false"
                       }
                   }
               }
            };
        }

    }
}
