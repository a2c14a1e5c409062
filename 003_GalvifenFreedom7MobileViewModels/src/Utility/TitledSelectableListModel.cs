/*
 * Puts a title item at index 0, ahead of the given items. The title is an ordinary member: it can
 * be selected and gets this model as its Collection. No item starts selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public class TitledSelectableListModel<T> : SelectableListModel<T> where T : SelectableItemModel
    {
        public TitledSelectableListModel(T title) : base(new[] { title }) { }

        public TitledSelectableListModel(T title, Action<T> action) : base(new[] { title }, action) { }

        public TitledSelectableListModel(T title, IEnumerable<T> enumerable) : base(new[] { title }.Concat(enumerable)) { }

        public TitledSelectableListModel(T title, IEnumerable<T> enumerable, Action<T> action) : base(new[] { title }.Concat(enumerable), action) { }
    }
}
