/*
 * Read-only row listing a collection that is fetched through getDicts on every access. The row
 * keeps nothing to reset, so Clear is empty.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.ObjectModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class ItemReadDicts<T> : ItemBase
    {
        public override bool IsEditable => false;

        Func<ObservableCollection<T>> _getDicts;

        /// <summary>
        /// The result is not cached, so each binding read reflects the owner's current collection.
        /// </summary>
        public ObservableCollection<T> Dicts => _getDicts();

        public ItemReadDicts(int groupId, Func<ObservableCollection<T>> getDicts, IValidatorOwner parent = null, string key = null, string title = null) : base(groupId, title, parent, key)
        {
            _getDicts = getDicts;
        }

        public override void Clear()
        {
        }
    }
}
