/*
 * Loads the current move's claim categories into a selectable list, preselects the category whose
 * id came in through the page parameter, and sends the user's choice through the messenger before
 * closing. Prepare stores the incoming id. OnCurrentMoveSettingInit then uses that id when it
 * builds the list, so the preselection depends on Prepare having run first, as MvvmCross does
 * before Initialize.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Lets the user pick the claim's category among the move's claim categories, starting on the
    /// one passed as ObjId, and publishes the pick as a ClaimSelectCategoriesMessage before
    /// closing.
    /// </summary>
    public class ClaimSelectCategoriesViewModel : BaseViewModel<PageParameter>
    {
        /// <summary>
        /// Id of the category to preselect; 0 when the parameter or its ObjId is missing or is not
        /// an int.
        /// </summary>
        private int _selectedCategoryId;
        private SelectableListModel<DictionaryItemModel> _categories;

        /// <summary>
        /// Resolved from the container on each read; no instance is cached here.
        /// </summary>
        public IClaimService ClaimService => Mvx.IoCProvider.Resolve<IClaimService>();

        public string Title => TextSource.GetText("CLAIMS_CATEGORY");

        public SelectableListModel<DictionaryItemModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        public override void Prepare(PageParameter parameter)
        {
            // `as int?` turns a boxed value of any other type into null, so an ObjId of "5" (a
            // string) gives 0, and then only a category with id 0 gets preselected.
            _selectedCategoryId = parameter?.ObjId as int? ?? 0;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override Task OnCurrentMoveSettingInit() => LaunchServAction(async () =>
        {
            var categories = await ClaimService.GetCategories(cpk.MoveId);
            // Each category keeps its ExpenseCategoryId as the item's Id, which the preselection
            // below and SelectCommand both read.
            Categories = new SelectableListModel<DictionaryItemModel>(categories.Select(c => new DictionaryItemModel(c.ExpenseCategoryId, c.Name)));
            // FirstOrDefault leaves Selected null when no category has the stored id.
            Categories.Selected = Categories.FirstOrDefault(c => c.Id == _selectedCategoryId);
        });

        public IMvxAsyncCommand<DictionaryItemModel> SelectCommand => new MvxAsyncCommand<DictionaryItemModel>(async category =>
        {
            // The message carries only the chosen item's Id, and it is published before the page
            // closes.
            Messenger.Publish(new ClaimSelectCategoriesMessage(this) { CategoryId = category.Id });
            await Navigator.Close(this);
        });

        /// <summary>
        /// Closes without publishing, so no category choice is reported.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
    }
}
