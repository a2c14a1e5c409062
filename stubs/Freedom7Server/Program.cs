// Stand-in for the Freedom7 server: the app's real server can't be had, so this small ASP.NET Core
// program serves the addresses that UrlConstants builds (pref = <server>/Freedom7API/api,
// prefLocal = <server>) from an in-memory store seeded from seed.json beside it. It listens on
// 127.0.0.1 only.
//
// Start:  dotnet run --project stubs/Freedom7Server --urls http://127.0.0.1:5080
// then run the app with FREEDOM7_SERVER=http://127.0.0.1:5080.
//
// Seeded account (seed.json): transferee@example.com, password Freedom7!Move; security question 1
// ("In what city were you born?"), answer Moncton. Its move 1001 is current; moves 1002 and 1003
// wait to be registered or added (see seed.json for their names, move numbers and dates).
//
// Stand-in routes of its own: GET /_mailbox/{email} shows the last e-mail "sent" to that address
// (with its confirmation code); GET /recaptcha issues a one-use reCAPTCHA token; POST
// /_travelagent/{moveId}/trips/{tripId}/book books a submitted trip as the travel agency would;
// GET /media/identicon/{text}.png draws the pictures the office's content points at. Google Places
// and Geocoding are served under their own /maps/api paths (Places.cs). The relocation office's
// review is POST /_office/{moveId}/claims/{claimId}/assess (body: status Approved, Rejected,
// Returned or Reviewed, comment, expenses [{expenseId, eligibleAmount}]) and POST
// /_office/{moveId}/advances/{advanceId}/assess (status Approved or Rejected, comment,
// categories [{expenseCategoryId, approvedAmount, approvedComments}]).
using System;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Freedom7Server
{
    public static class Server
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--urls");
            var url = i >= 0 && i + 1 < args.Length ? args[i + 1] : DefaultUrl;
            var app = Start(url);
            Console.WriteLine($"Freedom7 server stand-in listening on {app.Urls.First()} (Ctrl+C to stop)");
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on an http://127.0.0.1:port address (port 0 picks a free one; app.Urls
        /// then holds the real address) and returns it running; StopAsync/DisposeAsync stop it.
        /// The store is app.Services.GetRequiredService&lt;Store&gt;().
        /// </summary>
        public static WebApplication Start(string url)
        {
            var uri = new Uri(url);
            if (uri.Scheme != "http" || uri.Host != "127.0.0.1" || uri.AbsolutePath != "/")
                throw new ArgumentException("The Freedom7 server stand-in binds only http://127.0.0.1:<port>, not " + url);

            // Settings files are not watched, so tests may start many servers in one process.
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                Args = new[] { "--hostBuilder:reloadConfigOnChange=false" }
            });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, uri.Port));
            builder.Services.AddSingleton(Store.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "seed.json")));

            var app = builder.Build();
            app.Use(Api.HandleErrors);

            var api = app.MapGroup("/Freedom7API/api");
            var user = api.MapGroup("").AddEndpointFilter(Api.RequireToken);
            Account.Map(api, user);
            Moves.Map(api, user);
            Dictionaries.Map(api, user);
            Dashboard.Map(app, api, user);
            Tasks.Map(api, user);
            Trips.Map(api, user);
            Documents.Map(api, user);
            PlanningSessions.Map(api, user);
            Communications.Map(api, user);
            Suppliers.Map(api, user);
            Search.Map(api, user);
            MoveProfiles.Map(api, user);
            Questionnaire.Map(api, user);
            UserProfiles.Map(api, user);
            Expenses.Map(api, user);
            Receipts.Map(api, user);
            Claims.Map(app, api, user);
            Advances.Map(app, api, user);
            Budget.Map(api, user);
            KnowledgeCentre.Map(app);
            Places.Map(app);
            Media.Map(app);
            StandIn.Map(app);
            app.MapFallback((HttpContext ctx) => Api.Error(404, $"No HTTP resource was found that matches the request URI '{ctx.Request.Path}'."));

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }
}
