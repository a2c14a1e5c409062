/*
 * Shows a single email from a correspondence group and lets the user step to the neighbouring
 * items without leaving the view. Prepare stores the group. The IsCurrentItem flags on the group's
 * items are the only record of which email is showing. OnCurrentMoveSettingInit hands the base
 * class's cpk value to StartAsync, which loads the flagged item's email and any missing attachment
 * images. The next and previous commands move that flag by one position and then run the load
 * again. Most of the remaining properties simply store a value and raise a change notification.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceDetailViewModel : BaseViewModel<CorrespondenceListGroup>
    {
        private ICommunicationsService _communicationsService;
        private IMvxCommand _nextMessage;
        private IMvxCommand _prevMessage;
        private IMvxCommand _closeBtn;
        private EmailInfo _emailInfo;
        private CorrespondenceListItem _correspondence;
        private CorrespondenceListGroup _correspondenceGroup;
        private CorrespondenceType _correspondenceType;
        private int _itemNumber;
        private string _itemId;
        private string _prevItemId;
        private string _nextItemId;
        private string _title;
        private int _drawableId;
        private DateTimeOffset _startTime;

        private string _name;
        private List<ChatMessage> _messages;
        private string _recipients;
        private string _body;
        private string _subject;
        private string _from;

        public IMvxCommand CloseBtnCommand
        {
            get
            {
                // The close command is built the first time it is read and then cached in the
                // field, so bindings always get the same instance.
                return this._closeBtn = _closeBtn ?? new MvxAsyncCommand(() => Navigator.Close(this));
            }
        }

        public IMvxCommand OpenPreviousMessage
        {
            get
            {
                // The previous-message command is cached like the close command. The id check is a
                // first filter only: it blocks the call when SetPrevItemId has written
                // string.Empty, but a null id gets through, and MoveToPrevMessage then checks the
                // index bound itself.
                return this._prevMessage = _prevMessage ?? new MvxCommand(() =>
                {
                    if (this.PrevItemId != string.Empty) this.MoveToPrevMessage();
                });
            }
        }

        public IMvxCommand OpenNextMessage
        {
            get
            {
                // This mirrors OpenPreviousMessage but uses NextItemId, and MoveToNextMessage
                // checks the upper bound again.
                return this._nextMessage = _nextMessage ?? new MvxCommand(() =>
                {
                    if (this.NextItemId != string.Empty) this.MoveToNextMessage();
                });
            }
        }

        public EmailInfo EmailItem
        {
            get { return _emailInfo; }
            set { _emailInfo = value; RaisePropertyChanged(() => this.EmailItem); }
        }

        public CorrespondenceListItem CorrespondenceItem
        {
            get { return _correspondence; }
            set { _correspondence = value; RaisePropertyChanged(() => this.CorrespondenceItem); }
        }

        /// <summary>
        /// The group passed to Prepare. Its setter raises a change notification for Messages, not
        /// for CorrespondenceGroup.
        /// </summary>
        public CorrespondenceListGroup CorrespondenceGroup
        {
            get { return _correspondenceGroup; }
            set { _correspondenceGroup = value; RaisePropertyChanged(() => this.Messages); }
        }
        public CorrespondenceDetailViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }

        public override void Prepare(CorrespondenceListGroup correspondence)
        {
            CorrespondenceGroup = correspondence;
        }

        public override async Task Initialize()
        {
            await this.MonitorAppSettings();
        }
        /// <summary>
        /// Runs both on the base class's settings hook and after every next or previous move, so
        /// each call reloads whichever item is flagged current at that moment.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            await this.StartAsync(cpk);
        }
        /// <summary>
        /// Any failure ends the load and surfaces the exception message through SetError. For
        /// example, if no item is flagged, FirstOrDefault yields null and reading its Id throws.
        /// Attachments after a failed image fetch are not loaded.
        /// </summary>
        private async Task StartAsync(MoveChooserItem move)
        {

            try
            {
                // The loaded email follows the item the group flags as current.
                this.CorrespondenceItem = this.CorrespondenceGroup.FirstOrDefault(c => c.IsCurrentItem);
                // EmailItem is assigned, and its change raised, before the attachment images are
                // filled in. Images fetched afterwards are written straight into the same
                // Attachment objects.
                this.EmailItem = await _communicationsService.GetEmailInfo(move.MoveId, this.CorrespondenceItem.Id);
                foreach (Attachment att in EmailItem.Attachments)
                {
                    // Only attachments that have no image data are fetched, one at a time in list
                    // order. Images that are already present are reused.
                    if (att.ImageData == null)
                        att.ImageData = await _communicationsService.GetImage(att.Url);
                }
            }
            catch (Exception e)
            {
                SetError(e.Message);
            }
        }

        /// <summary>
        /// Sets PrevItemId to the id just before the flagged item, or to string.Empty when the
        /// flagged item is first (index 0) or no item is flagged (index -1).
        /// </summary>
        private void SetPrevItemId()
        {
            var index = CorrespondenceGroup.ToList().FindIndex(c => c.IsCurrentItem);
            if (index > 0)
            {
                this.PrevItemId = this.CorrespondenceGroup[index - 1].Id;
            }
            else
            {
                this.PrevItemId = string.Empty;
            }
        }

        /// <summary>
        /// Sets NextItemId to the id just after the flagged item, or to string.Empty at the last
        /// index. If no item is flagged, FindIndex returns -1, so the first item's id is used.
        /// </summary>
        private void SetNextItemId()
        {
            var index = CorrespondenceGroup.ToList().FindIndex(c => c.IsCurrentItem);
            if (index < CorrespondenceGroup.Count() - 1)
            {
                this.NextItemId = this.CorrespondenceGroup[index + 1].Id;
            }
            else
            {
                this.NextItemId = string.Empty;
            }
        }

        /// <summary>
        /// Moves the current flag forward by one. In a group of 3 with index 1 flagged, index 2
        /// becomes current and the email reloads. At index 2 nothing happens. With no item flagged
        /// (index -1), the first item becomes current.
        /// </summary>
        private async void MoveToNextMessage()
        {
            var index = CorrespondenceGroup.ToList().FindIndex(c => c.IsCurrentItem);
            if (index < CorrespondenceGroup.Count() - 1)
            {
                // Select is lazy, so the ToList call is what actually runs the lambda. Without it,
                // no flag would be cleared and two items would end up marked current.
                CorrespondenceGroup.Select(c =>
                {
                    c.IsCurrentItem = false;
                    return c;

                }).ToList() ;

                this.CorrespondenceGroup[index + 1].IsCurrentItem = true;

                // The method is async void, so callers cannot await the reload. StartAsync catches
                // its own errors.
                await OnCurrentMoveSettingInit();
            }
        }

        /// <summary>
        /// Moves the current flag back by one. It does nothing when the first item is current or no
        /// item is flagged, because index is then 0 or -1.
        /// </summary>
        private async void MoveToPrevMessage()
        {
            var index = CorrespondenceGroup.ToList().FindIndex(c => c.IsCurrentItem);
            if (index > 0)
            {
                CorrespondenceGroup.Select(c =>
                {
                    c.IsCurrentItem = false;
                    return c;

                }).ToList();

                // The flag can only be set on the neighbour after all flags are cleared, which
                // keeps exactly one item current.
                this.CorrespondenceGroup[index - 1].IsCurrentItem = true;
                await OnCurrentMoveSettingInit();
            }
        }

        public CorrespondenceType CType
        {
            get => _correspondenceType;
            set
            {
                _correspondenceType = value;
                RaisePropertyChanged(() => CType);
            }
        }

        public int ItemNumber
        {
            get => _itemNumber;
            set
            {
                _itemNumber = value;
                RaisePropertyChanged(() => ItemNumber);
            }
        }

        public string ItemId
        {
            get => _itemId;
            set
            {
                _itemId = value;
                RaisePropertyChanged(() => ItemId);
            }
        }
        public string PrevItemId
        {
            get => _prevItemId;
            set
            {
                _prevItemId = value;
                RaisePropertyChanged(() => PrevItemId);
            }
        }
        public string NextItemId
        {
            get => _nextItemId;
            set
            {
                _nextItemId = value;
                RaisePropertyChanged(() => NextItemId);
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


        public int DrawableId
        {
            get => _drawableId;
            set
            {
                _drawableId = value;
                RaisePropertyChanged(() => DrawableId);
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

        /// <summary>
        /// The CorrespondenceGroup setter also raises a change notification for this property.
        /// </summary>
        public List<ChatMessage> Messages
        {
            get => _messages;
            set
            {
                _messages = value;
                RaisePropertyChanged(() => this.Messages);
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
