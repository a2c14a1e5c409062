using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
     public class ItemEditSimple<T> : ItemBase
    {
        /// <summary>
        /// Set once from the constructor, unlike the read-only rows where it is fixed false.
        /// </summary>
        public override bool IsEditable { get; }

        string _question;
        Func<T> _getAnswer;
        Action<T> _setAnswer;

        ICommand _command;
        
        string _extraTitle;

        bool _hasTooltip;
        bool _isNumeric;
        bool _isLessThan50Char;

        public bool IsNumeric => _isNumeric;
        public bool HasTooltip => _hasTooltip;
        public ICommand Command => _command;
        public bool IsLessThan50Char => _isLessThan50Char;

        public string Question => _question;
        public string ExtraTitle => _extraTitle; 
        public T Answer
        {
            get
            {
                return _getAnswer();
            }
            set
            {
                _setAnswer(value);
                // Change notification is raised only after the setter delegate has stored the
                // value, so bindings re-read the new answer through the getter.
                RaisePropertyChanged(() => Answer);
            }
        }

        public ItemEditSimple(int groupId, string question, bool isEditable, Func<T> getAnswer, Action<T> setAnswer, IValidatorOwner parent, string key = null, string title = null, string extraTitle = null, bool hasTooltip = false, ICommand command = null ,bool isNumeric = false, bool isLessThan50Char = false) : base(groupId,  title, parent, key)
        {
            _question = question;
            IsEditable = isEditable;
            _getAnswer = getAnswer;
            _setAnswer = setAnswer;

            _hasTooltip = hasTooltip;
            _command = command;
            
            _extraTitle = extraTitle;
            _isNumeric = isNumeric;
            _isLessThan50Char = isLessThan50Char;
        }

        public override void Clear()
        {
            // Goes through the Answer setter so the cleared value is both written back and
            // announced; for reference types this writes null, for numbers zero.
            Answer = default(T);
        }
    }
}
