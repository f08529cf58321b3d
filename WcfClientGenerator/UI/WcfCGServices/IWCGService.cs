namespace WcfClientGenerator.UI.WcfCGServices {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WcfCGServices.IWCGService")]
    public interface IWCGService {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWCGService/GenerateProxies", ReplyAction="http://tempuri.org/IWCGService/GenerateProxiesResponse")]
        GenerationResponse GenerateProxies(GenerationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWCGService/GenerateProxies", ReplyAction="http://tempuri.org/IWCGService/GenerateProxiesResponse")]
        System.IAsyncResult BeginGenerateProxies(GenerationRequest request, System.AsyncCallback callback, object asyncState);
        
        GenerationResponse EndGenerateProxies(System.IAsyncResult result);
    }
}
