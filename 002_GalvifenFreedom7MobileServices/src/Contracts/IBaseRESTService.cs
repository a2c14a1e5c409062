/*
 * Four untyped requests, one per HTTP verb, each taking a URL and a data object and returning an
 * object.
 */
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IBaseRESTService
    {
        Task<object> GetRequest(string url, object data);
        Task<object> PostRequest(string url, object data);
        Task<object> PutRequest(string url, object data);
        Task<object> DeleteRequest(string url, object data);
    }
}
