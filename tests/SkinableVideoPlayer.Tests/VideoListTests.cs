/*
 * Checks the video list against the web service stub over real HTTP on a free local port, and that
 * the list stays empty when nothing answers there.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SkinableVideoPlayer.Tests
{
    public class VideoListTests
    {
        [Fact]
        public void ListComesFromTheSitesWebService()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            // Written b before a, so the expected order shows the service's sorting.
            File.WriteAllText(Path.Combine(folder, "b.wmv"), "");
            File.WriteAllText(Path.Combine(folder, "a.wmv"), "");
            string site = FreeAddress();
            // The listener's prefix must end in "/".
            HttpListener service = WebService.Program.Start(folder, site + "/");
            try
            {
                Skin skin = new Skin(site, 60);
                Assert.True(skin.Press(skin.ViewModel.GetListOfVideosCommand));

                // The list arrives asynchronously; its first item being selected marks that it has
                // been handled.
                Assert.True(skin.WaitFor(() => skin.ViewModel.SelectedVideoInListProperty == 0));
                Assert.Equal(new[] { "a.wmv", "b.wmv" }, skin.ViewModel.SilverlightVideoList);
                Assert.Equal(new Uri(site + "/Video/a.wmv"), skin.ViewModel.SelectedVideoProperty);
            }
            finally
            {
                service.Stop();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ListStaysAsItWasWhenTheServiceCannotBeReached()
        {
            Skin skin = new Skin(FreeAddress(), 60);

            Assert.True(skin.Press(skin.ViewModel.GetListOfVideosCommand));
            // Gives the failed call time to complete; the empty Run then lets a completion already
            // posted to the UI thread run first.
            Thread.Sleep(1000);
            skin.Run(() => { });

            Assert.Empty(skin.ViewModel.SilverlightVideoList);
            Assert.Equal(-1, skin.ViewModel.SelectedVideoInListProperty);
        }

        private static string FreeAddress()
        {
            // Port 0 lets the system pick a free port, which is read and released for the test to
            // use.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port;
        }
    }
}
