/*
 * Wraps a claim list item for binding, exposing its id, name, whether it can be deleted, an
 * expanded flag and an icon id. The label text and delete requests go through the owning
 * ClaimListViewModel. The constructor reads the two static icon ids once, so they must be set
 * before any wrapper is built.
 */
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimItemWrapper : ListModel<object>
    {
        private ClaimListViewModel _viewModel;
        private ClaimListModel _dto;
        private IMvxCommand _deleteClaimCommand;
        
        private MvvmCross.Localization.IMvxLanguageBinder TextSource
        {
            get
            {
                return _viewModel.TextSource;
            }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                // Raises the change notification on every set, even when the value is unchanged.
                RaisePropertyChanged(() => IsExpanded);
            }
        }
        
        public ClaimItemWrapper(ClaimListModel dto, ClaimListViewModel viewModel)
        {
            _dto = dto;
            _viewModel = viewModel;

            // A ClaimId of 0 picks the create icon; any other value, including null, picks the
            // view icon.
            DrawableId = _dto.ClaimId == 0 ? CreateClaimDrawableId : ViewClaimDrawableId;
        }
        public int? ClaimId => _dto.ClaimId;
        public string Name => _dto.Name;
        /// <summary>
        /// Only the Paid status blocks deletion.
        /// </summary>
        public bool CanBeDeleted => _dto.Status != ClaimStatus.Paid;
        public int DrawableId { get; set; }

        public ClaimListModel Item => _dto;

        /// <summary>
        /// Copies Expenses into a list just to count it; ToList throws if Expenses is null.
        /// </summary>
        public bool HasExpense => _dto.Expenses.ToList().Count > 0;

        public static int CreateClaimDrawableId { get; set; }
        public static int ViewClaimDrawableId { get; set; }

        public string ViewOrCreateClaimLabel
        {
            get
            {
                return HasExpense
                    ? TextSource.GetText("_MOBILE_VIEWEXPENSE")
                    : TextSource.GetText("_MOBILE_CREATEEXPENSE");
            }
        }

        /// <summary>
        /// Built on first access and reused afterwards; it passes the claim id to ConfirmDelete.
        /// </summary>
        public IMvxCommand DeleteClaimCommand => _deleteClaimCommand ??
                                                 (_deleteClaimCommand = new MvxCommand(() => { _viewModel.ConfirmDelete(_dto.ClaimId); }));
    }   
}
