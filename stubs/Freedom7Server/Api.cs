// Stand-in for the Freedom7 server: JSON in and out with Newtonsoft.Json as the app's HttpService
// uses it (camelCase out, any case in), error bodies in the ErrorModel shape HttpService reads, and
// the Bearer token check of every call that needs a signed-in user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Freedom7Server
{
    /// <summary>
    /// Thrown by a route to answer with an ErrorModel body and this status.
    /// </summary>
    public class ApiException : Exception
    {
        public readonly int Status;

        /// <summary>
        /// The messages for each refused field of the sent model, by its property name.
        /// </summary>
        public Dictionary<string, List<string>> Errors;

        public ApiException(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    public static class Api
    {
        public const string Unauthorized = "Authorization has been denied for this request.";

        static readonly JsonSerializerSettings Out = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Include
        };

        static readonly JsonSerializerSettings In = new JsonSerializerSettings { DateParseHandling = DateParseHandling.DateTimeOffset };

        /// <summary>
        /// The request body as T; an empty or null body is a 400 unless optional.
        /// </summary>
        public static async Task<T> Read<T>(HttpContext ctx, bool optional = false)
        {
            var body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            try
            {
                var model = JsonConvert.DeserializeObject<T>(body, In);
                if (model == null && !optional)
                    throw new ApiException(400, "The request body is empty.");
                return model;
            }
            catch (JsonException e)
            {
                throw new ApiException(400, "The request is invalid. " + e.Message);
            }
        }

        public static IResult Json(object value, int status = 200) =>
            Results.Content(JsonConvert.SerializeObject(value, Out), "application/json", Encoding.UTF8, status);

        public static IResult Error(int status, string message) => Json(new ErrorModel { Message = message }, status);

        public static void Fail(int status, string message) => throw new ApiException(status, message);

        /// <summary>The item found; none fails the request with 404 and the message.</summary>
        public static T Found<T>(T item, string message) where T : class
        {
            if (item == null)
                Fail(404, message);
            return item;
        }

        /// <summary>
        /// The OData query options the app puts on some list addresses: $filter with "Property eq
        /// literal" terms joined by "and" (literals: true, false, numbers, 'text'), $orderby
        /// "Property [asc|desc]" and $top. Property names match in any case.
        /// </summary>
        public static List<T> Query<T>(HttpContext ctx, IEnumerable<T> items)
        {
            var q = ctx.Request.Query;
            var rows = items.Select(i => (Item: i, Json: JObject.FromObject(i))).ToList();
            try
            {
                foreach (var term in q["$filter"].ToString().Split(" and ", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    var parts = term.Trim('(', ')').Split(" eq ", 2, StringSplitOptions.TrimEntries);
                    if (parts.Length != 2)
                        Fail(400, $"The query option $filter '{term}' is not supported.");
                    var literal = JToken.Parse(parts[1]);
                    rows = rows.Where(r => JToken.DeepEquals(Field(r.Json, parts[0]), literal)).ToList();
                }
                var order = q["$orderby"].ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (order.Length > 0)
                {
                    Func<(T Item, JObject Json), object> key = r => (Field(r.Json, order[0]) as JValue)?.Value;
                    rows = (order.Length > 1 && order[1].Equals("desc", StringComparison.OrdinalIgnoreCase) ? rows.OrderByDescending(key) : rows.OrderBy(key)).ToList();
                }
                if (q.ContainsKey("$top"))
                    rows = rows.Take(int.Parse(q["$top"])).ToList();
            }
            catch (Exception e) when (e is JsonException || e is FormatException)
            {
                Fail(400, "The query is invalid. " + e.Message);
            }
            return rows.Select(r => r.Item).ToList();
        }

        static JToken Field(JObject row, string name) =>
            row.GetValue(name, StringComparison.OrdinalIgnoreCase) ?? throw new ApiException(400, $"Could not find a property named '{name}'.");

        /// <summary>
        /// The app sends its language as Accept-Language ("en" or "fr").
        /// </summary>
        public static bool IsFrench(HttpContext ctx) => ctx.Request.Headers.AcceptLanguage.ToString().StartsWith("fr", StringComparison.OrdinalIgnoreCase);

        public static Store Store(HttpContext ctx) => ctx.RequestServices.GetRequiredService<Store>();

        /// <summary>
        /// The signed-in account of a call that passed RequireToken.
        /// </summary>
        public static UserAccount User(HttpContext ctx) => (UserAccount)ctx.Items[typeof(UserAccount)];

        public static string Bearer(HttpContext ctx)
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        /// <summary>
        /// Endpoint filter: a valid, unexpired, unrevoked access token or 401.
        /// </summary>
        public static async ValueTask<object> RequireToken(EndpointFilterInvocationContext c, EndpointFilterDelegate next)
        {
            var account = Store(c.HttpContext).AccountForAccessToken(Bearer(c.HttpContext));
            if (account == null)
                return Error(401, Unauthorized);
            c.HttpContext.Items[typeof(UserAccount)] = account;
            return await next(c);
        }

        /// <summary>
        /// Middleware: logs each call and turns ApiException and any other failure into an
        /// ErrorModel body.
        /// </summary>
        public static async Task HandleErrors(HttpContext ctx, RequestDelegate next)
        {
            try
            {
                await next(ctx);
            }
            catch (ApiException e)
            {
                await Json(new ErrorModel { Message = e.Message, Errors = e.Errors }, e.Status).ExecuteAsync(ctx);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                await Error(500, "An error has occurred. " + e.Message).ExecuteAsync(ctx);
            }
            Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
        }
    }
}
