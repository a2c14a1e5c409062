// Replacement for MvvmCross (Binding): platform-neutral data binding - target bindings and their factory registry, bindings that follow a (dotted, "[key]"-indexed) source path through PropertyChanged (a getter that throws reads as no value) with converters and one-/two-way modes, binding contexts, fluent binding sets and the "Target Path, Converter=X" binding text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Extensions;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.Exceptions;
using MvvmCross.Logging;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}

namespace MvvmCross.Binding.Extensions
{
    public static class MvxBindingExtensions
    {
        /// <summary>
        /// Makes value fit a property of propertyType: null becomes the type's default, strings,
        /// enums and numbers are converted; other values pass unchanged.
        /// </summary>
        public static object MakeSafeValue(this Type propertyType, object value)
        {
            var underlying = Nullable.GetUnderlyingType(propertyType);
            if (value == null)
            {
                return propertyType.IsValueType && underlying == null ? Activator.CreateInstance(propertyType) : null;
            }
            if (propertyType.IsInstanceOfType(value))
            {
                return value;
            }
            if (propertyType == typeof(string))
            {
                return value.ToString();
            }
            var target = underlying ?? propertyType;
            if (!target.IsEnum && !target.IsPrimitive && target != typeof(decimal))
            {
                return value;
            }
            try
            {
                if (target.IsEnum)
                {
                    return value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, value);
                }
                return System.Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException
                                              || exception is OverflowException || exception is ArgumentException)
            {
                return underlying != null ? null : Activator.CreateInstance(target);
            }
        }

        /// <summary>
        /// Public instance property by name, the most derived declaration winning (so a property
        /// hidden with "new" is not ambiguous).
        /// </summary>
        public static PropertyInfo FindProperty(this Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var property = current.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }
            return null;
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    /// <summary>
    /// Sets one thing on a target object; a target that changes by itself reports it through
    /// FireValueChanged (after SubscribeToEvents), which two-way bindings pass to the source.
    /// </summary>
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        /// <summary>
        /// In this stub the target is held by a strong reference, so the binding keeps it alive and
        /// Target is null only if null was passed in. MvvmCross's MvxTargetBinding keeps only a
        /// weak reference, so Target can turn null after the target is collected.
        /// </summary>
        protected object Target { get; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public virtual void SubscribeToEvents()
        {
        }

        public abstract void SetValue(object value);

        protected virtual void FireValueChanged(object newValue)
        {
            ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    /// <summary>
    /// SetValue makes the value fit TargetType and calls SetValueImpl; changes fired while the
    /// binding itself is setting the target are not reported back.
    /// </summary>
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        private bool _isUpdatingTarget;

        protected MvxConvertingTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null)
            {
                return;
            }
            _isUpdatingTarget = true;
            try
            {
                SetValueImpl(target, TargetType.MakeSafeValue(value));
            }
            finally
            {
                _isUpdatingTarget = false;
            }
        }

        protected abstract void SetValueImpl(object target, object value);

