/*
 * Dictionary that raises PropertyChanged for the indexer and Count after a set, an Add, a Remove
 * that removed something, or a Clear. The members hide the base ones with new rather than
 * overriding them. A call made through a Dictionary or IDictionary reference therefore runs the
 * base method and raises nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// A dictionary that tells bindings when its entries change (as "Item[]" and "Count").
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public new TValue this[TKey key]
        {
            get => base[key];
            set
            {
                base[key] = value;
                // A set raises both events even when the key already held an equal value.
                OnChanged();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            // A duplicate key makes base.Add throw before OnChanged, so a failed add raises
            // nothing.
            base.Add(key, value);
            OnChanged();
        }

        public new bool Remove(TKey key)
        {
            var removed = base.Remove(key);
            if (removed)
            {
                OnChanged();
            }
            return removed;
        }

        public new void Clear()
        {
            base.Clear();
            // Clearing an empty dictionary still raises both events.
            OnChanged();
        }

        private void OnChanged()
        {
            // "Item[]" is the property name that bindings use for an indexer, so every bound key
            // is read again.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }
    }
}
