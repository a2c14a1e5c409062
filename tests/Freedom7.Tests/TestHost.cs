using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Freedom7.Tests
{
    /// <summary>
    /// One process, one app: the settings folder and the server address are fixed before any code reads them
    /// (UrlConstants reads FREEDOM7_SERVER once), and the server stand-in runs on a free 127.0.0.1 port.
    /// </summary>
    public static class TestHost
    {
        public static readonly string ServerUrl;

        private static readonly Lazy<WebApplication> _server;

        static TestHost()
        {
            var settings = Path.Combine(Path.GetTempPath(), "freedom7-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("FREEDOM7_SETTINGS_DIR", settings);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ServerUrl = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("FREEDOM7_SERVER", ServerUrl);
            _server = new Lazy<WebApplication>(() => Freedom7Server.Server.Start(ServerUrl));
        }

        [ModuleInitializer]
        internal static void Init()
        {
            // Touching the class runs its static constructor before any test.
            System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new Requests());
        }

        private static int _requestsUnderWay;

        /// <summary>The HTTP requests sent in this process and not yet answered.</summary>
        public static int RequestsUnderWay => Volatile.Read(ref _requestsUnderWay);

        /// <summary>Each request's start ("+PUT /path") and end ("-PUT /path"), in the order they came.</summary>
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Sent = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>Counts the requests HttpClient sends, from its diagnostic events.</summary>
        private sealed class Requests : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(System.Diagnostics.DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
                }
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                var request = e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) as System.Net.Http.HttpRequestMessage;
                if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref _requestsUnderWay);
                    Sent.Enqueue($"+{request?.Method} {request?.RequestUri?.AbsolutePath}");
                }
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref _requestsUnderWay);
                    Sent.Enqueue($"-{request?.Method} {request?.RequestUri?.AbsolutePath}");
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }

        /// <summary>The server stand-in, started on first use.</summary>
        public static WebApplication Server => _server.Value;

        public static Freedom7Server.Store Store => Server.Services.GetRequiredService<Freedom7Server.Store>();

        private static readonly Lazy<bool> _app = new Lazy<bool>(() =>
        {
            _ = Server;
            // A language stored by an earlier run of the app, to be applied at start.
            AppSettings.CurrentLanguage = Language.FR;
            Action<object> record = shown =>
            {
                StartScreens.Add(shown);
                StartHosts[shown] = (shown as AndroidX.Fragment.App.Fragment)?.Activity;
            };
            AndroidHost.Shown += record;
            AndroidHost.StartApplication(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            AndroidHost.LaunchMain(typeof(MainApplication).Assembly);
            AndroidHost.Shown -= record;
            StartCulture = CultureInfo.CurrentUICulture.Name;
            StartFlow = ExecutionContext.Capture();
            // The other tests run in English.
            Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
            return true;
        });

        /// <summary>
        /// The app started as start/ starts it: Android's part only (the Application, then the MainLauncher activity);
        /// the app's own setup runs App.Initialize and its AppStart opens the sign-in screen.
        /// </summary>
        public static void EnsureApp() => _ = _app.Value;

        /// <summary>
        /// The app in English (its culture and language setting), for tests that read its texts, numbers and dates: a test
        /// may have left another language.
        /// </summary>
        public static void English()
        {
            EnsureApp();
            if (CultureInfo.CurrentUICulture.Name != "en-US" || AppSettings.CurrentLanguage != Language.EN)
            {
                Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
            }
        }

        /// <summary>The activities and fragments shown while the app started, in order.</summary>
        public static readonly List<object> StartScreens = new List<object>();

        /// <summary>The activity each fragment was shown in while the app started.</summary>
        public static readonly Dictionary<object, Activity> StartHosts = new Dictionary<object, Activity>();

        /// <summary>The UI culture right after the start.</summary>
        public static string StartCulture { get; private set; }

        /// <summary>The flow the app started in: Android runs every later tap on the thread the app started on, in its flow.</summary>
        public static ExecutionContext StartFlow { get; private set; }
    }
}
