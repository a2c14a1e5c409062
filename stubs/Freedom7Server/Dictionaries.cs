// Stand-in for the Freedom7 server: the reference lists of DictionaryService (seeded, in English or
// French by the Accept-Language the app sends; the meal zones also as those where a meal is paid at
// a zone's rate) and the app version check, common/curMobVer, that MainLoginActivity asks for at its
// own address and AppSettingsService at UrlConstants.mobileVersionUri.
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class Dictionaries
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/dictionaries/{name}", (string name, HttpContext ctx, Store store) => name.Equals("MealZones", StringComparison.OrdinalIgnoreCase) && ctx.Request.Query.ContainsKey("zoneId")
                ? MealZones(ctx, store, ctx.Request.Query["zoneId"].ToString(), ctx.Request.Query["meal"].ToString())
                : Get(ctx, store, name));
            user.MapGet("/dictionaries/{name}/{parameter}", (string name, string parameter, HttpContext ctx, Store store) => Get(ctx, store, name + "/" + parameter));
            // The latest published app version, as a JSON string.
            api.MapGet("/common/curMobVer", (Store store) => Api.Json(store.MobileAppVersion));
        }

        /// <summary>
        /// Seeded under "name" or "name/parameter" (for example "provinces/CAN"). A listed country
        /// with no provinces seeded has only "Other", whose name the address then asks for.
        /// </summary>
        static IResult Get(HttpContext ctx, Store store, string key)
        {
            const string provinces = "provinces/";
            if (!store.Dictionaries.TryGetValue(key, out var items))
            {
                if (!key.StartsWith(provinces) || !store.Dictionaries["countries"].Any(c => c.Id == key.Substring(provinces.Length)))
                    return Api.Error(404, $"The dictionary '{key}' was not found.");
                items = new List<SeedItem> { new SeedItem { Id = "Other", Title = "Other", TitleFr = "Autre" } };
            }
            return Api.Json(Items(ctx, items));
        }

        static IEnumerable<DictionaryItem> Items(HttpContext ctx, IEnumerable<SeedItem> items) =>
            items.Select(i => new DictionaryItem { Id = i.Id, Title = i.TitleIn(Api.IsFrench(ctx)) });

        /// <summary>
        /// The meal zones where a meal ("BF", "LUN", "DIN"; the incidentals without one) is paid at
        /// the rate the policy's meal rates give it in that zone. The zones no rate covers (their
        /// rates are entered) go together; an empty zone gives every zone.
        /// </summary>
        static IResult MealZones(HttpContext ctx, Store store, string zoneId, string meal)
        {
            Func<MealRate, decimal> rateOf = meal switch
            {
                "BF" => r => r.Breakfast,
                "LUN" => r => r.Lunch,
                "DIN" => r => r.Dinner,
                "" => r => r.Incidentals,
                _ => null
            };
            if (rateOf == null)
                return Api.Error(404, $"The meal '{meal}' is not known.");
            decimal? RateIn(string zone) => Finance.MealRateIn(store, zone) is MealRate r ? rateOf(r) : null;
            var asked = RateIn(zoneId);
            return Api.Json(Items(ctx, store.Dictionaries["MealZones"].Where(z => zoneId == "" || RateIn(z.Id) == asked)));
        }
    }
}
