/*
 * Wraps one HttpClient so app code can call REST endpoints with GET, POST, PUT and DELETE and get
 * back raw bytes, strings or JSON-deserialized models. Every call goes through DoRequest.
 * DoRequest sets the Accept-Language header, refreshes an expired access token under a static
 * async lock when the route needs one, and turns null or unsuccessful responses into exceptions
 * built from the server's error body. RequestJson adds deserialization on top and reports parse
 * failures to App Center instead of throwing them. Token state is read from AppSettings, and
 * refresh and logout go to the token service resolved from the IoC container.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using MvvmCross;
using MvvmCross.Localization;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Galvifen.Freedom7.Mobile.Services.Services.Http
{
    /// <summary>
    /// Keeps one HttpClient for its whole lifetime. Default headers (authorization,
    /// Accept-Language) are changed in place on that client, so each change applies to every later
    /// request through this instance.
    /// </summary>
    public class HttpService : IHttpService
    {
        private readonly HttpClient _httpClient;
        private WriteDateTimeOffsetConverter _writeDateTimeOffsetConverter;


        /// <summary>
        /// Each read builds a new binder; it supplies the localized null-response messages and the
        /// text used for the notification language choice.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        /// <summary>
        /// Uses camelCase property names and keeps null values; in this class it is only passed to
        /// the date converter.
        /// </summary>
        public JsonSerializerSettings SerializerSettings { get; } = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Include
        };

        private WriteDateTimeOffsetConverter WriteDateTimeOffsetConverter
        {
            // Built on first use and then cached, so every later MakeContent call reuses the same
            // converter.
            get { return _writeDateTimeOffsetConverter ?? (_writeDateTimeOffsetConverter = new WriteDateTimeOffsetConverter(SerializerSettings)); }
        }

        /// <summary>
        /// Resolved from the container on each access, not captured at construction.
        /// </summary>
        public IAuthTokenRequestService TokenService => Mvx.IoCProvider.Resolve<IAuthTokenRequestService>();

        public HttpService()
        {
            _httpClient = new HttpClient();
            _httpClient.Timeout = TimeSpan.FromMinutes(12); // default is 100 seconds

            SetAuthorizationHeader();
        }

        public void SetAuthorizationHeader()
        {
            // Stores the token string as it is at this call, so a later change to
            // AppSettings.AccessToken reaches requests only after this runs again.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AppSettings.AccessToken);
        }

        public Task<TModel> Get<TModel>(string url)
        {
            return RequestJson<TModel>(_httpClient.GetAsync, new Uri(url), "GET");
        }

        public Task<TModel> GetUri<TModel>(Uri uri)
        {
            return RequestJson<TModel>(_httpClient.GetAsync, uri, "GET");
        }

        /// <summary>
        /// Reads the body only after DoRequest has returned a 2xx response; any failure reaches the
        /// caller as DoRequest's exception.
        /// </summary>
        public async Task<byte[]> Get(string url)
        {
            var response = await DoRequest(_httpClient.GetAsync, new Uri(url), "GET");
            return await response.Content.ReadAsByteArrayAsync();
        }

        public async Task<string> GetToken()
        {
            // Refreshes without taking syncRoot, then returns whatever token AppSettings holds
            // afterwards.
            if (IsTokenExpired())
                await TokenService.RefreshToken();

            return AppSettings.AccessToken;
        }

		public async Task<string> GetString(string url)
		{
			var response = await DoRequest(_httpClient.GetAsync, new Uri(url), "GET");
            var content = await response.Content.ReadAsStringAsync();
            // The body is returned even when it isn't JSON; a failed parse is only reported to
            // Crashes.
            try
            {
                var parsed = JToken.Parse(content);
            }
            catch(Exception e)
            {
                Crashes.TrackError(e);
            }
            
			return content;
		}

        public Task<TModel> Delete<TModel>(string url)
        {
            return RequestJson<TModel>(_httpClient.DeleteAsync, new Uri(url), "DELETE");
        } 

        public Task Delete(string url)
		{
			return DoRequest(_httpClient.DeleteAsync, new Uri(url), "DELETE");
		}

		public Task<TModel> Post<TModel>(string url, HttpContent content)
		{
			// The caller's content is sent as given, with whatever content headers it already
			// carries.
			return RequestJson<TModel>(u => _httpClient.PostAsync(u, content), new Uri(url), "POST");
		}

		public Task<TModel> Post<TModel>(string url, object model)
		{
			// Serialization happens once, before the request, so a retry inside DoRequest sends
			// the same content object again.
			var content = MakeContent(model);
			return RequestJson<TModel>(u => _httpClient.PostAsync(u, content), new Uri(url), "POST");
		}

		public Task Post(string url, object model)
		{
			var content = MakeContent(model);
			return DoRequest(u => _httpClient.PostAsync(u, content), new Uri(url), "POST");
		}

        public Task Post(string url, HttpContent content)
        {
            return DoRequest(u => _httpClient.PostAsync(u, content), new Uri(url), "POST");
        }

		public Task<TModel> Put<TModel>(string url, object model)
		{
			var content = MakeContent(model);
			return RequestJson<TModel>(u => _httpClient.PutAsync(u, content), new Uri(url), "PUT");
		}

		public Task Put(string url, object model)
		{
			var content = MakeContent(model);
			return DoRequest(u => _httpClient.PutAsync(u, content), new Uri(url), "PUT");
		}

        private async Task<TModel> RequestJson<TModel>(Func<Uri, Task<HttpResponseMessage>> request, Uri uri, string httpMethod)
        {
            var response = await DoRequest(request, uri, httpMethod);
            string responseJson = "";
            try
            {
                responseJson = await response.Content.ReadAsStringAsync();
                var parsed = JToken.Parse(responseJson);
            } 
            catch (Exception e)
            {        
                Crashes.TrackError(e);
                // CatchException always returns default, so an unreadable or non-JSON body becomes
                // null before the deserialization step below.
                responseJson = CatchException<string>(responseJson, e, uri, "ReadAsStringError");
            }
            TModel ret = default(TModel);

            try
            {
                ret = JsonConvert.DeserializeObject<TModel>(responseJson);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                // A failed deserialization yields default(TModel), which is null for reference
                // types, instead of an exception, so callers must handle that value.
                ret = CatchException<TModel>(ret, e, uri, "JsonConvertError");
            }

            return ret;
        }

        private T CatchException<T>(T data, Exception ex, Uri uri, String errorName)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("Source", ex.Source);
            properties.Add("BaseException", ex.GetBaseException().Message);
            if (ex.InnerException != null)
            {
                properties.Add("InnerException", ex.InnerException.Message);
            }
            // The event name joins errorName, the full URI and the exception message, so each
            // distinct URL and message produces its own event name.
            Analytics.TrackEvent($"{errorName}: {uri} {ex.Message}", properties);

            return default(T);
        }

        /// <summary>
        /// Each read creates a new handler bound to this service instance.
        /// </summary>
        public HttpClientHandler AuthenticatedHttpHandler => new AuthenticatedHttpClientHandler(this);

        /// <summary>
        /// Static, so every HttpService instance shares this one lock; it stays held while the
        /// retried request runs.
        /// </summary>
        static AsyncLock syncRoot = new AsyncLock();

        //
        // Summary:
        //     Make a http request on a backend service method.
        // Returns:
        //      HTTP response message containing the result.
        private async Task<HttpResponseMessage> DoRequest(Func<Uri, Task<HttpResponseMessage>> request, Uri uri, string httpMethod, bool tryingAgain = false)
        {
            HttpResponseMessage resp = null;
            String struri = uri.ToString();

            // Runs before the token check because the header lives on the shared client and must
            // be set before any send.
            AddAcceptLanguageHeader(struri);


            // Only routes outside the IsTokenNotNeeded list trigger a refresh, so token, registration
            // and notification calls go out even with an expired token. The recursive call passes
            // tryingAgain = true, so a request refreshes at most once.
            if (!tryingAgain && !IsTokenNotNeeded(struri) && IsTokenExpired())
            {
                // The expiry is checked again inside the lock, so callers that waited while
                // another refreshed find a fresh token and skip the refresh. The retry passes
                // tryingAgain = true, so it never asks for the lock again while this call holds
                // it.
                using (await syncRoot.LockAsync())
                {
                    if (IsTokenExpired())
                        await TokenService.RefreshToken();
                    return await DoRequest(request, uri, httpMethod, true);
                }

            }
            else
            {
                // A cancellation (the HttpClient timeout also surfaces as TaskCanceledException)
                // or any other exception leaves resp null, which becomes a TransportException
                // below.
                try
                {

                    // do the request
                    resp = await request(uri);
                }
                catch (TaskCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                ErrorModel error = new ErrorModel();
                if (resp == null)
                {         
                    throw HandleNullResponse(error, uri, httpMethod);
                }

                if (resp.IsSuccessStatusCode)
                {
                    return resp;
                }

                //check for Unauthorized, usually the token has expired
                if (resp.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // Only a 401 from the refresh-token route logs out; other 401s go through the
                    // normal error path. After logout the error is still thrown below.
                    if (struri.EndsWith(UrlConstants.RefreshToken))
                    {
                        //logout on invalid refresh token, because we cannot recover from that state
                        Analytics.TrackEvent("HttpStatusCodeUnauthorizedLogout & StrUriEndsWithRefreshToken");
                        await TokenService.Logout();
                    }
                }

                string json = await resp.Content.ReadAsStringAsync();
                try
                {
                    var parsed = JToken.Parse(json);
                }
                catch(Exception e)
                {
                    Crashes.TrackError(e);

                    // A non-JSON error body is retried once, under syncRoot, so these retries run
                    // one at a time. If the retry's body is also not JSON, it is logged and the
                    // code goes on to build the error model.
                    if (!tryingAgain)
                    {
                        using (await syncRoot.LockAsync())
                        {
                            return await DoRequest(request, uri, httpMethod, true);
                        }
                    }
                    else
                        Analytics.TrackEvent("JsonParse: " + uri.Segments[uri.Segments.Length - 1] + " Status: " + resp.StatusCode.ToString() + " Json: " + json);
                }


                // server is allowed to send a JSON Error model, so let's deserialize it and throw a ServerResponseErrorException
                try
                {
                    // For example, an empty 500 body gives Message "InternalServerError" with the
                    // URL as MessageDetail. A 403 keeps the raw body text as Message. Any other
                    // body is deserialized as an ErrorModel.
                    if (string.IsNullOrEmpty(json))
                    {
                        error = new ErrorModel()
                        {
                            Message = resp.StatusCode.ToString(),
                            MessageDetail = struri,
                        };
                    }
                    else if(resp.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        error = new ErrorModel() { Message = json };
                    }
                    else
                    {
                        error = JsonConvert.DeserializeObject<ErrorModel>(json);
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    // If the body can't be read as an ErrorModel, the thrown error describes the
                    // parse failure instead of the server's message.
                    error = new ErrorModel()
                    {
                        Message = ex.Message,
                        MessageDetail = "Error Parsing error Message for " + struri
                    };
                    Analytics.TrackEvent("ErrorParseError: " + struri + " " + ex.Message);
                }

                // A refusal that names the fields it refused carries them.
                throw error.Errors?.Count > 0
                    ? new ApiErrorException(error, resp, uri, httpMethod)
                    : new ServerResponseErrorException(error.Message, resp, uri, httpMethod) { Error = error };
            }
        }

        /// <summary>
        /// The /pra/submit route gets its own localized message. Because the result is returned as
        /// ServerResponseErrorException, TransportException derives from it, so callers catching
        /// that type also catch transport failures.
        /// </summary>
        private ServerResponseErrorException HandleNullResponse(ErrorModel error, Uri uri, string httpMethod)
        {
            if(uri.ToString().Contains("/pra/submit"))
            {
                error = new ErrorModel()
                {
                    Message = TextSource.GetText("NULL_RESPONSE_ERROR_PRA"),
                };
            }
            else
            {
                error = new ErrorModel()
                {
                    Message = TextSource.GetText("NULL_RESPONSE_ERROR"),
                };
            }

            return new TransportException(error.Message, uri, httpMethod);
        }

        private StringContent MakeContent(object model)
        {
            // Applies the cached converter, which is built from SerializerSettings, when turning
            // the model into JSON.
            var json = JsonConvert.SerializeObject(model, WriteDateTimeOffsetConverter);
            try
            {
                // Checks only; the serialized string is sent whatever the parse result.
                var parsed = JToken.Parse(json);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            return new StringContent(json, Encoding.UTF8, "application/json");
        }

		private void AddAcceptLanguageHeader(string uri)
		{
			// For example, a CurrentLanguage whose text is "FR" becomes "fr". A null setting stays
			// null, and the header is then cleared.
			string language = AppSettings.CurrentLanguage?.ToString().ToLower();

			if (uri.StartsWith(UrlConstants.ExternalNotification))
			{
				 // The external notification route ignores the user's setting. It uses "en" when
				 // the localized "ENGLISH" text reads "English", and "fr" otherwise.
				 language = TextSource.GetText("ENGLISH") == "English" ? "en" : "fr";
			}

			if (language == null)
			{
				_httpClient.DefaultRequestHeaders.AcceptLanguage.Clear();
				return;
			}

			var currentCultureHeader = StringWithQualityHeaderValue.Parse(language);

			// The header is replaced only when the value differs, so repeated requests in one
			// language leave the shared headers untouched.
			if (!_httpClient.DefaultRequestHeaders.AcceptLanguage.Contains(currentCultureHeader))
			{
				_httpClient.DefaultRequestHeaders.AcceptLanguage.Clear();
				_httpClient.DefaultRequestHeaders.AcceptLanguage.Add(currentCultureHeader);
			}
		}

        private bool IsTokenExpired()
        {
            // An expiry equal to the current time already counts as expired.
            return AppSettings.AccessTokenExpiresIn <= DateTime.Now.ToLocalTime();
        }

        private bool IsTokenNotNeeded(string uri)
        {
            // Compares against the start of the full URI string, so a constant matches only when
            // the request URL begins with exactly that text, scheme and host included.
            return uri.StartsWith(UrlConstants.AccessToken)
                || uri.StartsWith(UrlConstants.RegisterMovePrefix)
                || uri.StartsWith(UrlConstants.RegisterEmail)
                || uri.StartsWith(UrlConstants.GetSecurityQuestions)
                || uri.StartsWith(UrlConstants.ResetPassword)
                || uri.StartsWith(UrlConstants.GetPrivacyPoliceInfo())
                || uri.StartsWith(UrlConstants.ExternalNotification)
                || uri.StartsWith(UrlConstants.InternalNotification)
                || uri.StartsWith(UrlConstants.GetNeedHelpInfo());
        }

        /// <summary>
        /// Lets another HttpClient send its requests through this service's DoRequest, so they get
        /// its token refresh and error handling.
        /// </summary>
        public class AuthenticatedHttpClientHandler : HttpClientHandler
        {
            private HttpService _httpService;

            public AuthenticatedHttpClientHandler(HttpService httpService)
            {
                _httpService = httpService;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                try
                {
                    // Every request goes out as a GET of its URI on the service's own client, so
                    // the request's method, body and this cancellation token are not used.
                    return await _httpService.DoRequest(_httpService._httpClient.GetAsync, request.RequestUri, "GET");
                }
                catch
                {
                    // Any exception from DoRequest, including server error and transport
                    // exceptions, is turned into a bare 403 response.
                    return new HttpResponseMessage(System.Net.HttpStatusCode.Forbidden);
                }
            }
        }
    }
}
