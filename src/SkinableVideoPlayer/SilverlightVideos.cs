using System.ServiceModel;
using System;
using SkinableVideoPlayerViewModel.wsSkinableVideoPlayer;

namespace SkinableVideoPlayer
{
    public class SilverlightVideos
    {
        /// <summary>
        /// The handler is attached to a new client for each call and is raised once, when
        /// GetVideosAsync completes.
        /// </summary>
        public static void GetVideos(string BaseWebAddress, EventHandler<GetVideosCompletedEventArgs> eh)
        {
            WebServiceSoapClient webClient = new WebServiceSoapClient();

            BaseWebAddress = string.Format("{0}/{1}", BaseWebAddress, "WebService/WebService.asmx");

            EndpointAddress endpointAddr = new EndpointAddress(BaseWebAddress);
            webClient.Endpoint.Address = endpointAddr;

            webClient.GetVideosCompleted += eh;

            webClient.GetVideosAsync();
        }
    }
}
