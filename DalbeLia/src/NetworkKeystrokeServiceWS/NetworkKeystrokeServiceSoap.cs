namespace DalbeLia.NetworkKeystrokeServiceWS {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://keystrokes.example/", ConfigurationName="NetworkKeystrokeServiceWS.NetworkKeystrokeServiceSoap")]
    public interface NetworkKeystrokeServiceSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (setKeystroke) of message setKeystrokeRequest does not match the default value (setKeystroke1)
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://keystrokes.example/setKeystroke", ReplyAction="*")]
        setKeystrokeResponse setKeystroke(DalbeLia.NetworkKeystrokeServiceWS.setKeystrokeRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://keystrokes.example/setKeystroke", ReplyAction="*")]
        System.Threading.Tasks.Task<setKeystrokeResponse> setKeystrokeAsync(setKeystrokeRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getKeystrokes) of message getKeystrokesRequest does not match the default value (getKeystrokes1)
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://keystrokes.example/getKeystrokes", ReplyAction="*")]
        getKeystrokesResponse getKeystrokes(getKeystrokesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://keystrokes.example/getKeystrokes", ReplyAction="*")]
        System.Threading.Tasks.Task<getKeystrokesResponse> getKeystrokesAsync(getKeystrokesRequest request);
    }
}
