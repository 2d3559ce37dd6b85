// Stand-in for Silverlight's System.Windows types: a plain model of the plug-in's application,
// elements and events, with no rendering; the host's part sets what the plug-in would measure.
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>The UI thread that runs posted work, timer ticks and media events.</summary>
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class FrameworkElement
    {
        public double ActualWidth { get; set; }

        public Visibility Visibility { get; set; }

        public event MouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>The host's part: a left click at a point relative to this element.</summary>
        public void RaiseMouseLeftButtonDown(Point position)
        {
            if (MouseLeftButtonDown != null)
                MouseLeftButtonDown(this, new MouseButtonEventArgs(position));
        }
    }

    public enum Visibility { Visible, Collapsed }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
            HasTimeSpan = true;
        }

        /// <summary>False for a length not known yet, as on an element whose media has not opened.</summary>
        public bool HasTimeSpan { get; }

        public TimeSpan TimeSpan { get; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
