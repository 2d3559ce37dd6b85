// Stand-in for Silverlight's System.Windows.Media: plain values, nothing is painted.
using System.Windows.Controls;

namespace System.Windows.Media
{
    public enum MediaElementState { Closed, Buffering, Playing, Paused, Stopped }

    public enum Stretch { UniformToFill }

    public class Brush
    {
    }

    public class VideoBrush : Brush
    {
        public Stretch Stretch { get; set; }

        /// <summary>The element whose video this brush paints.</summary>
        public MediaElement Source { get; private set; }

        public void SetSource(MediaElement source)
        {
            Source = source;
        }
    }
}
