#pragma warning disable 1591

namespace SyncProxy {
    
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TalvoNix_Sync_OutClient : System.ServiceModel.ClientBase<TalvoNix_Sync_Out>, TalvoNix_Sync_Out {
        /// <summary>
        /// Takes the endpoint for this contract from application configuration.
        /// </summary>
        public TalvoNix_Sync_OutClient() {
        }
        
        public TalvoNix_Sync_OutClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Reads binding settings from the named configuration entry but replaces its address with
        /// remoteAddress.
        /// </summary>
        public TalvoNix_Sync_OutClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TalvoNix_Sync_OutClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the channel entirely from code, so no configuration entry is needed.
        /// </summary>
        public TalvoNix_Sync_OutClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SyncProxy.WBSDeletion_OutResponse SyncProxy.TalvoNix_Sync_Out.WBSDeletion_Out(SyncProxy.WBSDeletion_OutRequest request) {
            return base.Channel.WBSDeletion_Out(request);
        }
        
        /// <summary>
        /// MESSAGES and WBS_ELEMENTS are sent in the request and then overwritten with the arrays
        /// from the response, so the caller's variables hold the returned values afterwards.
        /// </summary>
        public void WBSDeletion_Out(string PROJECT, ref SyncProxy._TORRITEC_WBS_RETURN_MESSAGES[] MESSAGES, ref SyncProxy._TORRITEC_DEL_WBS_ELEMENTS[] WBS_ELEMENTS) {
            SyncProxy.WBSDeletion_OutRequest inValue = new SyncProxy.WBSDeletion_OutRequest();
            inValue.PROJECT = PROJECT;
            inValue.MESSAGES = MESSAGES;
            inValue.WBS_ELEMENTS = WBS_ELEMENTS;
            // The cast to the interface selects the explicit implementation above, which is the
            // path to base.Channel.
            SyncProxy.WBSDeletion_OutResponse retVal = ((SyncProxy.TalvoNix_Sync_Out)(this)).WBSDeletion_Out(inValue);
            MESSAGES = retVal.MESSAGES;
            WBS_ELEMENTS = retVal.WBS_ELEMENTS;
        }
        
        /// <summary>
        /// This async form takes a prepared request message. No wrapper here builds the request
        /// from PROJECT and the arrays.
        /// </summary>
        public System.Threading.Tasks.Task<SyncProxy.WBSDeletion_OutResponse> WBSDeletion_OutAsync(SyncProxy.WBSDeletion_OutRequest request) {
            return base.Channel.WBSDeletion_OutAsync(request);
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SyncProxy.ActualCostAndHours_OutResponse SyncProxy.TalvoNix_Sync_Out.ActualCostAndHours_Out(SyncProxy.ActualCostAndHours_OutRequest request) {
            return base.Channel.ActualCostAndHours_Out(request);
        }
        
        /// <summary>
        /// Returns only the ActualCostAndHours member of the response. Note that the result type
        /// ActualCostAndHours1 differs from the request type.
        /// </summary>
        public SyncProxy.ActualCostAndHours1 ActualCostAndHours_Out(SyncProxy.ActualCostAndHours ActualCostAndHours_Request) {
            SyncProxy.ActualCostAndHours_OutRequest inValue = new SyncProxy.ActualCostAndHours_OutRequest();
            inValue.ActualCostAndHours_Request = ActualCostAndHours_Request;
            return ((SyncProxy.TalvoNix_Sync_Out)(this)).ActualCostAndHours_Out(inValue).ActualCostAndHours;
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SyncProxy.ActualCostAndHours_OutResponse> SyncProxy.TalvoNix_Sync_Out.ActualCostAndHours_OutAsync(SyncProxy.ActualCostAndHours_OutRequest request) {
            return base.Channel.ActualCostAndHours_OutAsync(request);
        }
        
        /// <summary>
        /// Unlike the synchronous wrapper, this returns the whole response message, so callers read
        /// ActualCostAndHours from it once the task completes.
        /// </summary>
        public System.Threading.Tasks.Task<SyncProxy.ActualCostAndHours_OutResponse> ActualCostAndHours_OutAsync(SyncProxy.ActualCostAndHours ActualCostAndHours_Request) {
            SyncProxy.ActualCostAndHours_OutRequest inValue = new SyncProxy.ActualCostAndHours_OutRequest();
            inValue.ActualCostAndHours_Request = ActualCostAndHours_Request;
            return ((SyncProxy.TalvoNix_Sync_Out)(this)).ActualCostAndHours_OutAsync(inValue);
        }
    }
}

#pragma warning restore 1591
