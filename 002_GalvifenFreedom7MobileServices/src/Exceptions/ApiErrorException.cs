using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;

namespace Galvifen.Freedom7.Mobile.Services.Exceptions
{
    /// <summary>
    /// A field of the sent model that the server refused, by its name in the refusal, with its
    /// messages.
    /// </summary>
    public class ErrorProperty
    {
        public string fieldName { get; set; }
        public List<string> messages { get; set; }
    }

    /// <summary>
    /// The server refused the sent model field by field. The message is that of the field errors
    /// still held, one a line; with none, the message of the response it was last set from.
    /// </summary>
    public class ApiErrorException : ServerResponseErrorException
    {
        private string _message;

        public ApiErrorException(ErrorModel error, HttpResponseMessage resp, Uri uri, string action) : base(error.Message, resp, uri, action)
        {
            Error = error;
            _message = error.Message;
            ErrorProperties = error.Errors.Select(e => new ErrorProperty { fieldName = e.Key, messages = e.Value }).ToList();
        }

        public ErrorModel ErrorResponse => Error;

        public List<ErrorProperty> ErrorProperties { get; }

        /// <summary>
        /// The response's message becomes the one shown when no field error is left.
        /// </summary>
        public void SetProperties(ErrorModel response)
        {
            _message = response.Message;
        }

        public override string Message => ErrorProperties.Count > 0
            ? string.Join(Environment.NewLine, ErrorProperties.SelectMany(p => p.messages))
            : _message;
    }
}
