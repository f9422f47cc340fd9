#pragma warning disable 1591

namespace DalbeLia.NetworkKeystrokeServiceWS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface NetworkKeystrokeServiceSoapChannel : DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap, System.ServiceModel.IClientChannel {
    }
    
    // Only getKeystrokes has an unwrapped method; nothing in the program sends keystrokes. The
    // Task-based operations exist because the contract declares them; they do not work on Mono's
    // WCF client.
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class NetworkKeystrokeServiceSoapClient : System.ServiceModel.ClientBase<DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap>, DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap {
        
        public NetworkKeystrokeServiceSoapClient() {
        }
        
        public NetworkKeystrokeServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NetworkKeystrokeServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NetworkKeystrokeServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NetworkKeystrokeServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeResponse DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap.setKeystroke(DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeRequest request) {
            return base.Channel.setKeystroke(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeResponse> DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap.setKeystrokeAsync(DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeRequest request) {
            return base.Channel.setKeystrokeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesResponse DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap.getKeystrokes(DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequest request) {
            return base.Channel.getKeystrokes(request);
        }
        
        public DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystroke[] getKeystrokes(DalbeLia.NetworkKeystrokeServiceWS.ArrayOfString sessionIDs) {
            DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequest inValue = new DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequest();
            inValue.Body = new DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequestBody();
            inValue.Body.sessionIDs = sessionIDs;
            DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesResponse retVal = ((DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap)(this)).getKeystrokes(inValue);
            return retVal.Body.getKeystrokesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesResponse> DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap.getKeystrokesAsync(DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequest request) {
            return base.Channel.getKeystrokesAsync(request);
        }
    }
}

#pragma warning restore 1591
