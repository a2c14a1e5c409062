/*
 * Read-only text row whose answer is fetched through getAnswer on each read. It can also carry a
 * tooltip flag and an optional command for the view. The short vehicle-section constructor fills
 * only the group, the question and the answer, leaving the tooltip off and the command absent.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class ItemReadSimple : ItemBase
    {
        public override bool IsEditable => false;

        string _question;
        Func<string> _getAnswer;

        ICommand _command;
        
        bool _hasTooltip;
        bool _hasCommand;

        public string Answer => _getAnswer(); 
        public string Question => _question;
        public bool HasTooltip => _hasTooltip;
        public bool HasCommand => _hasCommand;
        public ICommand Command => _command;

        /// <summary>
        /// HasCommand is stored exactly as passed. It is not worked out from whether command is
        /// null, so callers must keep the two in step.
        /// </summary>
        public ItemReadSimple(int groupId, string question, Func<string> getAnswer, IValidatorOwner parent = null, string key = null, string title = null, bool hasTooltip = false,ICommand command = null, bool hasCommand = false) : base(groupId, title, parent, key)
        {
            _getAnswer = getAnswer;
            _question = question;

            _hasTooltip = hasTooltip;
            _hasCommand = hasCommand;
            _command = command;
        }

        /// <summary>
        /// The row form of the vehicle sections: rowType is the group, title the question and
        /// value the answer.
        /// </summary>
        public ItemReadSimple(int rowType, string title, Func<string> value) : this(groupId: rowType, question: title, getAnswer: value)
        {
        }

        /// <summary>
        /// Nothing to reset, because the answer stays with the owner and is only read through
        /// getAnswer.
        /// </summary>
        public override void Clear()
        {
        }
    }
}
