// Stand-in for Xamarin.Android's Android.Webkit, Android.Media and Android.Hardware.Camera2: a web view keeps the url or HTML it was given and its JavaScript interfaces (nothing is fetched or rendered); media and camera classes do nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public int TextZoom { get; set; } = 100;

        public bool AllowFileAccess { get; set; }

        public bool AllowContentAccess { get; set; }

        /// <summary>
        /// The flag is dropped in this stub; Android keeps it as the view's zoom support setting.
        /// </summary>
        public void SetSupportZoom(bool support)
        {
        }
    }

    /// <summary>A web view: it keeps the url or data loaded into it and the objects added for JavaScript; a load tells the client it started and finished.</summary>
    public class WebView : ViewGroup
    {
        private readonly Dictionary<string, object> _interfaces = new Dictionary<string, object>();
        private WebViewClient _client;

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        /// <summary>
        /// Stays null in this stub, since no page is parsed; Android reports the loaded page's
        /// title.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>The HTML last given to LoadData or LoadDataWithBaseURL.</summary>
        public string Data { get; private set; }

        /// <summary>The objects added with AddJavascriptInterface, by name.</summary>
        public IReadOnlyDictionary<string, object> JavascriptInterfaces => _interfaces;

        public WebChromeClient WebChromeClient { get; private set; }

        /// <summary>Raised when the page asks to download a file; StartDownload acts as such a request.</summary>
        public event EventHandler<DownloadEventArgs> Download;

        public void StartDownload(string url, string contentDisposition, string mimetype) =>
            Download?.Invoke(this, new DownloadEventArgs(url, contentDisposition, mimetype));

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => _interfaces[interfaceName] = obj;

        /// <summary>
        /// Both client callbacks run at once, before this returns, with a null favicon; Android
        /// loads in the background and calls them later.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            Data = null;
            Loaded(url);
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            Data = data;
            Loaded("about:blank");
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
            Loaded(baseUrl);
        }

        private void Loaded(string url)
        {
            _client?.OnPageStarted(this, url, null);
            _client?.OnPageFinished(this, url);
        }
    }

    public class DownloadEventArgs : EventArgs
    {
        public DownloadEventArgs(string url, string contentDisposition, string mimetype)
        {
            Url = url;
            ContentDisposition = contentDisposition;
            Mimetype = mimetype;
        }

        public string Url { get; }

        public string ContentDisposition { get; }

        public string Mimetype { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

        public virtual void OnLoadResource(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }

        public virtual void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
        }

        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

        public abstract class FileChooserParams : Java.Lang.Object
        {
        }
    }

    public interface IValueCallback
    {
    }

    public interface IWebResourceRequest
    {
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        public abstract string Description { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public int StatusCode { get; set; }

        public string ReasonPhrase { get; set; }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing in this stub; on Android it cancels the load that hit the certificate
        /// error.
        /// </summary>
        public void Cancel()
        {
        }
    }

    /// <summary>MIME types by file extension.</summary>
    public sealed class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf",
            ["jpg"] = "image/jpeg",
            ["jpeg"] = "image/jpeg",
            ["png"] = "image/png",
            ["gif"] = "image/gif",
            ["bmp"] = "image/bmp",
            ["txt"] = "text/plain",
            ["html"] = "text/html",
            ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["mp3"] = "audio/mpeg",
            ["mp4"] = "video/mp4",
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>
        /// Only the listed extensions are known here; Android's map holds many more, so some
        /// extensions give null here but a type on Android.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum MediaError
    {
        Unknown = 1,
    }

    /// <summary>Nothing is played here.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public int VideoWidth => 0;

        public int VideoHeight => 0;

        public interface IOnPreparedListener
        {
            void OnPrepared(MediaPlayer mp);
        }

        public interface IOnErrorListener
        {
            bool OnError(MediaPlayer mp, MediaError what, int extra);
        }
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>There is no camera here (CameraManager lists none): these are the shapes of the camera calls and callbacks, never reached.</summary>
    public class CameraDevice : Java.Lang.Object
    {
        public void Close()
        {
        }

        public CaptureRequest.Builder CreateCaptureRequest(CameraTemplate templateType) => new CaptureRequest.Builder();

        /// <summary>
        /// Neither callback method is ever called in this stub; Android reports OnConfigured or
        /// OnConfigureFailed.
        /// </summary>
        public void CreateCaptureSession(System.Collections.Generic.IList<Android.Views.Surface> outputs, CameraCaptureSession.StateCallback callback, Android.OS.Handler handler)
        {
        }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);

            public abstract void OnDisconnected(CameraDevice camera);

            public abstract void OnError(CameraDevice camera, CameraError error);
        }
    }

    public enum CameraError
    {
    }

    public class CameraAccessException : Exception
    {
        public void PrintStackTrace() => Console.WriteLine(this);
    }

    public class CameraCaptureSession : Java.Lang.Object
    {
        /// <summary>
        /// No capture runs and the listener is never called in this stub; Android starts capturing
        /// and returns a sequence id.
        /// </summary>
        public int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Android.OS.Handler handler) => 0;

        public int Capture(CaptureRequest request, CaptureCallback listener, Android.OS.Handler handler) => 0;

        public void StopRepeating()
        {
        }

        public void Close()
        {
        }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);

            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }

        public abstract class CaptureCallback : Java.Lang.Object
        {
            public virtual void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
            {
            }

            public virtual void OnCaptureProgressed(CameraCaptureSession session, CaptureRequest request, CaptureResult partialResult)
            {
            }
        }
    }

    public sealed class CaptureRequest : Java.Lang.Object
    {
        public static readonly Key ControlAfMode = new Key("android.control.afMode");
        public static readonly Key ControlAfTrigger = new Key("android.control.afTrigger");
        public static readonly Key ControlAePrecaptureTrigger = new Key("android.control.aePrecaptureTrigger");
        public static readonly Key ControlAeMode = new Key("android.control.aeMode");

        public sealed class Key : Java.Lang.Object
        {
            internal Key(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }

        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// The value is dropped in this stub; Android stores it in the request being built.
            /// </summary>
            public void Set(Key key, object value)
            {
            }

            public void AddTarget(Android.Views.Surface outputTarget)
            {
            }

            public CaptureRequest Build() => new CaptureRequest();
        }
    }

    public class CaptureResult : Java.Lang.Object
    {
        public static readonly Key ControlAfState = new Key("android.control.afState");
        public static readonly Key ControlAeState = new Key("android.control.aeState");

        /// <summary>
        /// Always null in this stub; Android gives the value the camera reported for the key, and
        /// null only when it is absent.
        /// </summary>
        public Java.Lang.Object Get(Key key) => null;

        public sealed class Key : Java.Lang.Object
        {
            internal Key(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }

    public sealed class TotalCaptureResult : CaptureResult
    {
    }

    public enum ControlAFMode
    {
        ContinuousPicture = 4,
    }

    public enum ControlAFState
    {
        FocusedLocked = 4,
        NotFocusedLocked = 5,
    }

    public enum ControlAEState
    {
        Converged = 2,
        FlashRequired = 4,
        Precapture = 5,
    }
}

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
    }
}
