namespace SkinableVideoPlayerViewModel.wsSkinableVideoPlayer {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://RalriNo.net/", ConfigurationName="wsSkinableVideoPlayer.WebServiceSoap")]
    public interface WebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://RalriNo.net/GetVideos", ReplyAction="*")]
        System.IAsyncResult BeginGetVideos(GetVideosRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideosResponse EndGetVideos(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://RalriNo.net/GetXaps", ReplyAction = "*")]
        System.IAsyncResult BeginGetXaps(GetXapsRequest request, System.AsyncCallback callback, object asyncState);

        GetXapsResponse EndGetXaps(System.IAsyncResult result);
    }
}
