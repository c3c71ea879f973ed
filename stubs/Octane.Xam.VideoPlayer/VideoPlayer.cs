// Stand-in for the Octane.Xam.VideoPlayer plug-in: the VideoPlayer that View/RecipeDetail.xaml shows
// and the VideoSource the recipe's video link becomes. Written from the app's XAML and calls; it
// holds what it is given (source, settings, playing or paused) and draws nothing (playback is a
// platform's).
using System;
using Octane.Xam.VideoPlayer.Events;
using Xamarin.Forms;

namespace Octane.Xam.VideoPlayer.Events
{
    /// <summary>
    /// Raised with the player as sender when it starts or stops playing.
    /// </summary>
    public class VideoPlayerStateChangedEventArgs : EventArgs
    {
    }
}

namespace Octane.Xam.VideoPlayer
{
    /// <summary>
    /// How the video fills the player.
    /// </summary>
    public enum FillMode
    {
        ResizeAspect
    }

    /// <summary>
    /// A video to play.
    /// </summary>
    public abstract class VideoSource
    {
        public static VideoSource FromUri(string uri)
        {
            return new UriVideoSource { Uri = new Uri(uri) };
        }
    }

    /// <summary>
    /// A video at an address.
    /// </summary>
    public class UriVideoSource : VideoSource
    {
        public Uri Uri { get; set; }
    }

    /// <summary>
    /// Holds a video source and whether it plays.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty DisplayControlsProperty =
            BindableProperty.Create(nameof(DisplayControls), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty FillModeProperty =
            BindableProperty.Create(nameof(FillMode), typeof(FillMode), typeof(VideoPlayer), FillMode.ResizeAspect);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        public event EventHandler<VideoPlayerStateChangedEventArgs> PlayerStateChanged;

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        public bool DisplayControls
        {
            get { return (bool)GetValue(DisplayControlsProperty); }
            set { SetValue(DisplayControlsProperty, value); }
        }

        public FillMode FillMode
        {
            get { return (FillMode)GetValue(FillModeProperty); }
            set { SetValue(FillModeProperty, value); }
        }

        public VideoSource Source
        {
            get { return (VideoSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool IsPlaying { get; private set; }

        public void Play()
        {
            SetPlaying(true);
        }

        public void Pause()
        {
            SetPlaying(false);
        }

        void SetPlaying(bool playing)
        {
            if (IsPlaying == playing)
                return;
            IsPlaying = playing;
            PlayerStateChanged?.Invoke(this, new VideoPlayerStateChangedEventArgs());
        }
    }
}
