/*
 * Read-only row pairing a fixed question with an answer fetched through getAnswer. Parent and key
 * may be omitted. Clear does nothing because the value belongs to the owner.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class ItemReadCommand<T> : ItemBase
    {
        public override bool IsEditable => false;

        string _question;
        Func<T> _getAnswer;

        /// <summary>
        /// Calls the function on every read, so the view always gets the owner's current value.
        /// </summary>
        public T Answer => _getAnswer();
        public string Question => _question;

        public ItemReadCommand(int groupId, string question, Func<T> getAnswer, IValidatorOwner parent = null, string key = null, string title = null) : base(groupId, title, parent, key)
        {
            _getAnswer = getAnswer;
            _question = question;
        }

        public override void Clear()
        {
        }
    }
}
