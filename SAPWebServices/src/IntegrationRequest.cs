/*
 * Carries one interface call's name, user, log handle and action. When it is passed to LogPoller
 * as its state, Bypassed ends polling early.
 */
using System;

namespace TalvoNix.SAPWebServices
{
    public class IntegrationRequest
    {
        public string InterfaceName { get; private set; }
        public string UserName { get; private set; }
        public string LogHandle { get; private set; }
        public bool OpenBatchedJob { get; set; }
        public bool CloseBatchedJob { get; set; }
        public bool Bypassed { get; set; }
        public Action Action { get; private set; }

        /// <summary>
        /// Leaves the privately set properties null; only the four-argument constructor fills them.
        /// </summary>
        public IntegrationRequest()
        {
            
        }

        public IntegrationRequest(string interfaceName, string userName, string logHandle, Action action)
        {
            InterfaceName = interfaceName;
            Action = action;
            UserName = userName;
            LogHandle = logHandle;
        }
    }
}
