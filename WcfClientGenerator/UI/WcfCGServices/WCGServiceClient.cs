/*
 * Client for the IWCGService proxy-generation operation, with three ways to call it over one
 * channel: a blocking call, a Begin/End pair and the event-based GenerateProxiesAsync. Each public
 * method packs Arguments and RequestData into a GenerationRequest. It then calls the explicit
 * IWCGService member that forwards to base.Channel, and it unwraps ResponseData from the
 * GenerationResponse. The event path hands ClientBase.InvokeAsync three cached delegates, which
 * route through OnBeginGenerateProxies and OnEndGenerateProxies and then raise
 * GenerateProxiesCompleted. Warning 1591 for missing XML comments is off for this file and
 * restored at its end.
 */
#pragma warning disable 1591

namespace WcfClientGenerator.UI.WcfCGServices {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WCGServiceClient : System.ServiceModel.ClientBase<IWCGService>, IWCGService {
        
        /// <summary>
        /// Set on the first GenerateProxiesAsync call and reused after that; InvokeAsync calls it
        /// with the object array holding Arguments and RequestData.
        /// </summary>
        private System.ServiceModel.ClientBase<IWCGService>.BeginOperationDelegate onBeginGenerateProxiesDelegate;
        
        private System.ServiceModel.ClientBase<IWCGService>.EndOperationDelegate onEndGenerateProxiesDelegate;
        
        /// <summary>
        /// InvokeAsync calls this when the operation ends, passing an InvokeAsyncCompletedEventArgs
        /// as the state object.
        /// </summary>
        private System.Threading.SendOrPostCallback onGenerateProxiesCompletedDelegate;
        
        public WCGServiceClient() {
        }
        
        public WCGServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WCGServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WCGServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WCGServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Occurs when the GenerateProxies operation has completed.
        /// </summary>
        public event System.EventHandler<GenerateProxiesCompletedEventArgs> GenerateProxiesCompleted;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        WcfClientGenerator.UI.WcfCGServices.GenerationResponse WcfClientGenerator.UI.WcfCGServices.IWCGService.GenerateProxies(WcfClientGenerator.UI.WcfCGServices.GenerationRequest request) {
            // The public synchronous overload reaches the channel only through this explicit
            // member.
            return base.Channel.GenerateProxies(request);
        }
        
        public System.IO.Stream GenerateProxies(WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments, System.IO.Stream RequestData) {
            WcfClientGenerator.UI.WcfCGServices.GenerationRequest inValue = new WcfClientGenerator.UI.WcfCGServices.GenerationRequest();
            inValue.Arguments = Arguments;
            inValue.RequestData = RequestData;
            // Casting this to the interface picks the explicit implementation, not the public
            // overload with the same name, so the call does not recurse.
            WcfClientGenerator.UI.WcfCGServices.GenerationResponse retVal = ((WcfClientGenerator.UI.WcfCGServices.IWCGService)(this)).GenerateProxies(inValue);
            // The caller gets the response stream itself, not the GenerationResponse wrapper.
            return retVal.ResponseData;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WcfClientGenerator.UI.WcfCGServices.IWCGService.BeginGenerateProxies(WcfClientGenerator.UI.WcfCGServices.GenerationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGenerateProxies(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGenerateProxies(WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments, System.IO.Stream RequestData, System.AsyncCallback callback, object asyncState) {
            WcfClientGenerator.UI.WcfCGServices.GenerationRequest inValue = new WcfClientGenerator.UI.WcfCGServices.GenerationRequest();
            inValue.Arguments = Arguments;
            inValue.RequestData = RequestData;
            // The callback and asyncState pass through unchanged, so EndGenerateProxies must be
            // given the IAsyncResult returned here.
            return ((WcfClientGenerator.UI.WcfCGServices.IWCGService)(this)).BeginGenerateProxies(inValue, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        WcfClientGenerator.UI.WcfCGServices.GenerationResponse WcfClientGenerator.UI.WcfCGServices.IWCGService.EndGenerateProxies(System.IAsyncResult result) {
            return base.Channel.EndGenerateProxies(result);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndGenerateProxies(System.IAsyncResult result) {
            // Unwraps ResponseData the same way the synchronous overload does.
            WcfClientGenerator.UI.WcfCGServices.GenerationResponse retVal = ((WcfClientGenerator.UI.WcfCGServices.IWCGService)(this)).EndGenerateProxies(result);
            return retVal.ResponseData;
        }
        
        private System.IAsyncResult OnBeginGenerateProxies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index order must match the array built in GenerateProxiesAsync, with Arguments at 0
            // and RequestData at 1; swapping them would make these casts fail.
            WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments = ((WcfClientGenerator.UI.WcfCGServices.GenerationArguments)(inValues[0]));
            System.IO.Stream RequestData = ((System.IO.Stream)(inValues[1]));
            return this.BeginGenerateProxies(Arguments, RequestData, callback, asyncState);
        }
        
        private object[] OnEndGenerateProxies(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndGenerateProxies(result);
            // The one-element array becomes e.Results in the completion callback.
            return new object[] {
                    retVal};
        }
        
        private void OnGenerateProxiesCompleted(object state) {
            // With no subscriber the outcome, including any error, is dropped.
            if ((this.GenerateProxiesCompleted != null)) {
                System.ServiceModel.ClientBase<IWCGService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IWCGService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the array from OnEndGenerateProxies, and Error, Cancelled and
                // UserState are passed on unchanged.
                this.GenerateProxiesCompleted(this, new GenerateProxiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GenerateProxiesAsync(WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments, System.IO.Stream RequestData) {
            // Passes a null user state, so UserState in the completed event is null.
            this.GenerateProxiesAsync(Arguments, RequestData, null);
        }
        
        public void GenerateProxiesAsync(WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments, System.IO.Stream RequestData, object userState) {
            // Each delegate is built on the first call and kept for later calls on this client.
            if ((this.onBeginGenerateProxiesDelegate == null)) {
                this.onBeginGenerateProxiesDelegate = new System.ServiceModel.ClientBase<IWCGService>.BeginOperationDelegate(this.OnBeginGenerateProxies);
            }
            if ((this.onEndGenerateProxiesDelegate == null)) {
                this.onEndGenerateProxiesDelegate = new System.ServiceModel.ClientBase<IWCGService>.EndOperationDelegate(this.OnEndGenerateProxies);
            }
            if ((this.onGenerateProxiesCompletedDelegate == null)) {
                this.onGenerateProxiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGenerateProxiesCompleted);
            }
            // InvokeAsync runs the begin delegate and later the end delegate, then calls the
            // completion callback with the results and userState; this method returns without
            // waiting for the reply.
            base.InvokeAsync(this.onBeginGenerateProxiesDelegate, new object[] {
                        Arguments,
                        RequestData}, this.onEndGenerateProxiesDelegate, this.onGenerateProxiesCompletedDelegate, userState);
        }
    }
}
#pragma warning restore 1591
