/*
 * Decides whether the current Windows account has full control over a directory, and optionally
 * over its subdirectories, and can turn a failed check into an ApplicationException. The public
 * overloads collect the account's user SID and group SIDs once and pass them to
 * CheckFolderFullControlInternal. That method reads each directory's access rules and recurses one
 * level at a time. An app setting can make the whole check succeed before any identity or
 * file-system work is done.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using TalvoNix.CommonStrings;
using static TalvoNix.CommonStrings.Tokens;

namespace TalvoNix.UtilityServices.Configuration
{
    /// <summary>
    /// Determines if the current user has the necessary permissions to write to the provided directories.
    /// </summary>
    [ComVisible(true)]
    public class FolderPermissionValidator
    {
        /// <summary>
        /// Full control text.
        /// </summary>
        private const string FullControlText = "Full Control";

        /// <summary>
        /// Checks that the current user has full control permissions to the provided directory.
        /// By default, always throws an exception when the folder has no access.
        /// </summary>
        /// <param name="path">The valid path to test.</param>
        /// <param name="throwException">Whether or not to throw an exception when given an invalid path or the 
        /// user does not have full control permissions.</param>
        public static bool CheckFolderFullControl(string path, bool throwException)
        {
            // Zero levels means only the given directory is checked, never its subdirectories.
            return CheckFolderFullControl(path, throwException, 0);
        }

        /// <summary>
        /// Checks that the current user has full control permissions to the provided directory and
        /// the provided number of levels it has.
        /// </summary>
        /// <param name="path">The valid path to test.</param>
        /// <param name="throwException">Whether or not to throw an exception when given an invalid path or the 
        /// user does not have full control permissions.</param>
        /// <param name="levelsToRecurse">The number of levels to test for permissions.</param>
        public static bool CheckFolderFullControl(string path, bool throwException, int levelsToRecurse)
        {
            // The bypass applies only when the setting is exactly the lowercase string "true"; any
            // other value, or a missing key, runs the real check.
            if (ConfigurationManager.AppSettings[EstimateAppSettingKeys.BypassFolderPermissionCheckKey] == "true")
            {
                return true;
            }

            //Get the current user's security descriptors
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            // The user SID plus every group SID, so a rule granted to a group the user belongs to
            // counts as much as one granted to the user directly.
            List<IdentityReference> identitiesToCheck = new List<IdentityReference> { identity.User };
            identitiesToCheck.AddRange(identity.Groups);

            bool hasPermission = CheckFolderFullControlInternal(identitiesToCheck, path, levelsToRecurse);
            // With throwException false, a failure is reported only through the return value.
            if (!hasPermission && throwException)
            {
                throw new ApplicationException(string.Format(CoreContent.FolderPermissionsInstructions,
                                                        Environment.UserName, FullControlText, path));
            }
            return hasPermission;
        }

        /// <summary>
        /// Checks that each folder on the path contains full control permissions for any of the current user's
        /// identities.
        /// </summary>
        /// <param name="identities">The identities to test with.</param>
        /// <param name="path">The path being tested.</param>
        /// <param name="levelsToRecurse">The levels to recurse while checking permissions.</param>
        private static bool CheckFolderFullControlInternal(List<IdentityReference> identities, string path, int levelsToRecurse)
        {
            // A path that does not exist leaves both flags false, so the result is false and there
            // is no recursion.
            bool foundPermission = false, foundQualifyingDeny = false;
            if (Directory.Exists(path))
            {
                //Get the directory and its current directory
                DirectoryInfo info = new DirectoryInfo(path);

                //Get all rules for all users / groups on the direct directory.
                AuthorizationRuleCollection rules = info.GetAccessControl().GetAccessRules(true, true,
                                                                    typeof(SecurityIdentifier));

                //Iterate each access rule for each directory
                foreach (FileSystemAccessRule rule in rules)
                {
                    //Make sure the identity is one of the current user's identities.
                    if (identities.Contains(rule.IdentityReference))
                    {
                        //Any deny meets the requirements - we're done.
                        if (rule.AccessControlType == AccessControlType.Deny)
                        {
                            // A deny rule of any kind for any of the account's identities fails
                            // the directory, even when a full-control allow rule is also present,
                            // and the loop stops at once.
                            foundQualifyingDeny = true;
                            break;
                        }

                        //Make sure the security descriptor has full access.
                        if ((rule.FileSystemRights & FileSystemRights.FullControl) ==
                            FileSystemRights.FullControl)
                        {
                            // An allow rule counts only when it carries every FullControl bit, so
                            // an allow rule granting only Modify leaves foundPermission false.
                            switch (rule.AccessControlType)
                            {
                                case AccessControlType.Allow:
                                    foundPermission = true;
                                    break;
                                case AccessControlType.Deny:
                                    foundQualifyingDeny = true;
                                    break;
                            }
                        }
                    }
                }
            }

            //If there was full control and no dnies...recurse!
            bool ret = foundPermission && !foundQualifyingDeny;

            // levelsToRecurse counts depth: 1 checks the immediate subdirectories, 2 also checks
            // their children, and so on. The first failing subdirectory fails the whole result.
            if (ret && levelsToRecurse > 0)
            {
                //Decrement levels
                levelsToRecurse--;

                // Each subdirectory is checked with the decremented count, so with levelsToRecurse
                // 1 the children are called with 0 and go no deeper.
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    if (!CheckFolderFullControlInternal(identities, subDir, levelsToRecurse))
                    {
                        ret = false;
                        break;
                    }
                }   
            }
            return ret;
        }
    }
}
