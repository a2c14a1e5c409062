/*
 * Keeps a list of items in which at most one item is selected. Each change of selection calls an
 * optional action and makes every item refresh its selected state. Constructors that take items
 * set each item's Collection to this model, while the parameterless and action-only ones start
 * empty. The action, given to a constructor or set later by SetAction, is the hook that owners
 * such as SelectableList use to react to a choice.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public class SelectableListModel<T> : ListModel<T>, ISelectableListModel where T : SelectableItemModel
    {
        T _selected;
        Action<T> _action;

        public bool IsSelected(SelectableItemModel item) => _selected == item;
        public void Select(SelectableItemModel item) => Selected = (T)item;

        public T Selected
        {
            get { return _selected; }
            set
            {
                // Assigning the current value again does nothing. Otherwise the action runs first,
                // then each item is told to re-read IsSelected, and then the Selected change is
                // raised.
                if (_selected != value)
                {
                    _selected = value;
                    _action?.Invoke(value);
                    foreach (var val in this)
                        val.RaiseIsSelectedChanged();
                    RaisePropertyChanged(() => Selected);
                }
            }
        }

        SelectableItemModel ISelectableListModel.Selected => Selected;

        public SelectableListModel() { }
        public SelectableListModel(Action<T> action) { _action = action; }
        public SelectableListModel(IEnumerable<T> enumerable) : base(enumerable) { SetCollectionForItems(this); }
        public SelectableListModel(IEnumerable<T> enumerable, Action<T> action) : base(enumerable) { _action = action; SetCollectionForItems(this); }

        /// <summary>
        /// Starts with the item of that text id selected (a DictionaryItemStringModel), or none.
        /// </summary>
        public SelectableListModel(string selectedId, IEnumerable<T> enumerable) : this(enumerable)
        {
            // Sets the field directly, so neither the action nor any change notification runs. A
            // null selectedId, or items that are not DictionaryItemStringModel, give no selection.
            _selected = this.FirstOrDefault(item => selectedId != null && (item as DictionaryItemStringModel)?.Id == selectedId);
        }

        /// <summary>
        /// With setCollection the item's Collection becomes this model, as for the items the
        /// constructors take; it is not selected.
        /// </summary>
        public void Add(T item, bool setCollection)
        {
            Add(item);
            if (setCollection)
                item.Collection = this;
        }

        public void AddAndSelect(T item)
        {
            Add(item, true);
            Selected = item;
        }

        /// <summary>
        /// Selects the first item that matches; with none, the selection stays.
        /// </summary>
        public void SelectItem(Func<T, bool> predicate)
        {
            var item = this.FirstOrDefault(predicate);
            if (item != null)
                Selected = item;
        }

        /// <summary>
        /// Orders the items in place; the selection stays.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            // Each sorted item is moved in turn to its index. For example, [C, A, B] becomes [A,
            // C, B] at i = 0 and then [A, B, C] at i = 1.
            var sorted = this.ToList();
            sorted.Sort(comparison);
            for (var i = 0; i < sorted.Count; i++)
                Move(IndexOf(sorted[i]), i);
        }

        public void SetAction(Action<T> action)
        {
            _action = action;
        }

        public void SelectDefault()
        {
            // Picks the first item, or null when the list is empty, through the same setter, so
            // the action and notifications run.
            Selected = this.FirstOrDefault();
        }

        private void SetCollectionForItems(ICollection<T> collection)
        {
            foreach (var item in collection)
            {
                item.Collection = this;
            }
        }
    }
} 
