/*
 * Row over an ObservableCollection that it asks the owner for on every Dicts read, so it always
 * shows the collection currently held there. IsEditable is fixed false.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class ItemEditObservableDicts<T> : ItemBase
    {
        public override bool IsEditable => false;

        Func<ObservableCollection<T>> _getDicts;

        /// <summary>
        /// The function is called each time and its result is not stored, so a replaced collection
        /// appears without rebuilding the row.
        /// </summary>
        public ObservableCollection<T> Dicts => _getDicts();  
        
        public ItemEditObservableDicts(int groupId, bool isEditable, Func<ObservableCollection<T>> getDicts, IValidatorOwner parent, string key, string title = null) : base(groupId, title, parent, key)
        {
            _getDicts = getDicts;
           
        }

        public override void Clear()
        {
            Dicts.First();
        }
    }
}
