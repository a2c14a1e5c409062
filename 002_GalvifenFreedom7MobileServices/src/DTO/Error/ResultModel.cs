using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Exceptions;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Error
{
    /// <summary>
    /// The reply of a call that reports the server's refusal instead of throwing it: Item on
    /// success, else Error with its Code.
    /// </summary>
    public class ResultModel<T>
    {
        public T Item { get; set; }

        public ErrorModel Error { get; set; } = new ErrorModel();

        public static async Task<ResultModel<T>> Of(Func<Task<T>> call)
        {
            var result = new ResultModel<T>();
            try
            {
                result.Item = await call();
            }
            catch (ServerResponseErrorException ex)
            {
                result.Error = ex.Error ?? new ErrorModel { Message = ex.Message };
                result.Error.Code = (int)ex.HttpStatusCode;
            }
            return result;
        }
    }
}
