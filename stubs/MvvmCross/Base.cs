// Replacement for MvvmCross (Base, Exceptions, Logging): event args, singleton holder, property-name helper, MvxException with MvxWrap, and a log that records each line.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.ViewModels;

namespace MvvmCross.Base
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    /// <summary>
    /// Holds the one instance of TInterface; empty until something sets it.
    /// </summary>
    public abstract class MvxSingleton<TInterface> where TInterface : class
    {
        public static TInterface Instance { get; protected set; }
    }

    public interface IMvxSingletonCache
    {
        IMvxInpcInterceptor InpcInterceptor { get; }
    }

    public static class MvxPropertyNameExtensionMethods
    {
        /// <summary>
        /// () => Foo.Bar gives "Bar".
        /// </summary>
        public static string GetPropertyNameFromExpression<T>(this object target, Expression<Func<T>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }
            throw new ArgumentException("Expression must name a property: " + expression, nameof(expression));
        }
    }
}

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string format, params object[] args) : base(args.Length == 0 ? format : string.Format(format, args))
        {
        }

        public MvxException(Exception innerException, string format, params object[] args)
            : base(args.Length == 0 ? format : string.Format(format, args), innerException)
        {
        }
    }

    public static class MvxExceptionExtensions
    {
        /// <summary>
        /// Wraps the exception in an MvxException whose message is the formatted text.
        /// </summary>
        public static MvxException MvxWrap(this Exception exception, string format, params object[] args)
        {
            return new MvxException(exception, format, args);
        }
    }
}

namespace MvvmCross.Logging
{
    /// <summary>
    /// Keeps every logged line (for tests and the console host) and echoes it to Debug.
    /// </summary>
    public static class MvxLog
    {
        private static readonly List<string> _entries = new List<string>();

        public static event Action<string> Logged;

        public static IReadOnlyList<string> Entries
        {
            get
            {
                lock (_entries)
                {
                    return _entries.ToArray();
                }
            }
        }

        public static void Info(string message)
        {
            lock (_entries)
            {
                _entries.Add(message);
            }
            System.Diagnostics.Debug.WriteLine(message);
            Logged?.Invoke(message);
        }
    }
}
