// Stand-in for Silverlight's System.Windows.Interop: the plug-in's host, whose full-screen state is
// a plain flag.
namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    public class Content
    {
        public bool IsFullScreen { get; set; }
    }
}
