/*
 * Typed HTTP wrapper built on Newtonsoft.Json: raw bytes and string gets, a generic get by string
 * or Uri, and typed and untyped Post, Put and Delete. Post accepts either an object or ready-made
 * HttpContent. Token retrieval, setting the authorization header and an authenticated
 * HttpClientHandler are exposed alongside.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IHttpService
    {
        /// <summary>
        /// Exposed so callers can serialize with the same settings, for example when building
        /// content for Post(url, HttpContent).
        /// </summary>
        JsonSerializerSettings SerializerSettings { get; }
        Task<string> GetToken();
        Task<byte[]> Get(string url);
        Task<string> GetString(string url);
        Task<TModel> Get<TModel>(string url);
        Task<TModel> GetUri<TModel>(Uri uri);
        Task<TModel> Delete<TModel>(string url);
        Task<TModel> Post<TModel>(string url, HttpContent content);
        Task<TModel> Post<TModel>(string url, object postData);
        Task<TModel> Put<TModel>(string url, object putData);
        Task Delete(string url);
        Task Post(string url, object postData);
        Task Post(string url, HttpContent content);
        Task Put(string url, object putData);
        void SetAuthorizationHeader();
        HttpClientHandler AuthenticatedHttpHandler { get; }
    }
}