        protected override void FireValueChanged(object newValue)
        {
            if (!_isUpdatingTarget)
            {
                base.FireValueChanged(newValue);
            }
        }
    }

    /// <summary>
    /// Binds a plain property of the target; if the target has a "&lt;Property&gt;Changed" event it
    /// reports changes (two-way).
    /// </summary>
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        private EventInfo _changedEvent;
        private Delegate _changedHandler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo targetPropertyInfo) : base(target)
        {
            TargetPropertyInfo = targetPropertyInfo;
        }

        public PropertyInfo TargetPropertyInfo { get; }

        public override Type TargetType => TargetPropertyInfo.PropertyType;

        protected override void SetValueImpl(object target, object value)
        {
            if (TargetPropertyInfo.GetSetMethod() != null)
            {
                TargetPropertyInfo.SetValue(target, value);
            }
        }

        public override void SubscribeToEvents()
        {
            _changedEvent = Target.GetType().GetEvent(TargetPropertyInfo.Name + "Changed");
            if (_changedEvent == null)
            {
                return;
            }
            var handler = typeof(MvxPropertyInfoTargetBinding).GetMethod(nameof(OnTargetChanged), BindingFlags.NonPublic | BindingFlags.Instance);
            _changedHandler = Delegate.CreateDelegate(_changedEvent.EventHandlerType, this, handler, false);
            if (_changedHandler != null)
            {
                _changedEvent.AddEventHandler(Target, _changedHandler);
            }
        }

        private void OnTargetChanged(object sender, EventArgs args)
        {
            FireValueChanged(TargetPropertyInfo.GetValue(Target));
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _changedHandler != null)
            {
                _changedEvent.RemoveEventHandler(Target, _changedHandler);
                _changedHandler = null;
            }
            base.Dispose(isDisposing);
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> factory) where TTarget : class;
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    /// <summary>
    /// Custom factories by (target type, name), most derived type first, then interfaces; else a
    /// plain property of that name.
    /// </summary>
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> _factories =
            new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        internal static IMvxTargetBindingFactoryRegistry Current
        {
            get
            {
                MvxSetup.RegisterCoreServices();
                return Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>();
            }
        }

        public void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> factory) where TTarget : class
        {
            lock (_factories)
            {
                _factories[(typeof(TTarget), targetName)] = target => factory((TTarget)target);
            }
        }

        public virtual bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null || string.IsNullOrEmpty(targetName))
            {
                return false;
            }
            var type = target.GetType();
            var candidates = new List<Type>();
            for (var current = type; current != null; current = current.BaseType)
            {
                candidates.Add(current);
            }
            candidates.AddRange(type.GetInterfaces());
            foreach (var candidate in candidates)
            {
                Func<object, IMvxTargetBinding> factory;
                lock (_factories)
                {
                    _factories.TryGetValue((candidate, targetName), out factory);
                }
                if (factory != null)
                {
                    binding = factory(target);
                    return binding != null;
                }
            }
            var property = type.FindProperty(targetName);
            if (property == null)
            {
                return false;
            }
            binding = new MvxPropertyInfoTargetBinding(target, property);
            return true;
        }
    }
}

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxBinding : IDisposable
    {
    }

    public interface IMvxUpdateableBinding : IMvxBinding
    {
        object DataContext { get; set; }
    }

    public class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public IMvxValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object FallbackValue { get; set; }
        public MvxBindingMode Mode { get; set; }

        /// <summary>
        /// "Text Name; Visibility IsBusy, Converter=Visibility, ConverterParameter=true, Mode=OneWay".
        /// Converters are looked up by name in the registered IMvxValueConverterRegistry.
        /// </summary>
        public static IList<MvxBindingDescription> Parse(string bindingText)
        {
            var descriptions = new List<MvxBindingDescription>();
            foreach (var clause in SplitOutsideQuotes(bindingText ?? string.Empty, ';'))
            {
                var text = clause.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                var space = text.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                var description = new MvxBindingDescription { TargetName = space < 0 ? text : text.Substring(0, space) };
                var parts = SplitOutsideQuotes(space < 0 ? string.Empty : text.Substring(space + 1), ',');
                description.SourcePath = parts[0].Trim();
                foreach (var part in parts.Skip(1))
                {
                    var equals = part.IndexOf('=');
                    if (equals < 0)
                    {
                        throw new MvxException("Cannot read binding option '{0}' in '{1}'", part.Trim(), bindingText);
                    }
                    var key = part.Substring(0, equals).Trim();
                    var value = part.Substring(equals + 1).Trim();
                    switch (key)
                    {
                        case "Converter":
                            MvxSetup.RegisterCoreServices();
                            description.Converter = Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>().Find(value);
                            if (description.Converter == null)
                            {
                                MvxLog.Info("Binding: no value converter named " + value);
                            }
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = ReadValue(value);
                            break;
                        case "FallbackValue":
                            description.FallbackValue = ReadValue(value);
                            break;
                        case "Mode":
                            description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value, true);
                            break;
                        default:
                            throw new MvxException("Unknown binding option '{0}' in '{1}'", key, bindingText);
                    }
                }
                descriptions.Add(description);
            }
            return descriptions;
        }

        private static object ReadValue(string text)
        {
            if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0])
            {
                return text.Substring(1, text.Length - 2);
            }
            if (bool.TryParse(text, out var flag))
            {
                return flag;
            }
            if (text == "null")
            {
                return null;
            }
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole))
            {
                return whole;
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var real))
            {
                return real;
            }
            return text;
        }

        private static List<string> SplitOutsideQuotes(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            var quote = '\0';
            foreach (var c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                    current.Append(c);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    current.Append(c);
                }
                else if (c == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            parts.Add(current.ToString());
            return parts;
        }
    }

    /// <summary>
    /// One binding between a source path on the data context and a target binding. Source to
    /// target on every PropertyChanged along the path (OneWay/TwoWay; OneTime once), through
    /// the converter; target to source when the target binding fires (TwoWay/OneWayToSource),
    /// through ConvertBack. Failures are logged, not thrown.
    /// </summary>
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly IMvxTargetBinding _targetBinding;
        private readonly MvxBindingMode _mode;
        private readonly string[] _path;
        private readonly List<Action> _unsubscribe = new List<Action>();
        private object _dataContext;
        private bool _updatingSource;
        private object _updatingSourceWith;

        public MvxFullBinding(object target, MvxBindingDescription description, object dataContext = null)
        {
            _description = description;
            _path = string.IsNullOrEmpty(description.SourcePath) || description.SourcePath == "."
                ? new string[0]
                : description.SourcePath.Split('.').SelectMany(p => p.Trim().Replace("[", ".[").Split('.', StringSplitOptions.RemoveEmptyEntries)).ToArray();
            if (!MvxTargetBindingFactoryRegistry.Current.TryCreateBinding(target, description.TargetName, out _targetBinding))
            {
                MvxLog.Info($"Binding: cannot bind {description.TargetName} on {target?.GetType().Name}");
                return;
            }
            _mode = description.Mode != MvxBindingMode.Default ? description.Mode
                : _targetBinding.DefaultMode != MvxBindingMode.Default ? _targetBinding.DefaultMode
                : MvxBindingMode.TwoWay;
            if (_mode == MvxBindingMode.TwoWay || _mode == MvxBindingMode.OneWayToSource)
            {
                _targetBinding.ValueChanged += OnTargetValueChanged;
                _targetBinding.SubscribeToEvents();
            }
            DataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                Unsubscribe();
                _dataContext = value;
                if (_targetBinding == null || _mode == MvxBindingMode.OneWayToSource)
                {
                    return;
                }
                if (_mode != MvxBindingMode.OneTime)
                {
                    Subscribe();
                }
                UpdateTarget();
            }
        }

        private void Subscribe()
        {
            var current = _dataContext;
            for (var i = 0; i < _path.Length && current != null; i++)
            {
                if (current is INotifyPropertyChanged notifying)
                {
                    var name = _path[i].StartsWith("[") ? "Item[]" : _path[i];
                    PropertyChangedEventHandler handler = (sender, args) =>
                    {
                        if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == name)
                        {
                            OnSourceChanged();
                        }
                    };
                    notifying.PropertyChanged += handler;
                    lock (_unsubscribe) _unsubscribe.Add(() => notifying.PropertyChanged -= handler);
                }
                current = Step(current, _path[i], out _, out var next) ? next : null;
            }
        }

        private void Unsubscribe()
        {
            lock (_unsubscribe)
            {
                foreach (var action in _unsubscribe)
                {
                    action();
                }
                _unsubscribe.Clear();
            }
        }

        /// <summary>
        /// Changes raised from two threads at once (continuations with no UI thread to return to)
        /// are taken one after the other, as the UI thread would take them. While the target's value
        /// is written to the source, only the echo of that value is not set back.
        /// </summary>
        private void OnSourceChanged()
        {
            lock (_unsubscribe)
            {
                Unsubscribe();
                Subscribe();
                if (!_updatingSource || TryGetSource(out var value, out _, out _) && !Equals(value, _updatingSourceWith))
                {
                    UpdateTarget();
                }
            }
        }

        /// <summary>
        /// Walks the path; false when the data context or an object before the last step is null
        /// or a property is missing.
        /// </summary>
        private bool TryGetSource(out object value, out object owner, out PropertyInfo leaf)
        {
            value = _dataContext;
            owner = null;
            leaf = null;
            if (value == null)
            {
                return false;
            }
            foreach (var name in _path)
            {
                if (value == null)
                {
                    return false;
                }
                owner = value;
                if (!Step(owner, name, out leaf, out value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// One step along the path: a property (false when it is missing or its getter throws, as a
        /// getter that is not ready yet does), or "[key]", the entry of
        /// the dictionary or list reached so far (null when it has none; not written back).
        /// </summary>
        private static bool Step(object owner, string name, out PropertyInfo leaf, out object value)
        {
            leaf = null;
            value = null;
            if (name.StartsWith("["))
            {
                var key = name.Trim('[', ']', ' ', '\'', '"');
                value = owner is IDictionary entries ? (entries.Contains(key) ? entries[key] : null)
                    : owner is IList items && int.TryParse(key, out var index) && index >= 0 && index < items.Count ? items[index] : null;
                return true;
            }
            leaf = owner.GetType().FindProperty(name);
            if (leaf?.GetGetMethod() == null)
            {
                return false;
            }
            try
            {
                value = leaf.GetValue(owner);
            }
            catch (TargetInvocationException exception)
            {
                MvxLog.Info($"Binding: {name} could not be read: {exception.InnerException?.Message}");
                return false;
            }
            return true;
        }

        private void UpdateTarget()
        {
            try
            {
                object value;
                if (!TryGetSource(out value, out _, out _))
                {
                    value = MvxBindingConstant.UnsetValue;
                }
                else if (_description.Converter != null)
                {
                    value = _description.Converter.Convert(value, _targetBinding.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                }
                if (value == MvxBindingConstant.UnsetValue)
                {
                    if (_description.FallbackValue == null)
                    {
                        return;
                    }
                    value = _description.FallbackValue;
                }
                _targetBinding.SetValue(value);
            }
            catch (Exception exception)
            {
                MvxLog.Info($"Binding: problem setting {_description.TargetName} from {_description.SourcePath}: {exception}");
            }
        }

        private void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs args)
        {
            if (!TryGetSource(out _, out var owner, out var leaf) || leaf == null || leaf.GetSetMethod() == null)
            {
                return;
            }
            try
            {
                var value = args.Value;
                if (_description.Converter != null)
                {
                    value = _description.Converter.ConvertBack(value, leaf.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                }
                if (value == MvxBindingConstant.UnsetValue)
                {
                    return;
                }
                _updatingSource = true;
                leaf.SetValue(owner, _updatingSourceWith = leaf.PropertyType.MakeSafeValue(value));
            }
            catch (Exception exception)
            {
                MvxLog.Info($"Binding: problem setting {_description.SourcePath} from {_description.TargetName}: {exception}");
            }
            finally
            {
                _updatingSource = false;
            }
        }

        public void Dispose()
        {
            Unsubscribe();
            if (_targetBinding != null)
            {
                _targetBinding.ValueChanged -= OnTargetValueChanged;
                _targetBinding.Dispose();
            }
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    /// <summary>
    /// Holds the bindings of one view; a new DataContext is handed to all of them.
    /// </summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> _bindings = new List<IMvxUpdateableBinding>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings.ToArray())
                {
                    binding.DataContext = value;
                }
            }
        }

        public virtual void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            _bindings.Add(binding);
        }

        public virtual void ClearAllBindings()
        {
            foreach (var binding in _bindings.ToArray())
            {
                binding.Dispose();
            }
            _bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget self)
            where TTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TTarget, TSource>(self);
        }

        /// <summary>
        /// Binds target by binding text (see MvxBindingDescription.Parse) in this context.
        /// </summary>
        public static void AddBindings(this IMvxBindingContext context, object target, string bindingText)
        {
            foreach (var description in MvxBindingDescription.Parse(bindingText))
            {
                context.RegisterBinding(target, new MvxFullBinding(target, description, context.DataContext));
            }
        }

        internal static string PathOf(LambdaExpression expression)
        {
            var parts = new List<string>();
            var current = StripConvert(expression.Body);
            while (current is MemberExpression member)
            {
                parts.Insert(0, member.Member.Name);
                current = StripConvert(member.Expression);
            }
            if (!(current is ParameterExpression))
            {
                throw new MvxException("Binding expression must be a property path: {0}", expression);
            }
            return string.Join(".", parts);
        }

        private static Expression StripConvert(Expression expression)
        {
            while (expression is UnaryExpression unary
                   && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                expression = unary.Operand;
            }
            return expression;
        }
    }

    /// <summary>
    /// Collects Bind(..).For(..).To(..) descriptions; Apply binds them in the owner's binding
    /// context (with its current DataContext).
    /// </summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<Tuple<object, MvxBindingDescription>> _pending = new List<Tuple<object, MvxBindingDescription>>();

        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner)
        {
            _owner = bindingContextOwner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(Apply);
            _pending.Add(Tuple.Create((object)childTarget, description.Description));
            return description;
        }

        public void Apply()
        {
            var context = _owner.BindingContext ?? throw new MvxException("{0} has no binding context", _owner.GetType().Name);
            var pending = _pending.ToArray();
            _pending.Clear();
            foreach (var item in pending)
            {
                context.RegisterBinding(item.Item1, new MvxFullBinding(item.Item1, item.Item2, context.DataContext));
            }
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        private readonly Action _applySet;

        public MvxFluentBindingDescription(Action applySet)
        {
            _applySet = applySet;
        }

        public MvxBindingDescription Description { get; } = new MvxBindingDescription();

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            Description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            return For(MvxBindingContextOwnerExtensions.PathOf(targetPropertyPath));
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            Description.SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath)
        {
            return To(MvxBindingContextOwnerExtensions.PathOf(sourcePropertyPath));
        }

        public MvxFluentBindingDescription<TTarget, TSource> OneWay()
        {
            Description.Mode = MvxBindingMode.OneWay;
            return this;
        }

        /// <summary>
        /// Applies the whole set this description belongs to.
        /// </summary>
        public void Apply()
        {
            _applySet();
        }
    }
}
