/*
 * A text with Start/End index ranges marking which parts are bold. Both classes only carry data
 * and do no range checks.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class PartialBoldModel
    {
        public PartialBoldModel()
        {
        }

        public string Text { get; set; }
        public IEnumerable<BoldSpan> BoldSpans { get; set; }
    }

    public class BoldSpan
    {
        public BoldSpan() { }
        public int Start { get; set; }
        public int End { get; set; }
    }
}
