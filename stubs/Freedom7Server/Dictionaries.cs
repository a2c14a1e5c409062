// Stand-in for the Freedom7 server: the reference lists of DictionaryService (seeded, in English or
// French by the Accept-Language the app sends) and the app version check that MainLoginActivity
// reads (UrlConstants.mobileVersionUri).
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
            user.MapGet("/dictionaries/{name}", (string name, HttpContext ctx, Store store) => Get(ctx, store, name));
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
            return Api.Json(items.Select(i => new DictionaryItem { Id = i.Id, Title = i.TitleIn(Api.IsFrench(ctx)) }));
        }
    }
}
