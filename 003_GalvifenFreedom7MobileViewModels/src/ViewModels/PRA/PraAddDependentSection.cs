/*
 * A titled section for adding a dependent; it takes its localized title and AddDependentCommand
 * from the wrapped question view model and holds no items when it is built.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class PraAddDependentSection : List<object>, ITitledList
    {
        private PraQuestionViewModel _question;

        public string ListTitle => _question.TextSource.GetText("_MOBILE_ADDDEPENDENT");
        /// <summary>
        /// This section never supplies a page preview title.
        /// </summary>
        public bool HasPagePreviewTitle => false;
        public IMvxCommand AddDependentCommand => _question.AddDependentCommand;

        public PraAddDependentSection(PraQuestionViewModel question)
        {
            _question = question;
        }
    }
}
