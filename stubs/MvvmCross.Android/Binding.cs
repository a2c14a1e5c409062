// Replacement for MvvmCross (Android layer): Android binding contexts whose BindingInflate inflates a layout through the host's inflater and binds each view's MvxBind text, the base of the app's target bindings, and the default Android target bindings (Visibility, Click, Checked, SelectedItemPosition).
using System;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Binding.Target;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    /// <summary>
    /// Something that has a layout inflater (an activity, a fragment).
    /// </summary>
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    /// <summary>
    /// A binding context that inflates layouts: every view built from the layout that carries an
    /// MvxBind attribute ("Text Name; Click SaveCommand") is bound in this context, so a later
    /// DataContext reaches it too.
    /// </summary>
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _context;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            _context = context;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        /// <summary>
        /// The context inflating on this thread, for the list views' own adapters.
        /// </summary>
        [ThreadStatic]
        internal static IMvxAndroidBindingContext Current;

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var source = LayoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(_context);
            var inflater = source.CloneInContext(_context ?? source.Context);
            inflater.Factory2 = new BindingFactory(this, inflater.Factory2);
            var previous = Current;
            Current = this;
            try
            {
                return inflater.Inflate(resourceId, viewGroup, attachToRoot);
            }
            finally
            {
                Current = previous;
            }
        }

        private sealed class BindingFactory : Java.Lang.Object, LayoutInflater.IFactory2
        {
            private readonly IMvxBindingContext _bindingContext;
            private readonly LayoutInflater.IFactory2 _inner;

            public BindingFactory(IMvxBindingContext bindingContext, LayoutInflater.IFactory2 inner)
            {
                _bindingContext = bindingContext;
                _inner = inner;
            }

            public View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
            {
                var view = _inner?.OnCreateView(parent, name, context, attrs);
                if (view == null)
                {
                    var type = LayoutInflater.FindViewType(name)
                               ?? ((attrs as AttributeSet)?.Element.HasElements == true ? typeof(ViewGroup) : typeof(View));
                    view = LayoutInflater.CreateView(type, context, attrs);
                }
                var bindingText = attrs?.GetAttributeValue(null, "MvxBind");
                if (!string.IsNullOrWhiteSpace(bindingText))
                {
                    _bindingContext.AddBindings(view, bindingText);
                }
                return view;
            }
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    /// <summary>
    /// Base of the Android target bindings: SetValue makes the value fit TargetType and calls
    /// SetValueImpl on the target view.
    /// </summary>
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }
    }

    /// <summary>
    /// "Visibility": true or Visible shows the view, false, Gone, Collapsed or Hidden hide it.
    /// </summary>
    public class MvxViewVisibilityTargetBinding : MvxAndroidTargetBinding
    {
        public MvxViewVisibilityTargetBinding(View target) : base(target)
        {
        }

        public override Type TargetType => typeof(object);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            ((View)target).Visibility = value is ViewStates state ? state
                : value is bool visible ? (visible ? ViewStates.Visible : ViewStates.Gone)
                : value?.ToString() == "Visible" ? ViewStates.Visible
                : value?.ToString() == "Invisible" ? ViewStates.Invisible : ViewStates.Gone;
        }
    }

    /// <summary>
    /// "Click": a click runs the bound command when it can execute; the view is enabled only
    /// while it can.
    /// </summary>
    public class MvxViewClickTargetBinding : MvxAndroidTargetBinding
    {
        private ICommand _command;

        public MvxViewClickTargetBinding(View target) : base(target)
        {
            target.Click += OnClick;
        }

        public override Type TargetType => typeof(ICommand);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (_command != null)
            {
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            }
            _command = value as ICommand;
            if (_command != null)
            {
                _command.CanExecuteChanged += OnCanExecuteChanged;
            }
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            ((View)Target).Enabled = _command == null || _command.CanExecute(null);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (_command?.CanExecute(null) == true)
            {
                _command.Execute(null);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                ((View)Target).Click -= OnClick;
                SetValueImpl(Target, null);
            }
            base.Dispose(isDisposing);
        }
    }

    /// <summary>
    /// "Checked" (two-way): the widget's CheckedChange is reported back.
    /// </summary>
    public class MvxCompoundButtonCheckedTargetBinding : MvxAndroidTargetBinding
    {
        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target) : base(target)
        {
        }

        public override Type TargetType => typeof(bool);

        protected override void SetValueImpl(object target, object value) => ((CompoundButton)target).Checked = (bool)value;

        public override void SubscribeToEvents() => ((CompoundButton)Target).CheckedChange += OnCheckedChange;

        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) => FireValueChanged(e.IsChecked);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                ((CompoundButton)Target).CheckedChange -= OnCheckedChange;
            }
            base.Dispose(isDisposing);
        }
    }

    /// <summary>
    /// "SelectedItemPosition" (two-way) of an adapter view: a position from 0 selects that item;
    /// the item the user selects is reported back.
    /// </summary>
    public class MvxAdapterViewSelectedItemPositionTargetBinding : MvxAndroidTargetBinding
    {
        public MvxAdapterViewSelectedItemPositionTargetBinding(AdapterView target) : base(target)
        {
        }

        public override Type TargetType => typeof(int);

        protected override void SetValueImpl(object target, object value)
        {
            var view = (AdapterView)target;
            if ((int)value >= 0 && (int)value != view.SelectedItemPosition)
            {
                view.SetSelection((int)value);
            }
        }

        public override void SubscribeToEvents() => ((AdapterView)Target).ItemSelected += OnItemSelected;

        private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e) => FireValueChanged(e.Position);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                ((AdapterView)Target).ItemSelected -= OnItemSelected;
            }
            base.Dispose(isDisposing);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    /// <summary>
    /// The Android target bindings every setup registers. Other names bind the widget's property
    /// of that name; a property with a "Changed" event of its own name (TextView.Text with
    /// TextChanged) is two-way.
    /// </summary>
    public static class MvxAndroidBindingBuilder
    {
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<View>("Visibility", view => new MvxViewVisibilityTargetBinding(view));
            registry.RegisterCustomBindingFactory<View>("Click", view => new MvxViewClickTargetBinding(view));
            registry.RegisterCustomBindingFactory<CompoundButton>("Checked", button => new MvxCompoundButtonCheckedTargetBinding(button));
            registry.RegisterCustomBindingFactory<AdapterView>("SelectedItemPosition", view => new MvxAdapterViewSelectedItemPositionTargetBinding(view));
        }
    }
}
