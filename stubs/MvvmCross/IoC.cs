// Replacement for MvvmCross (IoC): the Mvx.IoCProvider container with singletons, lazy singletons, types built by constructor injection and the CreatableTypes() assembly scan.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MvvmCross.Exceptions;
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// Static access to the one IoC container of the process.
    /// </summary>
    public static class Mvx
    {
        /// <summary>
        /// The provider is created when Mvx is first used, so it is never null, whereas in
        /// MvvmCross the provider exists only after setup has initialized it.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; } = new MvxIoCProvider();

        public static T Resolve<T>() where T : class => IoCProvider.Resolve<T>();
    }
}

namespace MvvmCross.IoC
{
    /// <summary>
    /// Every registration here is a singleton or lazy singleton; the MvvmCross interface also has
    /// RegisterType, which builds a new instance on each resolve and which this stub lacks.
    /// </summary>
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        T Resolve<T>() where T : class;
        bool TryResolve<T>(out T resolved) where T : class;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton(Type tInterface, Func<object> theConstructor);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string format, params object[] args) : base(format, args)
        {
        }
    }

    /// <summary>
    /// Dictionary of registrations keyed by the requested type. Singletons are built at most once
    /// (under a per-registration lock); a singleton that needs itself while being built fails.
    /// </summary>
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private sealed class Registration
        {
            public Func<object> Factory;
            public bool HasInstance;
            public object Instance;
            public bool Constructing;
        }

        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_registrations)
            {
                return _registrations.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (!TryResolve(type, out var resolved))
            {
                throw new MvxIoCResolveException("Failed to resolve type {0}", type.FullName);
            }
            return resolved;
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = value as T;
            return found;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            Registration registration;
            lock (_registrations)
            {
                _registrations.TryGetValue(type, out registration);
            }
            if (registration == null)
            {
                resolved = null;
                return false;
            }
            resolved = GetValue(registration, type);
            return true;
        }

        private static object GetValue(Registration registration, Type type)
        {
            lock (registration)
            {
                if (registration.HasInstance)
                {
                    return registration.Instance;
                }
                if (registration.Constructing)
                {
                    throw new MvxIoCResolveException("Circular reference while constructing the singleton for {0}", type.FullName);
                }
                registration.Constructing = true;
                try
                {
                    registration.Instance = registration.Factory();
                    registration.HasInstance = true;
                }
                finally
                {
                    registration.Constructing = false;
                }
                return registration.Instance;
            }
        }

        private void Register(Type type, Registration registration)
        {
            lock (_registrations)
            {
                _registrations[type] = registration;
            }
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have
        /// defaults).
        /// </summary>
        public object IoCConstruct(Type type)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new MvxIoCResolveException("Cannot construct abstract type {0}", type.FullName);
            }
            ParameterInfo missing = null;
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = constructor.GetParameters();
                var arguments = new object[parameters.Length];
                var complete = true;
                for (var i = 0; i < parameters.Length; i++)
                {
                    if (TryResolve(parameters[i].ParameterType, out var argument))
                    {
                        arguments[i] = argument;
                    }
                    else if (parameters[i].HasDefaultValue)
                    {
                        arguments[i] = parameters[i].DefaultValue;
                    }
                    else
                    {
                        missing = parameters[i];
                        complete = false;
                        break;
                    }
                }
                if (!complete)
                {
                    continue;
                }
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException exception) when (exception.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
                }
            }
            throw new MvxIoCResolveException("Failed to construct {0}: no registration for parameter {1} of type {2}",
                type.FullName, missing?.Name, missing?.ParameterType.FullName);
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            Register(typeof(TInterface), new Registration { HasInstance = true, Instance = theObject });
        }

        public void RegisterSingleton(Type tInterface, Func<object> theConstructor)
        {
            Register(tInterface, new Registration { Factory = theConstructor });
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));
        }

        public void LazyConstructAndRegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
        {
            RegisterSingleton(typeof(TInterface), () => theConstructor());
        }
    }

    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    /// <summary>
    /// The CreatableTypes().EndingWith(..).AsInterfaces().RegisterAsLazySingleton() chain.
    /// </summary>
    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                types = exception.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Length > 0);
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>
        /// One shared instance per implementation type, built on the first resolve of any of its
        /// interfaces.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var gate = new object();
                object instance = null;
                Func<object> shared = () =>
                {
                    lock (gate)
                    {
                        return instance ??= Mvx.IoCProvider.IoCConstruct(implementationType);
                    }
                };
                foreach (var serviceType in pair.ServiceTypes)
                {
                    Mvx.IoCProvider.RegisterSingleton(serviceType, shared);
                }
            }
        }
    }
}
