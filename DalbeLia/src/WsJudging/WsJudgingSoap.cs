#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://judging.example/", ConfigurationName="WsJudging.WsJudgingSoap")]
    public interface WsJudgingSoap {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/DeleteJudgeUsageLogOnServer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteJudgeUsageLogOnServer(string xferKey, string judgeUsageLogID);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/GetJudgesByOrgName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.Judge[] GetJudgesByOrgName(string xferKey, string orgName);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/GetContestRemoteInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.ContestRemoteInfo GetContestRemoteInfo(string xferKey, string contestID);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/getAllScores", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.RemotePictureScore[] getAllScores(string xferKey, string contestID);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/SaveContestRemoteInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveContestRemoteInfo(string xferKey, DalbeLia.WsJudging.ContestRemoteInfo info);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/getRemoteJudgingPictureIDs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("string")]
        DalbeLia.WsJudging.ArrayOfString getRemoteJudgingPictureIDs(string xferKey, string contestID);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/postRemoteJudgingPictureBytes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void postRemoteJudgingPictureBytes(string xferKey, string contestID, string pictureID, string title, byte[] bytes);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/deleteRemoteJudgingContest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void deleteRemoteJudgingContest(string xferKey, string contestID);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/GetAllContestRemoteInfos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.ContestRemoteInfo[] GetAllContestRemoteInfos(string xferKey);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/getAllContestRemoteFolders", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("string")]
        DalbeLia.WsJudging.ArrayOfString getAllContestRemoteFolders(string xferKey);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/getAllRemotePictureFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.RemotePictureFile[] getAllRemotePictureFiles(string xferKey);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/GetJudgeFromUserProfilesByEmail", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.Judge GetJudgeFromUserProfilesByEmail(string xferKey, string email);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/GetJudge", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.Judge GetJudge(string xferKey, string email);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/SaveJudge", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SaveJudge(string xferKey, DalbeLia.WsJudging.Judge judge);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/DeleteJudge", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void DeleteJudge(string xferKey, string email, string orgName);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://judging.example/getJudgeUsageLogs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DalbeLia.WsJudging.JudgeUsageLog[] getJudgeUsageLogs(string xferKey, long startDateUtcTicks, long endDateUtcTicks, string orgName);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface WsJudgingSoapChannel : DalbeLia.WsJudging.WsJudgingSoap, System.ServiceModel.IClientChannel {
    }
}

#pragma warning restore 1591
