/*
 * Records a failed server call's HTTP status, request URI and action. It overrides Title to build
 * a summary from those fields rather than storing one.
 */
using System;
using System.Net;
using System.Net.Http;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;

namespace Galvifen.Freedom7.Mobile.Services.Exceptions
{
    public class ServerResponseErrorException : TitledErrorException
    {
        public readonly HttpStatusCode HttpStatusCode;
        public readonly Uri Uri;
        public readonly string Action;

        /// <summary>
        /// The error body the server sent, when it sent one.
        /// </summary>
        public ErrorModel Error { get; set; }

        public ServerResponseErrorException(string message, HttpResponseMessage resp, Uri uri, string action) : base(message)
        {
            // A null response means no reply came back, so it is recorded as GatewayTimeout.
            HttpStatusCode = resp == null ? HttpStatusCode.GatewayTimeout : resp.StatusCode;
            Uri = uri;
            Action = action;
        }

        public string Path
        {
            get
            {
                var path = Uri.LocalPath;
                var idx = path.IndexOf("/api/");
                // E.g. LocalPath /mobile/api/claims/5 gives idx 7 and a substring from index 11,
                // so Path is /claims/5 and Title reads like "GET /claims/5: NotFound".
                return path.Substring(idx + "/api".Length);
            }
        }

        public override string Title => $"{Action} {Path}: {HttpStatusCode}";
    }
}
