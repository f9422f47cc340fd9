#pragma warning disable 1591

namespace DalbeLia.NetworkKeystrokeServiceWS {
    
    
    // setKeystroke has no caller in the program, so the members of its request and response bodies
    // are not known; the bodies are left empty.
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class setKeystrokeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="setKeystroke", Namespace="http://keystrokes.example/", Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeRequestBody Body;
        
        public setKeystrokeRequest() {
        }
        
        public setKeystrokeRequest(DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://keystrokes.example/")]
    public partial class setKeystrokeRequestBody {
        
        public setKeystrokeRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class setKeystrokeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="setKeystrokeResponse", Namespace="http://keystrokes.example/", Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeResponseBody Body;
        
        public setKeystrokeResponse() {
        }
        
        public setKeystrokeResponse(DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://keystrokes.example/")]
    public partial class setKeystrokeResponseBody {
        
        public setKeystrokeResponseBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getKeystrokesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getKeystrokes", Namespace="http://keystrokes.example/", Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequestBody Body;
        
        public getKeystrokesRequest() {
        }
        
        public getKeystrokesRequest(DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://keystrokes.example/")]
    public partial class getKeystrokesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.ArrayOfString sessionIDs;
        
        public getKeystrokesRequestBody() {
        }
        
        public getKeystrokesRequestBody(DalbeLia.NetworkKeystrokeServiceWS.ArrayOfString sessionIDs) {
            this.sessionIDs = sessionIDs;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getKeystrokesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="getKeystrokesResponse", Namespace="http://keystrokes.example/", Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesResponseBody Body;
        
        public getKeystrokesResponse() {
        }
        
        public getKeystrokesResponse(DalbeLia.NetworkKeystrokeServiceWS.getKeystrokesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://keystrokes.example/")]
    public partial class getKeystrokesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystroke[] getKeystrokesResult;
        
        public getKeystrokesResponseBody() {
        }
        
        public getKeystrokesResponseBody(DalbeLia.NetworkKeystrokeServiceWS.NetworkKeystroke[] getKeystrokesResult) {
            this.getKeystrokesResult = getKeystrokesResult;
        }
    }
}

#pragma warning restore 1591
