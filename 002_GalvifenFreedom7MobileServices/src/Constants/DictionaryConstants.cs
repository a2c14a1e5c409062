/*
 * String keys for the app's lookup lists, such as provinces, genders, trip types and expense
 * statuses. Each is a compile-time string, so it fits the dictionaryName parameter of
 * IDictionaryService.Get. Callers rely on the exact text of each value, not on the constant's
 * name.
 */
namespace Galvifen.Freedom7.Mobile.Services.Constants
{
    public static class DictionaryConstants
    {
        /// <summary>
        /// The value is the key that is passed on, so renaming a constant is harmless, while
        /// editing its text changes the key sent. The spelling of each value must stay as written.
        /// </summary>
        public const string Provincies = "provinces";
        public const string Countries = "countries";
        public const string TaskCategories = "taskcategories";
        public const string MaritalStatus = "maritalstatus";
        public const string Relationships = "relationships";
        public const string Gender = "gender";
        public const string VehicleTypes = "vehicletypes";
        /// <summary>
        /// The constant's name and its key spell the word differently; the key text is the one that
        /// counts.
        /// </summary>
        public const string VehicleIntentions = "vehicleintensions";
        public const string PetTravelMethods = "methodsofpetstravel";
        public const string PetTypes = "pettypes";
        public const string HomeOwnerIntentsions = "principleresidenceintensions";
        public const string RenterIntensions = "renterintensions";
        public const string DestionationIntensions = "destinationintensions";
        public const string CommunicationCorrespondenceTypes = "communicationcorrespondencetypes";
        public const string CommunicationRecordingTypes = "communicationrecordingtypes";
        public const string FinanseExpenseStatuses = "finanseexpensestatuses";
        public const string FinanseExpenseSortBy = "finanseexpensesortby";
        /// <summary>
        /// This is the only value here written in mixed case rather than all lower case.
        /// </summary>
        public const string MealZones = "MealZones";
        public const string TripsStatuses = "tripsstatuses";
        public const string TripTypes = "triptype";
        public const string TripModesOfTravel = "tripmodesoftravel";
        public const string PreferredTravelTimes = "preferredtraveltimes";
        public const string FinanseAdvanceStatuses = "finanseadvancestatuses";
        /// <summary>
        /// The key does not repeat the constant's name, so search by the value when tracing its
        /// use.
        /// </summary>
        public const string MoveTypes = "bgrsmovetype";
    }
}
