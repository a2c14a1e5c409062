/*
 * Pairs a list with a title, an optional command and a page-preview flag. It also offers a ToList
 * overload that builds such a list from any sequence.
 */
using System.Collections.Generic;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public class TitledList<T> : List<T>, ITitledList, IHasTitleAndCommandList
    {
        public string ListTitle { get; }

        public IMvxCommand Command { get; }

        public bool HasPagePreviewTitle { get; }

        public TitledList(IEnumerable<T> collection, string title, IMvxCommand command = null, bool hasPagePreviewTitle = false) : base(collection)
        {
            ListTitle = title;
            Command = command;
            HasPagePreviewTitle = hasPagePreviewTitle;
        }
    }

    public static class TitledListExtension
    {
        public static List<T> ToList<T>(this IEnumerable<T> enumerable, string title, IMvxCommand command = null, bool hasPagePreviewTitle = false)
        {
            // A null sequence gives an empty plain List that carries no title, command or flag.
            if (enumerable != null)
            {
                return new TitledList<T>(enumerable, title, command, hasPagePreviewTitle);
            }

            return new List<T>();
        }
    }
}
