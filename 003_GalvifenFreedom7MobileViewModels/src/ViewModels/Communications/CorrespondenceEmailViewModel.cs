/*
 * Shows one email from a correspondence group. Prepare receives the group and the selected item,
 * works out the neighbouring items and builds a dated "n of m" title. OnCurrentMoveSettingInit
 * then fetches the email's subject, sender, recipients, attachments and body, and sets DataLoaded
 * once everything is filled. The next and previous commands close this view and open a new chat or
 * email view for the neighbouring item with the same group. Each new view computes its own
 * neighbours again.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using MvvmCross.Commands;
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceEmailViewModel : BaseViewModel<Tuple<CorrespondenceListGroup, CorrespondenceListItem>>
    {
        private ICommunicationsService _communicationsService;
        private CorrespondenceListItem _correspondence;
        private CorrespondenceListGroup _group;
        private CorrespondenceListItem _nextCorrespondence;
        private CorrespondenceListItem _previousCorrespondence;
        private IMvxCommand _nextCorrespondenceClick;
        private IMvxCommand _previousCorrespondenceClick;
        private bool _dataLoaded;
        private string _title;
        private DateTimeOffset _startTime;
        private string _name;
        private int _drawableId;
        private string _recipients;
        private string _body;
        private string _subject;
        private string _from;

        public CorrespondenceEmailViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }

        /// <summary>
        /// Returns the localised "CORRESPONDENCE_FROM" text with ": " added as a label suffix.
        /// </summary>
        public string FromTitle
        {
            get { return TextSource.GetText("CORRESPONDENCE_FROM") + ": "; }
        }

        public override void Prepare(Tuple<CorrespondenceListGroup, CorrespondenceListItem> tuple)
        {
            _correspondence = tuple.Item2;
            _group = tuple.Item1;
            InitPreviousAndNext();
            // The date uses local time. For the third item of five, the title reads like "05
            // March, 2021 (3 of 5)", because IndexOf is zero-based and 1 is added.
            this.Title = $"{_correspondence.StartTime.LocalDateTime.ToString("dd MMMM, yyyy")} ({_group.IndexOf(_correspondence) + 1} of {_group.Count})";

        }

        public override async Task Initialize()
        {
            await this.MonitorAppSettings();
        }

        /// <summary>
        /// Both neighbours depend on the position of the selected item in the group. In a group of
        /// 5, index 0 gives no previous item, and index 4 gives no next item.
        /// </summary>
        private void InitPreviousAndNext()
        {
            var currentItemIndex = _group.IndexOf(_correspondence);
            // The second test is enough by itself: for index 4 of 5, index + 1 equals Count, so
            // NextCorrespondence is null.
            if (currentItemIndex >= _group.Count || currentItemIndex + 1 >= _group.Count)
            {
                NextCorrespondence = null;
            }
            else
            {
                NextCorrespondence = _group[currentItemIndex + 1];
            }

            // Returning early at index 0 keeps the group[index - 1] lookup from reading index -1.
            if (currentItemIndex == 0)
            {
                PreviousCorrespondence = null;
                return;
            }

            PreviousCorrespondence = _group[currentItemIndex - 1];
        }

        public CorrespondenceListItem NextCorrespondence
        {
            get => _nextCorrespondence;
            set
            {
                _nextCorrespondence = value;
                RaisePropertyChanged(() => this.NextCorrespondence);
            }
        }

        public CorrespondenceListItem PreviousCorrespondence
        {
            get => _previousCorrespondence;
            set
            {
                _previousCorrespondence = value;
                RaisePropertyChanged(() => this.PreviousCorrespondence);
            }
        }

        /// <summary>
        /// Does nothing when there is no next item. Otherwise it closes this view and opens the
        /// view that matches the item's type. The group is passed along so the new view can compute
        /// its own neighbours.
        /// </summary>
        public IMvxCommand NextCorrespondenceClick
        {
            get
            {
                return this._nextCorrespondenceClick = _nextCorrespondenceClick ?? new MvxCommand(() =>
                {
                    if (NextCorrespondence == null)
                    {
                        return;
                    }
                    var tuple = new Tuple<CorrespondenceListGroup, CorrespondenceListItem>(this._group,
                                this.NextCorrespondence);

                    // Chat items open in CorrespondenceChatViewModel. Every other type opens
                    // another instance of this email view.
                    if (this.NextCorrespondence.CorrespondenceType == CorrespondenceType.Chat)
                    {
                        Navigator.Close(this);
                        Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(tuple);
                    }
                    else
                    {
                        Navigator.Close(this);
                        Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(tuple);
                    }

                });
            }
        }

        /// <summary>
        /// The mirror of NextCorrespondenceClick, using PreviousCorrespondence instead.
        /// </summary>
        public IMvxCommand PrevioustCorrespondenceClick
        {
            get
            {
                return this._previousCorrespondenceClick = _previousCorrespondenceClick ?? new MvxCommand(() =>
                {
                    if (PreviousCorrespondence == null)
                    {
                        return;
                    }
                    var tuple = new Tuple<CorrespondenceListGroup, CorrespondenceListItem>(this._group,
                                this.PreviousCorrespondence);

                    if (this.PreviousCorrespondence.CorrespondenceType == CorrespondenceType.Chat)
                    {
                        Navigator.Close(this);
                        Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(tuple);
                    }
                    else
                    {
                        Navigator.Close(this);
                        Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(tuple);
                    }
                });
            }
        }

        /// <summary>
        /// Nothing here catches exceptions. If any fetch fails, the remaining fields stay unset and
        /// DataLoaded remains false.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            var info = await _communicationsService.GetEmailInfo(cpk.MoveId, _correspondence.Id);
            Subject = info.Subject;
            From = info.Sender.FullName;
            // Joins the addressees' emails with ", ": two addressees A and B give "A, B". An empty
            // addressee list leaves Recipients as "".
            this.Recipients = info.Addressees.Aggregate("", (current, participant) =>
                (string.IsNullOrEmpty(current) ? "" : current + ", ") + participant.Email);
            // Missing attachment images are fetched one at a time into the attachment objects.
            // Attachments that already have data are skipped.
            foreach (var attachment in info.Attachments)
            {
                if (attachment.ImageData == null)
                    attachment.ImageData = await _communicationsService.GetImage(attachment.Url);
            }
            // Plain Body is used first, then BodyHTML, then an empty string, so Body is never
            // null.
            this.Body = info.Body ?? info.BodyHTML ?? "";
            // Set last, so a true value means every field above and every attachment image has
            // been filled.
            DataLoaded = true;
        }
        

        public bool DataLoaded
        {
            get => _dataLoaded;
            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public DateTimeOffset StartTime
        {
            get => _startTime;
            set
            {
                _startTime = value;
                RaisePropertyChanged(() => StartTime);
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public int DrawableId
        {
            get => _drawableId;
            set
            {
                _drawableId = value;
                RaisePropertyChanged(() => DrawableId);
            }
        }

        public string Recipients
        {
            get => _recipients;
            set
            {
                _recipients = value;
                RaisePropertyChanged(() => Recipients);
            }
        }

        public string Body
        {
            get => _body;
            set
            {
                _body = value;
                RaisePropertyChanged(() => Body);
            }
        }

        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;
                RaisePropertyChanged(() => Subject);
            }
        }

        public string From
        {
            get => _from;
            set
            {
                _from = value;
                RaisePropertyChanged(() => From);
            }
        }
    }
}
