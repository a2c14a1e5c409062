/*
 * Runs the claim edit screen. The base fragment inflates the layout, then this class sets up two
 * lists and a date field and binds two view-model values into its own properties. The bindings are
 * applied only after the dynamic-fields list is found, because the CategoryId setter resizes that
 * list. A validation message pushed from the view model opens a dialog. The done menu item runs
 * the view model's save command.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimEditFragment")]
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.content_frame,
        AddToBackStack = true)]
    public class ClaimEditFragment : BaseFragment<ClaimEditViewModel>, View.IOnTouchListener
    {
        /// <summary>
        /// Assigned in OnCreateView and read by the CategoryId setter, so that setter must not run
        /// before the view is created.
        /// </summary>
        private MvxRecyclerView _dynamicFieldsRecyclerView;
        private int _categoryId;

        private KeyValuePair<string, string> _validationError;

        public int CategoryId
        {
            get => _categoryId;
            set
            {
                _categoryId = value;

                // A category id of 13 gets a fixed 2400-pixel list height, and any other id lets
                // the list wrap its content. The params are assigned back so that the view lays
                // itself out again.
                var lp = _dynamicFieldsRecyclerView.LayoutParameters;
                if (_categoryId == 13)
                {
                    lp.Height = 2400;
                }
                else
                {
                    lp.Height = ViewGroup.LayoutParams.WrapContent;
                }

                _dynamicFieldsRecyclerView.LayoutParameters = lp;
            }
        }

        public KeyValuePair<string, string> ValidationError
        {
            get => _validationError;
            set
            {
                _validationError = value;

                // A null or empty message is stored but shows no dialog, so clearing the error in
                // the view model displays nothing.
                if (!string.IsNullOrEmpty(value.Value))
                {
                    var dialogBuilder = new AlertDialog.Builder(Activity);
                    dialogBuilder.SetMessage(value.Value);
                    // The handler is empty, so pressing the button only dismisses the dialog.
                    dialogBuilder.SetNegativeButton("Ok", (s, args) =>
                    {

                    });

                    dialogBuilder.Create().Show();
                }
            }
        }

        protected override int FragmentId => Resource.Layout.claims_edit_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;

            var linearLayoutManager = new LinearLayoutManager(Activity);
            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerViewDynamicFields);
            _dynamicFieldsRecyclerView.SetLayoutManager(linearLayoutManager);
            // The cast requires MainActivity as the host, and the adapter shares that activity's
            // binding context.
            _dynamicFieldsRecyclerView.Adapter =
                new ExpenseEditRecyclerViewAdapter((IMvxAndroidBindingContext) ((MainActivity) Activity).BindingContext);


            var receiptRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.pictureRecyclerView);
            // The receipt list is optional in the layout, so it is configured only when it is
            // found.
            if (receiptRecyclerView != null)
            {
                receiptRecyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(Activity);
                receiptRecyclerView.SetLayoutManager(layoutManager);
            }

            var datetimeText = view.FindViewById<EditText>(Resource.Id.etClaimDateTime);
            if (datetimeText != null)
            {
                datetimeText.SetOnTouchListener(this);
            }

            var set = this.SetBinding<ClaimEditFragment, ClaimEditViewModel>();
            // Both bindings are one-way: values flow from the view model into these properties and
            // never back.
            set.Bind(this)
                .For(v => v.ValidationError)
                .To(vm => vm.ClaimValidationError)
                .OneWay();
            set.Bind(this)
                .For(v => v.CategoryId)
                .To(vm => vm.Categories.Selected.Id)
                .OneWay();

            set.Apply();

            (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.right_arrow_outline);

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.done_action, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            if (id == Resource.Id.actionDone)
            {
                // The fragment itself is the command parameter; returning true marks the menu item
                // as handled.
                ViewModel.SaveCommand.Execute(this);
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.etClaimDateTime)
            {
                // While a gesture on the date field is in progress, the parent may not intercept
                // it. After Up, interception is allowed again. Masking drops the pointer-index
                // bits before the action is compared with Up.
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                var action = e.Action & MotionEventActions.Mask;
                if (action == MotionEventActions.Up)
                {
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                }
            }

            // Returning false leaves the event unconsumed, so the EditText still handles the touch
            // itself.
            return false;
        }
    }
}
