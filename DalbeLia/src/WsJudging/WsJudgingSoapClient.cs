#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WsJudgingSoapClient : System.ServiceModel.ClientBase<DalbeLia.WsJudging.WsJudgingSoap>, DalbeLia.WsJudging.WsJudgingSoap {
        
        public WsJudgingSoapClient() {
        }
        
        public WsJudgingSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WsJudgingSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WsJudgingSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WsJudgingSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void DeleteJudgeUsageLogOnServer(string xferKey, string judgeUsageLogID) {
            base.Channel.DeleteJudgeUsageLogOnServer(xferKey, judgeUsageLogID);
        }
        
        public DalbeLia.WsJudging.Judge[] GetJudgesByOrgName(string xferKey, string orgName) {
            return base.Channel.GetJudgesByOrgName(xferKey, orgName);
        }
        
        public DalbeLia.WsJudging.ContestRemoteInfo GetContestRemoteInfo(string xferKey, string contestID) {
            return base.Channel.GetContestRemoteInfo(xferKey, contestID);
        }
        
        public DalbeLia.WsJudging.RemotePictureScore[] getAllScores(string xferKey, string contestID) {
            return base.Channel.getAllScores(xferKey, contestID);
        }
        
        public void SaveContestRemoteInfo(string xferKey, DalbeLia.WsJudging.ContestRemoteInfo info) {
            base.Channel.SaveContestRemoteInfo(xferKey, info);
        }
        
        public DalbeLia.WsJudging.ArrayOfString getRemoteJudgingPictureIDs(string xferKey, string contestID) {
            return base.Channel.getRemoteJudgingPictureIDs(xferKey, contestID);
        }
        
        public void postRemoteJudgingPictureBytes(string xferKey, string contestID, string pictureID, string title, byte[] bytes) {
            base.Channel.postRemoteJudgingPictureBytes(xferKey, contestID, pictureID, title, bytes);
        }
        
        public void deleteRemoteJudgingContest(string xferKey, string contestID) {
            base.Channel.deleteRemoteJudgingContest(xferKey, contestID);
        }
        
        public DalbeLia.WsJudging.ContestRemoteInfo[] GetAllContestRemoteInfos(string xferKey) {
            return base.Channel.GetAllContestRemoteInfos(xferKey);
        }
        
        public DalbeLia.WsJudging.ArrayOfString getAllContestRemoteFolders(string xferKey) {
            return base.Channel.getAllContestRemoteFolders(xferKey);
        }
        
        public DalbeLia.WsJudging.RemotePictureFile[] getAllRemotePictureFiles(string xferKey) {
            return base.Channel.getAllRemotePictureFiles(xferKey);
        }
        
        public DalbeLia.WsJudging.Judge GetJudgeFromUserProfilesByEmail(string xferKey, string email) {
            return base.Channel.GetJudgeFromUserProfilesByEmail(xferKey, email);
        }
        
        public DalbeLia.WsJudging.Judge GetJudge(string xferKey, string email) {
            return base.Channel.GetJudge(xferKey, email);
        }
        
        public void SaveJudge(string xferKey, DalbeLia.WsJudging.Judge judge) {
            base.Channel.SaveJudge(xferKey, judge);
        }
        
        public void DeleteJudge(string xferKey, string email, string orgName) {
            base.Channel.DeleteJudge(xferKey, email, orgName);
        }
        
        public DalbeLia.WsJudging.JudgeUsageLog[] getJudgeUsageLogs(string xferKey, long startDateUtcTicks, long endDateUtcTicks, string orgName) {
            return base.Channel.getJudgeUsageLogs(xferKey, startDateUtcTicks, endDateUtcTicks, orgName);
        }
    }
}

#pragma warning restore 1591
