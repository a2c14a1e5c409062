using System.Collections.Generic;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.Comparers
{
    /// <summary>
    /// Orders expense types as the trip goes: travel to the destination, then to and from the
    /// carrier, then on site, then every other expense; within a stage by the type's number, so a
    /// type added later (TO_CARRIER_RENTAL) still sits with its stage.
    /// </summary>
    public class ExpenseTypeComparer : IComparer<ExpenseType>
    {
        private static readonly string[] Stages = { "TO_DESTINATION_", "TO_CARRIER_", "ON_SITE_" };

        public int Compare(ExpenseType x, ExpenseType y)
        {
            var byStage = Stage(x).CompareTo(Stage(y));
            return byStage != 0 ? byStage : ((int)x).CompareTo((int)y);
        }

        private static int Stage(ExpenseType type)
        {
            var name = type.ToString();
            for (var i = 0; i < Stages.Length; i++)
            {
                if (name.StartsWith(Stages[i]))
                {
                    return i;
                }
            }
            return Stages.Length;
        }
    }
}
