/*
 * Carries a fixed set of server configuration values: security domain and group paths, a save
 * interval and a request-logging threshold, a support phone number, cache isolation, an archive
 * format and a spreadsheet application. Only the constructor sets these values, because each
 * property has a private setter. The class is marked Serializable, so binary serialization can
 * write an instance out field by field.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Represents the configuration pulled by the server.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ServerConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConfiguration"/> class with the provided
        /// security domain name.
        /// </summary>
        /// <param name="securityDomain">The security domain.</param>
        /// <param name="useRoles">if set to <c>true</c> [use roles].</param>
        /// <param name="usersGroupPath">The users group path.</param>
        /// <param name="adminsGroupPath">The admins group path.</param>
        /// <param name="jobDeletersGroupPath">The job deleters group path.</param>
        /// <param name="forceSaveInterval">The force save interval.</param>
        /// <param name="longRunningRequestLogThreshold">The long running request log threshold.</param>
        /// <param name="customSupportPhoneNumber">The customer support phone number.</param>
        public ServerConfiguration(string securityDomain, bool useRoles, string usersGroupPath,
                                   string adminsGroupPath, string jobDeletersGroupPath,
                                   int forceSaveInterval,
                                   int longRunningRequestLogThreshold,
                                   string customSupportPhoneNumber,
                                   bool isolateUserCaches,
                                   JobArchiveType defaultArchiveFormat,
                                   SpreadsheetApplication spreadsheetApplication)
        {
            // Values are stored exactly as passed, with no null or range checks, so a null group
            // path or a negative interval is kept as is.
            SecurityDomain = securityDomain;
            // useRoles is stored separately from the three group paths; nothing here ties one to
            // the other.
            UseRoles = useRoles;
            UsersGroupPath = usersGroupPath;
            AdminsGroupPath = adminsGroupPath;
            JobDeletersGroupPath = jobDeletersGroupPath;
            // forceSaveInterval is stored with no unit conversion or minimum, and the constructor
            // gives zero no special meaning.
            ForceSaveInterval = forceSaveInterval;
            LongRunningRequestLogThreshold = longRunningRequestLogThreshold;
            // The phone number is kept as a plain string, without formatting or checks.
            CustomSupportPhoneNumber = customSupportPhoneNumber;
            // The last three arguments set IsolateUserCaches, DefaultArchiveFormat and
            // SpreadsheetApplication; enum arguments are stored even if they hold a value outside
            // the defined members.
            IsolateUserCaches = isolateUserCaches;
            DefaultArchiveFormat = defaultArchiveFormat;
            // Once this assignment runs the object is complete; no member of the class changes a
            // property afterwards.
            SpreadsheetApplication = spreadsheetApplication;
        }

        /// <summary>
        /// Gets the security domain.
        /// </summary>
        /// <value>The security domain.</value>
        public string SecurityDomain { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [use roles].
        /// </summary>
        /// <value><c>true</c> if [use roles]; otherwise, <c>false</c>.</value>
        public bool UseRoles { get; private set; }

        /// <summary>
        /// Gets the users group path.
        /// </summary>
        /// <value>The users group path.</value>
        public string UsersGroupPath { get; private set; }

        /// <summary>
        /// Gets the admins group path.
        /// </summary>
        /// <value>The admins group path.</value>
        public string AdminsGroupPath { get; private set; }

        /// <summary>
        /// Gets the job deleters group path.
        /// </summary>
        /// <value>The job deleters group path.</value>
        public string JobDeletersGroupPath { get; private set; }

        /// <summary>
        /// Gets the force save interval.
        /// </summary>
        /// <value>The force save interval.</value>
        public int ForceSaveInterval { get; private set; }

        /// <summary>
        /// Gets the long running request log threshold in seconds.
        /// </summary>
        /// <value>Long running request log threshold.</value>
        public int LongRunningRequestLogThreshold { get; private set; }

        /// <summary>
        /// Gets the custom support phone number.
        /// </summary>
        /// <value>The custom support phone number.</value>
        public string CustomSupportPhoneNumber { get; private set; }

        /// <summary>
        /// Gets whether the users have specific caches or not.
        /// </summary>
        /// <value>Yes or no.</value>
        public bool IsolateUserCaches { get; private set; }

        /// <summary>
        /// Gets the default archive format.
        /// </summary>
        /// <value>The default archive format.</value>
        public JobArchiveType DefaultArchiveFormat { get; private set; }

        /// <summary>
        /// Gets the preferred spreadsheet application.
        /// </summary>
        /// <value>The preferred spreadsheet application.</value>
        public SpreadsheetApplication SpreadsheetApplication { get; private set; }        
    }
}
