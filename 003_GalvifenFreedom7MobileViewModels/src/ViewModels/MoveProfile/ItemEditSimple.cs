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

        public ItemEditSimple(int groupId, string question, bool isEditable, Func<T> getAnswer, Action<T> setAnswer, IValidatorOwner parent, string key = null, string title = null, string extraTitle = null, bool hasTooltip = false, ICommand command = null ,bool isNumeric = false, bool isLessThan50Char = false, bool isForCommand = false) : base(groupId,  title, parent, key)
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

        /// <summary>
        /// The row form of the vehicle sections: rowType is the group, title the question, the
        /// value is read and written through valueFunc and valueAction, and errors come from
        /// propertyedItem under propertyName. commandFunc gives the row's command when it is
        /// called; keyboardType (the platform's input type) and numberOfLine are hints for the
        /// editor, null for its defaults; valueToString and valueFromString turn the answer into
        /// AnswerText and back, ToString and no reading when null.
        /// </summary>
        public ItemEditSimple(int rowType, string title, bool isRequred, Func<T> valueFunc, Action<T> valueAction, IValidatorOwner propertyedItem,
            Func<ICommand> commandFunc, int? keyboardType, int? numberOfLine, bool showErrors, string propertyName = null, bool isEditable = true,
            Func<T, string> valueToString = null, Func<string, T> valueFromString = null)
            : this(rowType, title, isEditable, valueFunc, valueAction, propertyedItem, propertyName, command: commandFunc?.Invoke())
        {
            IsRequired = isRequred;
            KeyboardType = keyboardType;
            NumberOfLine = numberOfLine;
            ShowErrors = showErrors;
            _valueToString = valueToString;
            _valueFromString = valueFromString;
        }

        Func<T, string> _valueToString;
        Func<string, T> _valueFromString;

        public int? KeyboardType { get; }
        public int? NumberOfLine { get; }

        /// <summary>
        /// The row shows its own error text; the vehicle rows leave that to their section.
        /// </summary>
        public bool ShowErrors { get; } = true;

        public string AnswerText
        {
            get => _valueToString != null ? _valueToString(Answer) : Answer?.ToString();
            set
            {
                if (_valueFromString != null)
                    Answer = _valueFromString(value);
            }
        }

        public override void Clear()
        {
            // Goes through the Answer setter so the cleared value is both written back and
            // announced; for reference types this writes null, for numbers zero.
            Answer = default(T);
        }
    }
}
