/*
 * Holds a new-selection flag and an array of selected ids, so they can be passed as one object.
 */
using System.Linq.Expressions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceSelectCategoriesParameter
    {
        public bool IsNew { get; set; }
        public int[] SelectedIds { get; set; }
    }
}
