/*
 * Chooses the process-wide ISAPLogger, and also implements ISAPLogger itself with fixed in-memory
 * results. GetSAPLogger reads the "SAPLogger" app setting from the executable's configuration and
 * creates the type it names by reflection. It falls back to RealSAPLogger when the setting is
 * missing or empty, and caches the result in a static field for later calls. The instance methods
 * contact no service: writes do nothing and reads return hard-coded entries.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using TalvoNix.UtilityServices.Configuration;


namespace TalvoNix.SAPWebServices
{
    public class SAPLogger : ISAPLogger
	{
		/// <summary>
		/// Shared by all callers once it is set; it stays null until a GetSAPLogger call produces a
		/// logger.
		/// </summary>
		private static ISAPLogger mLogger;
        private const string SAP_LOGGER_KEY = "SAPLogger";

        private static System.Configuration.Configuration GetConfiguration()
        {
            return AssemblyHelper.OpenExeConfiguration();
        }

        public static string GetConfiguredSAPLogger()
        {
            KeyValueConfigurationCollection settings = GetConfiguration().AppSettings.Settings;

            // Returns null when the key is absent, which GetSAPLogger treats the same as an empty
            // value.
            if (settings.AllKeys.Contains(SAP_LOGGER_KEY))
            {
                return settings[SAP_LOGGER_KEY].Value;
            }

            return null;
        }

		public static ISAPLogger GetSAPLogger()
		{
			if (mLogger == null)
			{
                var configuredLoggerType = GetConfiguredSAPLogger();
                if (!string.IsNullOrEmpty(configuredLoggerType))
                {
                    // The value must be a type name that Type.GetType can resolve, with a public
                    // parameterless constructor. A type that does not implement ISAPLogger leaves
                    // the field null, so the next call resolves the setting again.
                    mLogger = Activator.CreateInstance(System.Type.GetType(configuredLoggerType)) as ISAPLogger;
                }
                else
                {
                    mLogger = new RealSAPLogger();
                }
			}

			return mLogger;
		}
								
		public string InsertInitializedLogEntry(string jobCode, string interfaceName, string username)
		{
					
			// Returns this same string whatever the arguments.
			return "TransactionID here";
		}
        
		public void UpdateLogEntryAsError(string jobCode, 
                                          string interfaceName, 
                                          string username, 
                                          string transactionID, 
                                          List<string> messages, 
                                          string interfaceLogMessage)
		{
			
		}

        public void UpdateLogEntry(string jobCode, string interfaceName, string username, string transactionID, string status)
        {
			
        }

        public void UpdateLogEntryWithMessage(string jobCode, string interfaceName, string username, string transactionID, string status, string message)
        {
            
        }

        /// <summary>
        /// Builds two entries for the given job code: one created today with two messages, and one
        /// with an earlier fixed creation date. It returns the entries whose Created falls within
        /// from and to inclusive; for example, from and to both set to midnight today keep only the
        /// first entry.
        /// </summary>
        public List<SAPLogEntry> GetLogEntriesByDate(string jobCode, DateTime from, DateTime to, string interfaceName, string status)
        {
			var bogusData1 = new SAPLogEntry
				                   {
				                       JobCode = jobCode,
				                       Username = "testuser",
				                       InterfaceName = "salesorder",
				                       Status = "Complete",
				                       TransactionID = "foo1",
									   Created = DateTime.Today,
				                   };
			var bogusMessages = new List<string>
				                    {
				                        "This is a Message",
				                        "This is another Message"
				                    };
			bogusData1.Messages = bogusMessages;

			var bogusData2 = new SAPLogEntry
				                   {
				                       JobCode = jobCode,
				                       Username = "testuser",
				                       InterfaceName = "salesorder",
				                       Status = "Complete",
				                       TransactionID = "foo1",
									   Created = DateTime.Parse("1/1/2012")
				                   };

			var bonusDataEntries = new List<SAPLogEntry> {bogusData1, bogusData2};
			return bonusDataEntries.Where(entry => entry.Created >= from && entry.Created <= to).ToList();
        }

		/// <summary>
		/// INITIALIZED is not among LogPoller's finished statuses, so a poller using this logger
		/// keeps polling until it times out, unless the request is bypassed.
		/// </summary>
		public SAPLogEntry GetLogEntriesByTransactionID(string transactionID, string jobCode)
		{
			return new SAPLogEntry
				       {
				           Status = "INITIALIZED"
				       };
		}

        /// <summary>
        /// Ignores both arrays and returns one entry with only Status set.
        /// </summary>
        public List<SAPLogEntry> GetLogEntriesByTransactionIDs(string[] jobCodes, string[] transactionIDs)
        {
            return new List<SAPLogEntry>
                   {
                       new SAPLogEntry
                       {
                           Status = "INITIALIZED",
                       }
                   };
        }
    }
}
