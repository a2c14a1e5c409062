/*
 * Configures MvvmCross for the Android app, with App as the core application. First-chance
 * initialization registers the dialog and file storage services as lazily built singletons. The
 * view presenter gains a handler that answers a CloseModalHint by closing the claim flow
 * controller. The target binding registry gets 64 custom bindings, each tied to a target name
 * written in layout binding expressions and to the view type it may attach to. The framework calls
 * these overrides during startup; no app code here calls them.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings;
using Galvifen.Freedom7.Mobile.Droid.Helpers.FileStorage;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Service;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Presentation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters;

namespace Galvifen.Freedom7.Mobile.Droid
{
    /// <summary>
    /// MvvmCross setup of the Android app: the platform services the view models resolve and the
    /// app's own target bindings. The value converters of this assembly are found by name.
    /// </summary>
    public class Setup : MvxAndroidSetup<App>
    {
        /// <summary>
        /// Runs early in MvvmCross startup, before the App's own initialization, so App and view
        /// model code can resolve the services registered here.
        /// </summary>
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            // The framework's registrations go in first; the two lines after it add the app's own
            // services on top.
            base.InitializeFirstChance(iocProvider);
            // Lazy: DialogService is not constructed until the first Resolve of IDialogService,
            // and every later Resolve returns that same instance. A constructor failure therefore
            // surfaces at that first Resolve, not here.
            iocProvider.LazyConstructAndRegisterSingleton<IDialogService, DialogService>();
            // Same rule for IFileStorageService: there is one FileStorageService, built on first
            // Resolve.
            iocProvider.LazyConstructAndRegisterSingleton<IFileStorageService, FileStorageService>();
        }

        /// <summary>
        /// A claim flow page asks to close its modal with CloseModalHint: the flow's host closes.
        /// </summary>
        protected override IMvxViewPresenter CreateViewPresenter()
        {
            // The cast throws InvalidCastException if the base setup ever returns a presenter that
            // is not an MvxAndroidViewPresenter.
            var presenter = (MvxAndroidViewPresenter)base.CreateViewPresenter();
            // Runs whenever navigation receives a CloseModalHint. What closes is decided by
            // IClaimFlowController, not by anything carried in the hint.
            presenter.AddPresentationHintHandler<CloseModalHint>(async hint =>
            {
                // Resolved at hint time rather than at setup, so IClaimFlowController only has to
                // be registered before the first CloseModalHint arrives. If it is not registered,
                // Resolve throws inside the handler.
                await Mvx.IoCProvider.Resolve<IClaimFlowController>().Close();
                // true reports the hint as handled. It is returned only after Close has finished,
                // and never if Close throws.
                return true;
            });
            return presenter;
        }

        /// <summary>
        /// Maps custom target names to binding classes. When a layout binds a name such as
        /// BoolVisibilityGone on a view, MvvmCross calls the matching lambda for that view, so each
        /// bound view gets its own binding instance. The generic argument is the view type the name
        /// is looked up for, and a name registered for TextView also serves its subclasses, such as
        /// Button and EditText.
        /// </summary>
        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // The framework's target factories are filled first; the app's registrations follow
            // them.
            base.FillTargetFactories(registry);
            // Names are kept in alphabetical order. Renaming one breaks every layout binding that
            // uses the old name, and the mistake shows up at run time, not at build.
            registry.RegisterCustomBindingFactory<View>("ActiveBackgroundColor", view => new ActiveBackgroundColorBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("AdvanceStatusBackground", view => new AdvanceStatusBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("BackgroundDisabled", view => new BackgroundDisabledBinding(view));
            registry.RegisterCustomBindingFactory<View>("BoolVisibilityGone", view => new BoolVisibilityGoneBinding(view));
            registry.RegisterCustomBindingFactory<View>("BoolVisibilityGoneInv", view => new BoolVisibilityGoneInvBinding(view));
            registry.RegisterCustomBindingFactory<View>("BoolVisibilityInv", view => new BoolVisibilityInvBinding(view));
            registry.RegisterCustomBindingFactory<View>("ButtonSelect", view => new ButtonSelectBinding(view));
            registry.RegisterCustomBindingFactory<View>("ButtonSelectBorder", view => new ButtonSelectBorderBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("ButtonSelectText", view => new ButtonSelectTextBinding(view));
            registry.RegisterCustomBindingFactory<View>("CanExecuteAlpha", view => new CanExecuteAlphaBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("CategoryToImage", view => new CategoryToImageBinding(view));
            registry.RegisterCustomBindingFactory<View>("ChatMessagePadding", view => new ChatMessagePaddingBinding(view));
            // Registered on the ICheckable interface, so any view implementing it can take this
            // binding, whatever its class.
            registry.RegisterCustomBindingFactory<ICheckable>("CheckableView", view => new CheckableViewBinding(view));
            registry.RegisterCustomBindingFactory<View>("CheckboxBackground", view => new CheckboxBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("ClaimStatusBackground", view => new ClaimStatusBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("ClickAndFocus", view => new ClickAndFocusBinding(view));
            // CollapseAll, ExpandAll and ExpandCurrent are registered only for ExpandableListView,
            // so on other views these names do not match.
            registry.RegisterCustomBindingFactory<ExpandableListView>("CollapseAll", view => new CollapseAllBinding(view));
            registry.RegisterCustomBindingFactory<AppCompatImageView>("CorrespondenceChatEmail", view => new CorrespondenceChatEmailBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("CurrentStatusBackground", view => new CurrentStatusBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("DarkButtonSelectText", view => new DarkButtonSelectTextBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("DatePickerTextColor", view => new DatePickerTextColorBinding(view));
            registry.RegisterCustomBindingFactory<AppCompatImageView>("DrawableNameToResourceId", view => new DrawableNameToResourceIdBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("DrawableToGrayScale", view => new DrawableToGrayScaleBinding(view));
            registry.RegisterCustomBindingFactory<EditText>("EditTextType", view => new EditTextTypeBinding(view));
            registry.RegisterCustomBindingFactory<ExpandableListView>("ExpandAll", view => new ExpandAllBinding(view));
            registry.RegisterCustomBindingFactory<ExpandableListView>("ExpandCurrent", view => new ExpandCurrentBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("ExpenseStatusBackground", view => new ExpenseStatusBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("HintColor", view => new HintColorBinding(view));
            registry.RegisterCustomBindingFactory<View>("HintTextView", view => new HintTextViewBinding(view));
            registry.RegisterCustomBindingFactory<View>("ImageDrawable", view => new ImageDrawableBinding(view));
            registry.RegisterCustomBindingFactory<View>("LayoutGravity", view => new LayoutGravityBinding(view));
            // The class here is LeftDrawableId, without the Binding suffix the other classes
            // carry.
            registry.RegisterCustomBindingFactory<TextView>("LeftDrawableId", view => new LeftDrawableId(view));
            registry.RegisterCustomBindingFactory<View>("LeftPadding", view => new LeftPaddingBinding(view));
            registry.RegisterCustomBindingFactory<LinearLayout>("LinearLayoutGravity", view => new LinearLayoutGravityBinding(view));
            registry.RegisterCustomBindingFactory<View>("MealEntryHeaderBackground", view => new MealEntryHeaderBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<EditText>("PraEditText", view => new PraEditTextBinding(view));
            // RecyclerView versions of the scroll bindings; ListView uses ScrollBottom and
            // ScrollTop, registered further down.
            registry.RegisterCustomBindingFactory<RecyclerView>("RecyclerViewScrollBottom", view => new RecyclerViewScrollBottomBinding(view));
            registry.RegisterCustomBindingFactory<RecyclerView>("RecyclerViewScrollTop", view => new RecyclerViewScrollTopBinding(view));
            registry.RegisterCustomBindingFactory<RelativeLayout>("RelativeLayoutGravity", view => new RelativeLayoutGravityBinding(view));
            registry.RegisterCustomBindingFactory<View>("RightPadding", view => new RightPaddingBinding(view));
            registry.RegisterCustomBindingFactory<View>("RoundButtonSelect", view => new RoundButtonSelectBinding(view));
            registry.RegisterCustomBindingFactory<View>("RoundButtonSelectBorder", view => new RoundButtonSelectBorderBinding(view));
            // ListView counterparts of the RecyclerView scroll names above. They are separate
            // names because the two view types differ.
            registry.RegisterCustomBindingFactory<ListView>("ScrollBottom", view => new ScrollBottomBinding(view));
            registry.RegisterCustomBindingFactory<ListView>("ScrollTop", view => new ScrollTopBinding(view));
            registry.RegisterCustomBindingFactory<View>("SelectedRowBackgroundColor", view => new SelectedRowBackgroundColorBinding(view));
            registry.RegisterCustomBindingFactory<View>("ShapeBackground", view => new ShapeBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("StringVisibilityGone", view => new StringVisibilityGoneBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("StyleTextView", view => new StyleTextViewBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("SupplierImage", view => new SupplierImageBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("TaskIcon", view => new TaskIconBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("TextColor", view => new TextColorBinding(view));
            registry.RegisterCustomBindingFactory<View>("TextDisabled", view => new TextDisabledBinding(view));
            registry.RegisterCustomBindingFactory<View>("TextHtmlTextView", view => new TextHtmlTextViewBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("TextViewError", view => new TextViewErrorBinding(view));
            registry.RegisterCustomBindingFactory<View>("TitleColor", view => new TitleColorBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("TripStatusBackground", view => new TripStatusBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("ValidBackground", view => new ValidBackgroundBinding(view));
            registry.RegisterCustomBindingFactory<View>("ValidBorder", view => new ValidBorderBinding(view));
            registry.RegisterCustomBindingFactory<View>("ValidLeftCorners", view => new ValidLeftCornersBinding(view));
            registry.RegisterCustomBindingFactory<View>("ValidRightCorners", view => new ValidRightCornersBinding(view));
            registry.RegisterCustomBindingFactory<View>("ViewEnabled", view => new ViewEnabledBinding(view));
            // Registered for View, so this name can be bound on any view type.
            registry.RegisterCustomBindingFactory<View>("Visibility", view => new VisibilityBinding(view));
            registry.RegisterCustomBindingFactory<View>("Weight", view => new WeightBinding(view));
            registry.RegisterCustomBindingFactory<View>("Width", view => new WidthBinding(view));
        }
    }
}
