/*
 * Wraps a PredefinedAnswer DTO as a selectable picker item whose visible title is the answer text
 * looked up as a localization key.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PredefinedAnswerModel : SelectableItemModel, IPickerViewItem
    {
        PredefinedAnswer _dto;
        IMvxLanguageBinder _textSource;

        public object AnswerId => _dto.AnswerId;
        /// <summary>
        /// Dots in the DTO text become underscores before lookup, so "A.B" is looked up as "A_B";
        /// Title returns this same text.
        /// </summary>
        public string Text => _textSource.GetText(_dto.Text.Replace('.', '_'));
        public override string Title => Text;

        public PredefinedAnswerModel(PredefinedAnswer dto, IMvxLanguageBinder textSource)
        {
            _dto = dto;
            _textSource = textSource;
        }
    }
}
