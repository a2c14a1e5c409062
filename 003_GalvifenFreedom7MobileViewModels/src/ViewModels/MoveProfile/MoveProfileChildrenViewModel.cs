/*
 * A plain container that groups the four move profile part view models so they can be passed or
 * set as one object; it holds no logic of its own.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.Localization;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileChildrenViewModel
    {
        public MoveProfileBasicInfoViewModel BasicInfo { get; set; }
        public MoveProfileFamilyDetailsViewModel FamilyDetails { get; set; }
        public MoveProfileMoveDetailsViewModel MoveDetails { get; set; }
        public MoveProfileMiscellaneousViewModel Miscellaneous { get; set; }
    }
}
