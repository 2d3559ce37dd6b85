/*
 * A SOAP client for the site's GetVideos operation. GetVideosAsync hands three steps to
 * ClientBase.InvokeAsync: OnBeginGetVideos sends an empty wrapped request, OnEndGetVideos unpacks
 * the response's GetVideosResult into a one-item array, and OnGetVideosCompleted wraps that array,
 * or the error, in GetVideosCompletedEventArgs and raises GetVideosCompleted. InvokeAsync posts
 * that last step through the SynchronizationContext current when the call began, so a call started
 * on the dispatcher's UI thread gets its event there.
 */
namespace SkinableVideoPlayerViewModel.wsSkinableVideoPlayer {
    using System.ServiceModel;
    
    
    /// <summary>
    /// Read as an ArrayOfString element whose items are named "string", the shape the web service
    /// stub writes.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfString", Namespace="http://RalriNo.net/", ItemName="string")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVideos", WrapperNamespace="http://RalriNo.net/", IsWrapped=true)]
    public partial class GetVideosRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetVideosResponse", WrapperNamespace="http://RalriNo.net/", IsWrapped=true)]
    public partial class GetVideosResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://RalriNo.net/", Order=0)]
        public ArrayOfString GetVideosResult;
    }
    
    public partial class GetXapsRequest {
    }
    
    public partial class GetXapsResponse {
    }
    
    public partial class GetVideosCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetVideosCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Throws instead of returning when the call failed or was cancelled, so a handler must
        /// check Error and Cancelled first; results[0] is the list OnEndGetVideos unpacked.
        /// </summary>
        public ArrayOfString Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ArrayOfString)(this.results[0]));
            }
        }
    }
    
    public partial class WebServiceSoapClient : System.ServiceModel.ClientBase<WebServiceSoap> {
        
        public event System.EventHandler<GetVideosCompletedEventArgs> GetVideosCompleted;
        
        // No client config file here: the binding is made in code and the caller sets the address.
        public WebServiceSoapClient() : 
                base(new BasicHttpBinding(), new EndpointAddress("http://localhost/WebService/WebService.asmx")) {
        }
        
        /// <summary>
        /// No user state is passed, so the completed events of overlapping calls cannot be told
        /// apart.
        /// </summary>
        public void GetVideosAsync() {
            base.InvokeAsync(this.OnBeginGetVideos, null, this.OnEndGetVideos, this.OnGetVideosCompleted, null);
        }
        
        private System.IAsyncResult OnBeginGetVideos(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideos(new GetVideosRequest(), callback, asyncState);
        }
        
        private object[] OnEndGetVideos(System.IAsyncResult result) {
            return new object[] { base.Channel.EndGetVideos(result).GetVideosResult };
        }
        
        private void OnGetVideosCompleted(object state) {
            // With no handler attached the result is dropped.
            if ((this.GetVideosCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideosCompleted(this, new GetVideosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
