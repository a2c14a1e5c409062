/*
 * Exception that carries a Title beside its Message; the one-argument constructor leaves Title
 * null unless a subclass overrides it.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.Exceptions
{
    public class TitledErrorException : Exception
    {
        public virtual string Title { get; }
        public override string Message { get; }

        public TitledErrorException(string message) : base(message)
        {
            Message = message;
        }

        public TitledErrorException(string message, string title) : base(message)
        {
            Message = message;
            Title = title;
        }
    }
}
