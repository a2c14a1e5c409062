/*
 * Groups the document wrappers of one folder and holds an expandable state plus a count label
 * built once at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class DocumentListGroup : ListModel<DocumentListModelWrapper>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder();

        public string FolderName { get; }

        public string DocCount { get; }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public DocumentListGroup(IEnumerable<DocumentListModelWrapper> collection, string folderName) : base(collection)
        {
            FolderName = folderName;
            // The label is computed only here from the incoming sequence and is never recomputed;
            // for example, three documents give "3 " followed by the localized suffix.
            DocCount = $"{collection.ToList().Count()} {TextSource.GetText("MOBILE_DOCUMENT_UPLOADED")}";
        }
    }
}
