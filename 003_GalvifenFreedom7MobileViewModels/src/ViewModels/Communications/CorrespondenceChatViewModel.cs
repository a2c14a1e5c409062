/*
 * Shows one chat correspondence from a group and lets the user step to its neighbours. Prepare
 * receives the group and the selected item, works out the previous and next entries and builds the
 * header. Each time the view appears, MonitorAppSettings is awaited, and OnCurrentMoveSettingInit
 * stores the current move and loads the chat's messages in time order. The next and previous
 * commands close this screen and open the neighbour in this view model or in
 * CorrespondenceEmailViewModel, depending on its type, passing the same group along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceChatViewModel : BaseViewModel<Tuple<CorrespondenceListGroup, CorrespondenceListItem>>
    {
        public CorrespondenceChatViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }

        public override void Prepare(Tuple<CorrespondenceListGroup, CorrespondenceListItem> tuple)
        {
            _correspondence = tuple.Item2;
            _group = tuple.Item1;
            InitPreviousAndNext();
            // The position shown is one-based: the item at index 2 of a five-item group gives "(3
            // of 5)". The date is formatted with the current culture, so the month name follows
            // it.
            Title = $"{_correspondence.StartTime.LocalDateTime.ToString("dd MMMM, yyyy")} ({_group.IndexOf(_correspondence) + 1} of {_group.Count})";
            // The local DateTime converts implicitly back to a DateTimeOffset carrying the local
            // offset.
            StartTime = _correspondence.StartTime.LocalDateTime;
            Name = _correspondence.Name;
        }

        public async override void ViewAppearing()
        {
            base.ViewAppearing();
            // Runs on every appearance, not only the first, so returning to this screen reloads
            // the messages through OnCurrentMoveSettingInit.
            await MonitorAppSettings();
        }

        protected  override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        public async Task RefreshData()
        {
            // Needs both _currentMove from OnCurrentMoveSettingInit and _correspondence from
            // Prepare, so it must not run before either.
            var messages = await _communicationsService.GetChatMessages(_currentMove.MoveId, _correspondence.Id);
            // Messages are sorted oldest first and the list is replaced whole, so a single change
            // notification refreshes the view.
            var msg = messages
                    .OrderBy(s => s.Time)
                    .ToList();
            
            Messages = msg;
        }

        private void InitPreviousAndNext()
        {
            var idx = _group.IndexOf(_correspondence);
            // A next entry exists only when idx + 1 is below Count; in a three-item group, index 0
            // gets index 1 as next and index 2 gets none.
            if (idx < _group.Count && idx + 1 < _group.Count)
            {
                NextCorrespondence = _group[idx + 1];
            }
            else
            {
                NextCorrespondence = null;
            }
            // The first item has no previous entry; any later index takes the item just before it.
            if (idx == 0)
            {
                PreviousCorrespondence = null;
            }
            else
            {
                PreviousCorrespondence = _group[idx - 1];
            }
        }

        public CorrespondenceListItem NextCorrespondence
        {
            get => _nextCorrespondence;
            // The setter raises a change notification on every assignment, even when the value is
            // the same.
            set { _nextCorrespondence = value; RaisePropertyChanged(() => NextCorrespondence); }
        }

        public CorrespondenceListItem PreviousCorrespondence
        {
            get => _previousCorrespondence;
            set { _previousCorrespondence = value; RaisePropertyChanged(() => PreviousCorrespondence); }
        }

        public IMvxCommand NextCorrespondenceClick
        {
            // Built on first read and cached; a null neighbour makes the tap a no-op.
            get => _nextCorrespondenceClick ?? (_nextCorrespondenceClick = new MvxCommand(() =>
            {
                if (NextCorrespondence == null)
                {
                    return;
                }
                var item = new Tuple<CorrespondenceListGroup, CorrespondenceListItem>(_group, NextCorrespondence);
                if (NextCorrespondence.CorrespondenceType == CorrespondenceType.Chat)
                {
                    // This screen is closed before the neighbour opens, so stepping through the
                    // group replaces the screen instead of stacking screens.
                    Navigator.Close(this);
                    Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(item);
                }
                else
                {
                    Navigator.Close(this);
                    Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(item);
                }
            }
         ));
        }

        public IMvxCommand PrevioustCorrespondenceClick
        {
            get => _previousCorrespondenceClick ?? (_previousCorrespondenceClick = new MvxCommand(() =>
            {
                if (PreviousCorrespondence == null)
                {
                    return;
                }
                var item = new Tuple<CorrespondenceListGroup, CorrespondenceListItem>(_group, PreviousCorrespondence);
                if (PreviousCorrespondence.CorrespondenceType == CorrespondenceType.Chat)
                {
                    Navigator.Close(this);
                    Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(item);
                }
                else
                {
                    Navigator.Close(this);
                    Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(item);
                }
            }
         ));
        }


        ICommunicationsService _communicationsService;
        CorrespondenceListItem _correspondence;
        CorrespondenceListGroup _group;
        MoveChooserItem _currentMove;
        CorrespondenceListItem _nextCorrespondence;
        CorrespondenceListItem _previousCorrespondence;
        IMvxCommand _nextCorrespondenceClick;
        IMvxCommand _previousCorrespondenceClick;

        string _title;
        public string Title
        {
            get => _title;
            set { _title = value; RaisePropertyChanged(() => Title); }
        }
        int _drawableId  ;
        public int DrawableId
        {
            get => _drawableId;
            set { _drawableId = value; RaisePropertyChanged(() => DrawableId); }
        }
        DateTimeOffset _startTime;
        public DateTimeOffset StartTime
        {
            get => _startTime;
            set { _startTime = value; RaisePropertyChanged(() => StartTime); }
        }
        string _name;
        public string Name
        {
            get => _name;
            set { _name = value; RaisePropertyChanged(() => Name); }
        }
        List<ChatMessage> _messages;
        public List<ChatMessage> Messages
        {
            get => _messages;
            set { _messages = value; RaisePropertyChanged(() => Messages); }
        }
        bool _messagesLoaded;
        public bool MessagesLoaded
        {
            get => _messagesLoaded;
            set { _messagesLoaded = value; RaisePropertyChanged(() => MessagesLoaded); }
        }
    }
}
