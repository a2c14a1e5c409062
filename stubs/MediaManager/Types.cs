// Stand-in for MediaManager: the media item, player state and event argument types the app reads.
using System;

namespace MediaManager.Library
{
    public interface IMediaItem
    {
        string MediaUri { get; }
    }

    public class MediaItem : IMediaItem
    {
        public MediaItem(string mediaUri)
        {
            MediaUri = mediaUri;
        }

        public string MediaUri { get; }
    }
}

namespace MediaManager.Player
{
    public enum MediaPlayerState
    {
        Stopped,
        Loading,
        Buffering,
        Playing,
        Paused,
        Failed
    }
}

namespace MediaManager.Playback
{
    using MediaManager.Player;

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(MediaPlayerState state)
        {
            State = state;
        }

        public MediaPlayerState State { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(TimeSpan position)
        {
            Position = position;
        }

        public TimeSpan Position { get; }
    }
}

namespace MediaManager.Media
{
    using MediaManager.Library;

    public class MediaItemEventArgs : EventArgs
    {
        public MediaItemEventArgs(IMediaItem mediaItem)
        {
            MediaItem = mediaItem;
        }

        public IMediaItem MediaItem { get; }
    }

    /// <summary>
    /// Never raised here, since nothing is played; "Exeption" is the name the app reads.
    /// </summary>
    public class MediaItemFailedEventArgs : EventArgs
    {
        public Exception Exeption { get; }
    }
}
