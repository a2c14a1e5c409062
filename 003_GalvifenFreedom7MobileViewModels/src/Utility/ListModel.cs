using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using MvvmCross.Base;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// A bindable list (MvvmCross's, with AddRange) that can also raise changes of its own
    /// properties.
    /// </summary>
    public class ListModel<T> : MvvmCross.ViewModels.MvxObservableCollection<T>
    {
        public ListModel()
        {
        }

        public ListModel(IEnumerable<T> collection) : base(collection)
        {
        }

        protected void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(this.GetPropertyNameFromExpression(property)));
        }
    }
}
