/*
 * Turns the category text saved in a claim draft's flow state into the draft state object for that
 * category's claim flow. GetDraftState parses the text into the web model's claim category and
 * picks a DraftState subclass in each case, passing the move id. Nothing is cached, so every call
 * builds a new state. Text that names no category, and a category with no case, both end in an
 * exception.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.FC;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTFS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTLTS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SEE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Utilities;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Vehicle;
using Category = Galvifen.Freedom7.Web.Finance1Models.ClaimCategory;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates
{
    /// <summary>
    /// Holds no state; its one method maps a category to a new draft state.
    /// </summary>
    public static class ClaimFlowHelper
    {
        /// <summary>
        /// A new draft state of the kind that handles the given claim category, as it is saved in
        /// a draft's flow state (its name or its number).
        /// </summary>
        public static DraftState GetDraftState(string category, int moveId)
        {
            // Enum.Parse takes a member name or a number written as text and is case-sensitive. It
            // throws ArgumentNullException on null and ArgumentException on a name that is no
            // member. A number that no member has still parses and falls to the default case.
            switch (Enum.Parse<Category>(category))
            {
                case Category.HHT: return new HHTDraftState(moveId);
                case Category.DIT: return new DITDraftState(moveId);
                // Here the category name and the state's name differ, as they also do for RTLS,
                // IS, US and VE below.
                case Category.ILMTNL: return new MTDDraftState(moveId);
                case Category.RTFS: return new RTFSDraftState(moveId);
                case Category.RTLS: return new RTLTSDraftState(moveId);
                case Category.RTA: return new RTADraftState(moveId);
                case Category.SET: return new SETDraftState(moveId);
                case Category.UAT: return new UATDraftState(moveId);
                case Category.FC: return new FCDraftState(moveId);
                case Category.HP: return new HPDraftState(moveId);
                case Category.HS: return new HSDraftState(moveId);
                // IS and RE are separate categories with separate states.
                case Category.IS: return new REIDraftState(moveId);
                case Category.RE: return new REDraftState(moveId);
                case Category.RTDRA: return new RTDRADraftState(moveId);
                case Category.SEE: return new SEEDraftState(moveId);
                case Category.SS: return new SSDraftState(moveId);
                case Category.TDRA: return new TDRADraftState(moveId);
                case Category.US: return new UtilitiesDraftState(moveId);
                case Category.VE: return new VehicleDraftState(moveId);
                case Category.MG: return new MGDraftState(moveId);
                // Reached by a parsed value that has no case, such as a numeric string that
                // matches no member. The exception carries the parameter name and the raw text.
                default: throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }
    }
}
