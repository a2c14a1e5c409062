/*
 * Serves fixed lookup lists in place of a remote dictionary service. Get maps a dictionary name to
 * one of the private builder methods and wraps the new list in an already completed task. Most
 * lists are hard-coded Id/Title pairs, while the status lists are built from enum members and get
 * positional Ids. The overloads that take a parameter or a zone ignore their arguments and return
 * the province or meal-zone list. Every call builds a fresh list, and Get(string) also keeps it in
 * the shared _items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;

namespace Galvifen.Freedom7.Mobile.Services.Mock
{
    /// <summary>
    /// Implements IDictionaryService without any I/O, so callers get their results at once even
    /// though the signatures are task-based.
    /// </summary>
    public class DictionaryServiceMock : IDictionaryService
    {
        /// <summary>
        /// Holds the list returned by the latest Get(string) call. Each call replaces it rather
        /// than adding to it, and the other overloads never touch it.
        /// </summary>
        List<DictionaryItem> _items;
        /// <summary>
        /// Matches the name with a case-sensitive string switch, so it must be spelled exactly. For
        /// example, "MealZones" needs its capitals while the other keys are all lowercase, so
        /// "mealzones" falls through to the default.
        /// </summary>
        public async Task<List<DictionaryItem>> Get(string dictionaryName)
        {
            switch (dictionaryName)
            {
                case "taskcategories":
                    _items = GetTaskCategories();
                    break;
                case "countries":
                    _items = GetCountries();
                    break;
                case "provinces":
                    _items = GetProvincies();
                    break;
                case "maritalstatus":
                    _items = GetMaritalStatuses();
                    break;
                case "relationships":
                    _items = GetRelationships();
                    break;
                case "gender":
                    _items = GetGenders();
                    break;
                case "vehicleintensions":
                    _items = GetVehicleIntensions();
                    break;
                case "vehicletypes":
                    _items = GetVehicleTypes();
                    break;
                case "methodsofpetstravel":
                    _items = GetMethodsOfPetsTravel();
                    break;
                case "principleresidenceintensions":
                    _items = GetHomeOwnerIntensions();
                    break;
                case "communicationcorrespondencetypes":
                    _items = GetCommunicationCorrespondenceTypes();
                    break;
                case "communicationrecordingtypes":
                    _items = GetCommunicationRecordingTypes();
                    break;
                case "finanseexpensestatuses":
                    _items = GetFinanseExpenseStatuses();
                    break;
                case "finanseexpensesortby":
                    _items = GetFinanseExpenseSortBy();
                    break;
                case "MealZones":
                    _items = GetMealZones();
                    break;
                case "finanseadvancestatuses":
                    _items = GetFinanseAdvanceStatuses();
                    break;
                case "tripsstatuses":
                    _items = GetTripsStatuses();
                    break;
                // A null or unrecognised name returns an empty list rather than null, so callers
                // can iterate the result without a null check.
                default:
                    _items = new List<DictionaryItem>();
                    break;
            }

            // Task.FromResult gives a task that has already completed, so the await finishes at
            // once without yielding.
            return await Task.FromResult(_items);
        }

        /// <summary>
        /// Ids here are uppercase codes rather than numbers, as in the gender list, so callers
        /// matching by Id must use these exact strings.
        /// </summary>
        private List<DictionaryItem> GetMaritalStatuses()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "SINGLE", Title = "Single" },
                new DictionaryItem() { Id = "MARRIED", Title = "Married" },
                new DictionaryItem() { Id = "COMMONLAW", Title = "Common-law" }
            };
        }

        private List<DictionaryItem> GetGenders()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "MALE", Title = "Male" },
                new DictionaryItem() { Id = "FEMALE", Title = "Female" }
            };
        }

        private List<DictionaryItem> GetTaskCategories()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "Home Sale" },
                new DictionaryItem() { Id = "2", Title = "Additional" },
                new DictionaryItem() { Id = "3", Title = "House Hunting Trip" }
            };
        }

        /// <summary>
        /// Ids are numeric strings counted from "1" in list order and carry no meaning beyond
        /// position.
        /// </summary>
        private List<DictionaryItem> GetCountries()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "USA" },
                new DictionaryItem() { Id = "2", Title = "Canada" },
                new DictionaryItem() { Id = "3", Title = "France" }
            };
        }

        /// <summary>
        /// The first entry, Id "0" titled "Not Selected", is the no-choice option, so real entries
        /// start at "1". The vehicle-type, vehicle-intention and residence lists follow the same
        /// pattern.
        /// </summary>
        private List<DictionaryItem> GetProvincies()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "0", Title = "Not Selected" },
                new DictionaryItem() { Id = "1", Title = "Province 1" },
                new DictionaryItem() { Id = "2", Title = "Province 2" },
                new DictionaryItem() { Id = "3", Title = "Province 3" },
                new DictionaryItem() { Id = "4", Title = "Other" }
            };
        }

        private List<DictionaryItem> GetRelationships()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "Child" },
                new DictionaryItem() { Id = "2", Title = "Dependant" }
            };
        }

        private List<DictionaryItem> GetVehicleTypes()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "0", Title = "Not Selected" },
                new DictionaryItem() { Id = "1", Title = "PMV" },
                new DictionaryItem() { Id = "2", Title = "RV" },
                new DictionaryItem() { Id = "3", Title = "Boat" },
                new DictionaryItem() { Id = "4", Title = "Motorcycle" },
                new DictionaryItem() { Id = "5", Title = "ATV" },
                new DictionaryItem() { Id = "6", Title = "Trailer" },
                new DictionaryItem() { Id = "7", Title = "Snowmobile" }
            };
        }

        private List<DictionaryItem> GetVehicleIntensions()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "0", Title = "Not Selected" },
                new DictionaryItem() { Id = "1", Title = "Drive" },
                new DictionaryItem() { Id = "2", Title = "Ship" },
                new DictionaryItem() { Id = "3", Title = "Store" },
                new DictionaryItem() { Id = "4", Title = "Sell" }
            };
        }

        private List<DictionaryItem> GetMethodsOfPetsTravel()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "Commercial shipment" },
                new DictionaryItem() { Id = "2", Title = "Travel via PMV" }
            };
        }

        /// <summary>
        /// Get serves this list under the key "principleresidenceintensions", which is not derived
        /// from this method's name.
        /// </summary>
        private List<DictionaryItem> GetHomeOwnerIntensions()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "0", Title = "Not Selected" },
                new DictionaryItem() { Id = "1", Title = "Sell" },
                new DictionaryItem() { Id = "2", Title = "Elect not to sell" },
                new DictionaryItem() { Id = "3", Title = "Terminate lease" }
            };
        }

        private List<DictionaryItem> GetCommunicationCorrespondenceTypes()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "Chat" },
                new DictionaryItem() { Id = "2", Title = "Email" }
            };
        }

        private List<DictionaryItem> GetCommunicationRecordingTypes()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "1", Title = "Audio" },
                new DictionaryItem() { Id = "2", Title = "Video" }
            };
        }

        /// <summary>
        /// Ids come from a counter, not from the enum's underlying values. Pre-increment from 0
        /// makes the first member "1", the second "2" and so on, in the ascending-value order
        /// Enum.GetValues returns. Titles are the member names from ToString. For a three-member
        /// enum the Ids are "1", "2", "3" whatever numbers the members carry.
        /// </summary>
        private List<DictionaryItem> GetFinanseExpenseStatuses()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            var id = 0;
            foreach (var en in System.Enum.GetValues(typeof(ExpenseStatus)))
            {
                items.Add(new DictionaryItem() { Id = (++id).ToString(), Title = en.ToString() });
            }

            return items;
        }

        /// <summary>
        /// Uses the same numbering as the expense statuses, so Ids start at "1".
        /// </summary>
        private List<DictionaryItem> GetTripsStatuses()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            var id = 0;
            foreach (var en in System.Enum.GetValues(typeof(TripStatus)))
            {
                items.Add(new DictionaryItem() { Id = (++id).ToString(), Title = en.ToString() });
            }

            return items;
        }

        /// <summary>
        /// Starting the counter at -1 makes pre-increment give "0" for the first member.
        /// Advance-status Ids are therefore one lower than in the expense scheme: the third member
        /// gets "2" here but "3" there.
        /// </summary>
        private List<DictionaryItem> GetFinanseAdvanceStatuses()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            var id = -1;
            foreach (var en in System.Enum.GetValues(typeof(AdvanceStatus)))
            {
                items.Add(new DictionaryItem() { Id = (++id).ToString(), Title = en.ToString() });
            }

            return items;
        }

        private List<DictionaryItem> GetFinanseClaimStatuses()
        {
            List<DictionaryItem> items = new List<DictionaryItem>();
            var id = 0;
            foreach (var en in System.Enum.GetValues(typeof(ClaimStatus)))
            {
                items.Add(new DictionaryItem() { Id = (id++).ToString(), Title = en.ToString() });
            }

            return items;
        }

        /// <summary>
        /// Ids are zero-based positions, from "0" for A–Z name order up to "7" for amount. A caller
        /// that acts on the chosen sort must map these exact Ids.
        /// </summary>
        private List<DictionaryItem> GetFinanseExpenseSortBy()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id ="0", Title = "Name Sort (A-Z)" },
                new DictionaryItem() { Id ="1", Title = "Name Sort (Z-A)" },
                new DictionaryItem() { Id ="2", Title = "Category"},
                new DictionaryItem() { Id ="3", Title = "Subtype" },
                new DictionaryItem() { Id ="4", Title = "Merchant" },
                new DictionaryItem() { Id ="5", Title = "Status" },
                new DictionaryItem() { Id ="6", Title = "Transaction Date" },
                new DictionaryItem() { Id ="7", Title = "Amount" }
            };
        }

        private List<DictionaryItem> GetFinanseClaimSortBy()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id ="0", Title = "Name Sort (A-Z)" },
                new DictionaryItem() { Id ="1", Title = "Name Sort (Z-A)" },
                new DictionaryItem() { Id ="2", Title = "Category" },
                new DictionaryItem() { Id ="3", Title = "Status" },
                new DictionaryItem() { Id ="4", Title = "Created Date" },
                new DictionaryItem() { Id ="5", Title = "Submit Date" },
                new DictionaryItem() { Id ="6", Title = "Amount" }
            };
        }

        /// <summary>
        /// Ids are two-letter codes paired with region titles as written. They are not derived from
        /// the titles, so matching must use the Id strings exactly.
        /// </summary>
        private List<DictionaryItem> GetMealZones()
        {
            return new List<DictionaryItem>()
            {
                new DictionaryItem() { Id = "AB", Title = "Canada (excluding NWT, Yukon and Nunavut)" },
                new DictionaryItem() { Id = "BC", Title = "Yukon" },
                new DictionaryItem() { Id = "NB", Title = "Northwest Territories" },
                new DictionaryItem() { Id = "MB", Title = "Nunavut"},
                new DictionaryItem() { Id = "NL", Title = "U.S.A (excluding Alaska)" },
                new DictionaryItem() { Id = "AL", Title = "Alaska" }
            };
        }

        /// <summary>
        /// Ignores both arguments and always returns the province list, whatever dictionary or
        /// parameter is requested.
        /// </summary>
        public async Task<List<DictionaryItem>> Get(string dictionaryName, string parameter)
        {
            return await Task.FromResult(GetProvincies());
        }

        /// <summary>
        /// The zone id is ignored, and the full meal-zone list comes back as a completed task
        /// without an async state machine.
        /// </summary>
        public Task<List<DictionaryItem>> GetMealZonesAsync(string zoneId) => Task.FromResult(GetMealZones());

        /// <summary>
        /// Neither the meal nor the zone narrows the result; it returns the same meal-zone list as
        /// GetMealZonesAsync.
        /// </summary>
        public Task<List<DictionaryItem>> GetMealLocations(string meal, string zoneId) => Task.FromResult(GetMealZones());



    }
}
