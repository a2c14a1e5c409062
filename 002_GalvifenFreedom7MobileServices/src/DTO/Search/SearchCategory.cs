/*
 * Categories a search can cover, numbered 0 to 14; All sits apart at 100, outside that run.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Search
{
    public enum SearchCategory
    {
        PersonalDocuments = 0,
        Correspondence = 1,
        Recordings = 2, 
        AdvancesExpenses = 3,
        Airlines = 4,
        Hotels = 5,
        Routes = 6,
        Transport = 7,
        Vouchers = 8,
        Requests = 9,
        Photo = 10,
        FactSheets = 11,
        QuickTips = 12,
        Vips = 13,
        Faqs = 14,
        All = 100
    }
}
