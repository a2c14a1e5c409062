/*
 * Edits a from/to date filter for the notification list and sends it back by publishing
 * NotificationFilterMessage. Prepare takes the caller's parameters, or a fresh object when given
 * null, and builds two Item rows whose delegates read and write FromDate and ToDate; both
 * properties write straight into that parameters object. Dates change through the rows' DateF,
 * through the date-picker commands, or through the reset commands. Submit publishes the parameters
 * object and closes the screen; Cancel just closes. Prepare must run before anything reads
 * _filterParameters or Items.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class NotificationsFilterViewModel : BaseViewModel<NotificationFilterParameters>
    {
        /// <summary>
        /// This is the caller's own instance unless the caller passed null, so every edit changes
        /// it in place rather than a copy.
        /// </summary>
        private NotificationFilterParameters _filterParameters;

        public List<Item> Items { get; private set; }

        public NotificationsFilterViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public override void Prepare(NotificationFilterParameters parameters)
        {
            _filterParameters = parameters ?? new NotificationFilterParameters();

            Items = new List<Item>
            {
                new Item(this)
                {
                    Title = TextSource.GetText("CORRESPONDENCE_FROM"),
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () => FromDate?.DateTime ?? DateTime.Now,
                    SetDateAction = s =>
                    {
                        // A DateTime with Utc kind gets a zero offset; a Local or Unspecified one
                        // gets the device's local offset.
                        FromDate = s == null
                            ? (DateTimeOffset?) null
                            : new DateTimeOffset(s.GetValueOrDefault());
                    }
                },
                new Item(this)
                {
                    Title = TextSource.GetText("CORRESPONDENCE_TO"),
                    Text = TextSource.GetText("_MOBILE_MMDDYYYY"),
                    GetDate = () => ToDate?.DateTime ?? DateTime.Now,
                    SetDateAction = s =>
                    {
                        // Converts the same way as the From row: a null input clears ToDate.
                        ToDate = s == null ? (DateTimeOffset?)null : new DateTimeOffset(s.GetValueOrDefault());
                    },
                }
            };



        }

        public string Title => TextSource.GetText("_MOBILE_FILTER");

        public DateTimeOffset? FromDate
        {
            get => _filterParameters.FromDate;
            set
            {
                _filterParameters.FromDate = value;
                RaisePropertyChanged(() => FromDate);
            }
        }
        public DateTimeOffset? ToDate
        {
            get => _filterParameters.ToDate;
            set
            {
                _filterParameters.ToDate = value;
                RaisePropertyChanged(() => ToDate);
            }
        }

        /// <summary>
        /// ToUpper uses the current culture's casing rules.
        /// </summary>
        public string Date => TextSource.GetText("_MOBILE_DATE").ToUpper();

        private IMvxCommand _resetDatesFilter;
        private IMvxCommand _resetDatesFilteriOS;
        /// <summary>
        /// Clears only the two properties; the rows get no DateF change notice, so bound row views
        /// keep showing their old dates until they read again.
        /// </summary>
        public IMvxCommand ResetFilterCommand => _resetDatesFilter ??
                                            (_resetDatesFilter = new MvxCommand(() =>
                                            {
                                                FromDate = null;
                                                ToDate = null;
                                            }));

        /// <summary>
        /// Cached in its own field, so it does not depend on whether ResetFilterCommand was read first.
        /// </summary>
        public IMvxCommand ResetDatesFilteriOS => _resetDatesFilteriOS ??
                                                  (_resetDatesFilteriOS = new MvxCommand(() =>
                                                  {
                                                      FromDate = null;
                                                      ToDate = null;
                                                      // TrueForAll works here as a loop: the lambda always
                                                      // returns true, so Clear runs on every row. Each
                                                      // Clear also raises DateF, so the row views re-read
                                                      // the now-null dates.
                                                      Items.TrueForAll(s =>
                                                      {
                                                          s.Clear();
                                                          return true;
                                                      });
                                                  }));

        private IMvxCommand _setFromDateCommand;
        public IMvxCommand SetFromDateCommand => _setFromDateCommand ??
                                                 (_setFromDateCommand = new MvxCommand(() =>
                                                 {
                                                     // The chosen date is written to FromDate; the second
                                                     // callback sets it to null.
                                                     _dialogService.ShowDatePicker(FromDate, null, null,
                                                         date =>
                                                         {
                                                             FromDate = date;
                                                         },
                                                         () => { FromDate = null; });
                                                 }));

        private IMvxCommand _setToDateCommand;

        public IMvxCommand SetToDateCommand => _setToDateCommand ??
                                               (_setToDateCommand = new MvxCommand(() =>
                                               {
                                                   // Same as the From picker: the chosen date sets
                                                   // ToDate and the second callback clears it.
                                                   _dialogService.ShowDatePicker(ToDate, null, null,
                                                       date =>
                                                       {
                                                           ToDate = date;
                                                       },
                                                      () => { ToDate = null; });
                                               }));

        private IMvxCommand _submitCommand;
        /// <summary>
        /// Publishes before closing so the list's subscriber receives the parameters. The message
        /// carries the same object this screen edited, not a copy. The async lambda runs as async
        /// void inside MvxCommand.
        /// </summary>
        public IMvxCommand SubmitCommand => _submitCommand ??
                                            (_submitCommand = new MvxCommand(async () =>
                                            {
                                                Messenger.Publish(new NotificationFilterMessage(this) 
                                                {  Parameters = _filterParameters });       

                                                await Navigator.Close(this);
                                            }));

        private IMvxCommand _iosSubmitCommand;
        /// <summary>
        /// Does the same as SubmitCommand but is cached in its own field.
        /// </summary>
        public IMvxCommand IosSubmitCommand => _iosSubmitCommand ??
                                            (_iosSubmitCommand = new MvxCommand(async () =>
                                            {
                                                Messenger.Publish(new NotificationFilterMessage(this) { Parameters = _filterParameters });

                                                await Navigator.Close(this);
                                            }));

        private IMvxCommand _cancelCommand;
        /// <summary>
        /// Assigned in the constructor and used by both date-picker commands.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Closes without publishing. Edits already written into the parameters object stay in it.
        /// </summary>
        public IMvxCommand CancelCommand => _cancelCommand ??
                                            (_cancelCommand = new MvxCommand(async () =>
                                            {
                                                await Navigator.Close(this);
                                            }));

        /// <summary>
        /// A row that stores no date of its own; every read and write of DateF goes through the
        /// GetDate and SetDateAction delegates that Prepare supplies.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private readonly NotificationsFilterViewModel _parent;
            private string _hint;
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDateAction;
            public string Key;
            public string Text { get; set; }
            public bool IsEditable => true;
            public string Title
            {
                get => _hint;
                set => SetProperty(ref _hint, value);
            }

            /// <summary>
            /// The getter calls GetDate without a null check, so a row needs GetDate set before it
            /// is read; the setter skips a missing SetDateAction. Raising DateF after the write
            /// makes the view read the value back through GetDate, which shows the current time
            /// when the date was cleared.
            /// </summary>
            public DateTime? DateF
            {
                get => GetDate();
                set
                {
                    SetDateAction?.Invoke(value);
                    RaisePropertyChanged(() => DateF);
                }
            }

            public Item(NotificationsFilterViewModel parent) : base(false)
            {
                _parent = parent;
            }

            /// <summary>
            /// Sets DateF to null, which clears the bound property and notifies the row's view.
            /// </summary>
            public void Clear()
            {
                DateF = null;
            }
        }
    }
}
