/*
 * Holds one folder's selectable documents as an expandable list section. The folder id, the name
 * and a document-count label are set once in the constructor.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
   public class AdvanceDocumentListGroup : ListModel<AdvanceSelectDocumentModelWrapper>
    {
        public IMvxLanguageBinder TextSource
        {
            get
            {
                // A new binder is built on every read.
                return new MvxLanguageBinder(null, null);
            }
        }
        public int FolderId { get; set; }
        public string Name { get; set; }
        public string DocCount { get; set; }
        private bool _isExpanded;
        /// <summary>
        /// Raises change notification so the view can expand or collapse the section.
        /// </summary>
        public bool IsExpanded { get { return _isExpanded; } set { _isExpanded = value; RaisePropertyChanged(() => IsExpanded); } }

        public AdvanceDocumentListGroup(IEnumerable<AdvanceSelectDocumentModelWrapper> collection, string folderName, int folderId) : base(collection)
        {
            Name = folderName;
            FolderId = folderId;
            // Counts the sequence once at construction, so three documents give "3 " followed by
            // the localized text. The label does not follow later changes to the list.
            DocCount = $"{collection.Count()} {TextSource.GetText("MOBILE_DOCUMENT_UPLOADED")}";
        }


    }
}
