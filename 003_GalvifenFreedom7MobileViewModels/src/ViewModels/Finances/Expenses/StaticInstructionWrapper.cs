/*
 * Wraps one piece of a dynamic field's instruction text as either plain text or a link. Clicking a
 * link calls back into the parent row, which opens the document list, the travel directive page or
 * the move profile, depending on the link type.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class StaticInstructionWrapper
    {
        private readonly DynamicFieldDetailsWrapper _parent;
        private readonly StaticInstructionItem _dto;
        public StaticInstructionWrapper(DynamicFieldDetailsWrapper parent, StaticInstructionItem dto)
        {
            _parent = parent;
            _dto = dto;

            // For the "mealVerbiage" field, a Documents link is changed on the copied item so that
            // it opens the travel directive page instead.
            if (_parent.DynamicFieldInfo.FieldName == "mealVerbiage")
            {
                if (_dto.LinkType == LinkType.Documents)
                {
                    _dto.LinkType = LinkType.NJCTravelDirective;
                }
            }
        }

        public string Value => _dto.Value;

        public bool IsText => _dto.Type == StaticInstructionType.Text;

        private IMvxAsyncCommand _itemClickCommand;
        public IMvxCommand ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand(async () =>
        {
            // Plain text pieces ignore clicks.
            if (_dto.Type != StaticInstructionType.Link)
            {
                return;
            }

            if (_dto.LinkType == LinkType.Documents)
            {
                await _parent.NavigateToDocument();
            }
            else if (_dto.LinkType == LinkType.NJCTravelDirective)
            {
                _parent.NavigateToNJCTravelDirective();
            }
            else
            {
                // Any other link type opens the move profile, with Parameter read as the one-based
                // tab to select.
                await _parent.NavigateToMoveProfile(_dto.Parameter);
            }
        }));
    }
}
