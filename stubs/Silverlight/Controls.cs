// Stand-in for Silverlight's System.Windows.Controls: a MediaElement that decodes nothing (the
// host's part gives its length) and keeps its position by the clock, and plain panels.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class MediaElement : FrameworkElement
    {
        private Uri _Source;
        private TimeSpan _Position;
        private DateTime _PositionSetAt;

        public event RoutedEventHandler MediaOpened;

        public Duration NaturalDuration { get; set; }

        public MediaElementState CurrentState { get; private set; }

        public bool CanPause
        {
            get { return true; }
        }

        public double BufferingProgress { get; set; }

        /// <summary>Setting it opens the media afterwards on the UI thread, as Silverlight does.</summary>
        public Uri Source
        {
            get { return _Source; }
            set
            {
                _Source = value;
                Application.Current.Dispatcher.BeginInvoke(Open);
            }
        }

        /// <summary>While playing it moves on with real time, up to the length.</summary>
        public TimeSpan Position
        {
            get
            {
                if (CurrentState != MediaElementState.Playing)
                    return _Position;
                TimeSpan position = _Position + (DateTime.UtcNow - _PositionSetAt);
                return position < NaturalDuration.TimeSpan ? position : NaturalDuration.TimeSpan;
            }
            set
            {
                _Position = value;
                _PositionSetAt = DateTime.UtcNow;
            }
        }

        // Each state change first fixes the position reached so far.
        public void Play()
        {
            Position = Position;
            CurrentState = MediaElementState.Playing;
        }

        public void Pause()
        {
            Position = Position;
            CurrentState = MediaElementState.Paused;
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            Position = TimeSpan.Zero;
        }

        private void Open()
        {
            Stop();
            if (MediaOpened != null)
                MediaOpened(this, new RoutedEventArgs());
        }
    }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class Grid : Panel
    {
    }
}
