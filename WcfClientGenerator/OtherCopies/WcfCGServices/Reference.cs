namespace WcfClientGenerator.UI.WcfCGServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GenerationArguments", Namespace="http://schemas.datacontract.org/2004/07/WcfCGServices.Contracts.Data")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GenerationArguments : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AsyncContractsFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AsyncProxiesFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AsyncProxiesNeededField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientBaseNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContractsAssemblyFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ServiceContractsNamespaceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SpecificUsingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SyncContractsFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SyncProxiesFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SyncProxiesNeededField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AsyncContractsFileName {
            get {
                return this.AsyncContractsFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AsyncContractsFileNameField, value) != true)) {
                    this.AsyncContractsFileNameField = value;
                    this.RaisePropertyChanged("AsyncContractsFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AsyncProxiesFileName {
            get {
                return this.AsyncProxiesFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AsyncProxiesFileNameField, value) != true)) {
                    this.AsyncProxiesFileNameField = value;
                    this.RaisePropertyChanged("AsyncProxiesFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AsyncProxiesNeeded {
            get {
                return this.AsyncProxiesNeededField;
            }
            set {
                if ((this.AsyncProxiesNeededField.Equals(value) != true)) {
                    this.AsyncProxiesNeededField = value;
                    this.RaisePropertyChanged("AsyncProxiesNeeded");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientBaseName {
            get {
                return this.ClientBaseNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientBaseNameField, value) != true)) {
                    this.ClientBaseNameField = value;
                    this.RaisePropertyChanged("ClientBaseName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContractsAssemblyFileName {
            get {
                return this.ContractsAssemblyFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ContractsAssemblyFileNameField, value) != true)) {
                    this.ContractsAssemblyFileNameField = value;
                    this.RaisePropertyChanged("ContractsAssemblyFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceContractsNamespace {
            get {
                return this.ServiceContractsNamespaceField;
            }
            set {
                if ((object.ReferenceEquals(this.ServiceContractsNamespaceField, value) != true)) {
                    this.ServiceContractsNamespaceField = value;
                    this.RaisePropertyChanged("ServiceContractsNamespace");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecificUsings {
            get {
                return this.SpecificUsingsField;
            }
            set {
                if ((object.ReferenceEquals(this.SpecificUsingsField, value) != true)) {
                    this.SpecificUsingsField = value;
                    this.RaisePropertyChanged("SpecificUsings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SyncContractsFileName {
            get {
                return this.SyncContractsFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SyncContractsFileNameField, value) != true)) {
                    this.SyncContractsFileNameField = value;
                    this.RaisePropertyChanged("SyncContractsFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SyncProxiesFileName {
            get {
                return this.SyncProxiesFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SyncProxiesFileNameField, value) != true)) {
                    this.SyncProxiesFileNameField = value;
                    this.RaisePropertyChanged("SyncProxiesFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SyncProxiesNeeded {
            get {
                return this.SyncProxiesNeededField;
            }
            set {
                if ((this.SyncProxiesNeededField.Equals(value) != true)) {
                    this.SyncProxiesNeededField = value;
                    this.RaisePropertyChanged("SyncProxiesNeeded");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
namespace WcfClientGenerator.UI.WcfCGServices {
    using System.ServiceModel;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GenerationRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GenerationRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream RequestData;
        
        public GenerationRequest() {
        }
        
        public GenerationRequest(WcfClientGenerator.UI.WcfCGServices.GenerationArguments Arguments, System.IO.Stream RequestData) {
            this.Arguments = Arguments;
            this.RequestData = RequestData;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GenerationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GenerationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream ResponseData;
        
        public GenerationResponse() {
        }
        
        public GenerationResponse(System.IO.Stream ResponseData) {
            this.ResponseData = ResponseData;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GenerateProxiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GenerateProxiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public System.IO.Stream Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.IO.Stream)(this.results[0]));
            }
        }
    }
}
