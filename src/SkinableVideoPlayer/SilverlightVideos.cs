using System.ServiceModel;
using System;
using SkinableVideoPlayerViewModel.wsSkinableVideoPlayer;

namespace SkinableVideoPlayer
{
    public class SilverlightVideos
    {
        /// <summary>
        /// The handler is attached to a new client for each call and is raised once, when
        /// GetVideosAsync completes; the client is released after it.
        /// </summary>
        public static void GetVideos(string BaseWebAddress, EventHandler<GetVideosCompletedEventArgs> eh)
        {
            WebServiceSoapClient webClient = new WebServiceSoapClient();

            BaseWebAddress = string.Format("{0}/{1}", BaseWebAddress, "WebService/WebService.asmx");

            EndpointAddress endpointAddr = new EndpointAddress(BaseWebAddress);
            webClient.Endpoint.Address = endpointAddr;

            webClient.GetVideosCompleted += eh;
            // Once it has answered the client is closed, or aborted when the call failed.
            webClient.GetVideosCompleted += delegate(object sender, GetVideosCompletedEventArgs e)
            {
                if (e.Error == null)
                    webClient.Close();
                else
                    webClient.Abort();
            };

            webClient.GetVideosAsync();
        }
    }
}
