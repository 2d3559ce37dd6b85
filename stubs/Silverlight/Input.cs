// Stand-in for Silverlight's System.Windows.Input mouse events: the click's point is given by the
// host's part.
namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
        private Point _Position;

        public MouseButtonEventArgs(Point position)
        {
            _Position = position;
        }

        /// <summary>The point relative to the element that was clicked.</summary>
        public Point GetPosition(FrameworkElement relativeTo)
        {
            return _Position;
        }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
