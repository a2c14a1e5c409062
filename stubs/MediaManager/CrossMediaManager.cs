// Stand-in for MediaManager: a player that plays nothing; it writes each request to the log, keeps its queue,
// state and position, and raises the state, position and item events as the calls change them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Playback;
using MediaManager.Player;

namespace MediaManager
{
    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new SilentMediaManager();
    }

    public interface IMediaManager
    {
        MediaPlayerState State { get; }
        IMediaQueue Queue { get; }
        TimeSpan Position { get; }
        TimeSpan Duration { get; }
        TimeSpan Buffered { get; }

        /// <summary>
        /// Null: there is no playback notification.
        /// </summary>
        INotificationManager Notification { get; }

        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        event EventHandler<MediaItemEventArgs> MediaItemChanged;
        event EventHandler<MediaItemFailedEventArgs> MediaItemFailed;

        Task PlayPause();
        Task Stop();
        Task SeekTo(TimeSpan position);
        Task SeekToStart();
    }

    public interface IMediaQueue
    {
        IMediaItem Current { get; }
        void Add(IMediaItem mediaItem);
        void Clear();
    }

    public interface INotificationManager
    {
        void UpdateNotification();
    }

    internal class SilentMediaManager : IMediaManager
    {
        private readonly MediaQueue _queue = new MediaQueue();
        private IMediaItem _playedItem;

        public MediaPlayerState State { get; private set; } = MediaPlayerState.Stopped;
        public IMediaQueue Queue => _queue;
        public TimeSpan Position { get; private set; }
        /// <summary>
        /// Duration and Buffered are fixed at zero in this stub, unlike MediaManager, which reports
        /// the loaded item's length and how much of it has buffered.
        /// </summary>
        public TimeSpan Duration => TimeSpan.Zero;
        public TimeSpan Buffered => TimeSpan.Zero;
        public INotificationManager Notification => null;

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<MediaItemEventArgs> MediaItemChanged;

        /// <summary>
        /// Nothing is loaded, so nothing can fail: handlers are not kept.
        /// </summary>
        public event EventHandler<MediaItemFailedEventArgs> MediaItemFailed
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Pauses while playing; otherwise "plays" the queue's current item, if there is one.
        /// </summary>
        public Task PlayPause()
        {
            if (State == MediaPlayerState.Playing)
            {
                Console.WriteLine("[MediaManager] Pause");
                SetState(MediaPlayerState.Paused);
            }
            else if (_queue.Current != null)
            {
                Console.WriteLine("[MediaManager] Play " + _queue.Current.MediaUri);
                if (_playedItem != _queue.Current)
                {
                    _playedItem = _queue.Current;
                    MediaItemChanged?.Invoke(this, new MediaItemEventArgs(_playedItem));
                }
                SetState(MediaPlayerState.Playing);
            }
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            Console.WriteLine("[MediaManager] Stop");
            Position = TimeSpan.Zero;
            SetState(MediaPlayerState.Stopped);
            return Task.CompletedTask;
        }

        public Task SeekTo(TimeSpan position)
        {
            Console.WriteLine("[MediaManager] SeekTo " + position);
            Position = position < TimeSpan.Zero ? TimeSpan.Zero : position;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(Position));
            return Task.CompletedTask;
        }

        public Task SeekToStart() => SeekTo(TimeSpan.Zero);

        private void SetState(MediaPlayerState state)
        {
            if (State != state)
            {
                State = state;
                StateChanged?.Invoke(this, new StateChangedEventArgs(state));
            }
        }

        private class MediaQueue : IMediaQueue
        {
            private readonly List<IMediaItem> _items = new List<IMediaItem>();

            public IMediaItem Current => _items.Count > 0 ? _items[0] : null;

            public void Add(IMediaItem mediaItem) => _items.Add(mediaItem);

            public void Clear() => _items.Clear();
        }
    }
}
