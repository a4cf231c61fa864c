/*
 * Grants Full Control on the running executable's folder to the built-in Users group and to a
 * service account. The grant is inherited by every subfolder and file. The service account is
 * Network Service, or Local System when OperatingSystemEx reports Windows 2000. If either account
 * does not resolve, no permissions change and the missing account is written to the event log. Any
 * exception is logged the same way and is not rethrown.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;


namespace FolderControlUtility
{
	internal class Program
	{
		[System.STAThread]
		private static void Main(string[] args)
		{
			// Build in Users Sid
			SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
			SecurityIdentifier networkSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
			// Used in place of Network Service on Windows 2000, as chosen in the branch below.
			SecurityIdentifier localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);

			try
			{
				// The target is the executable's own directory, so the utility acts on whatever
				// folder it is run from.
				string appPath = Path.GetDirectoryName(Application.ExecutablePath);
  
				// Translate the Built In User SID into something human readable
				NTAccount builtInUsersAccount = sid.Translate(typeof(NTAccount)) as NTAccount;
				NTAccount networkServiceAccount;

				// OperatingSystemEx.Name is computed once, by that class's static constructor, on
				// this first access.
				if(FolderPermissionUtility.OperatingSystemEx.Name == FolderPermissionUtility.OperatingSystemEx.OSName.Win2000)
				{
					networkServiceAccount = localSystemSid.Translate(typeof(NTAccount)) as NTAccount;
				}
				else
				{
					networkServiceAccount = networkSid.Translate(typeof(NTAccount)) as NTAccount;
				}

				// Both accounts must resolve before anything is written. For each account,
				// RemoveAccessRuleAll clears every explicit Allow entry whatever its rights, and
				// SetAccessRule adds one Full Control entry. Nothing reaches the folder until
				// Directory.SetAccessControl writes the whole descriptor at the end.
				if(builtInUsersAccount != null && networkServiceAccount != null)
				{
				  // Create a Full Control rule 
				  FileSystemAccessRule builtInUsersRule  = new FileSystemAccessRule
					  (builtInUsersAccount, FileSystemRights.FullControl, 
					  InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, 
					  PropagationFlags.None, AccessControlType.Allow);

				  // Create a Full Control rule 
				  FileSystemAccessRule networkServiceRule  = new FileSystemAccessRule
					  (networkServiceAccount, FileSystemRights.FullControl, 
					  InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, 
					  PropagationFlags.None, AccessControlType.Allow);

				  // Get the directory security
				  DirectorySecurity dirSec = Directory.GetAccessControl(appPath, AccessControlSections.All );

				  // Remove all access rules that are the same but inherited, we don't want to end up with both an Allow : Modify and an Allow : Full Control rul
				  dirSec.RemoveAccessRuleAll(builtInUsersRule);
				  // Set access rule to Full Control
				  dirSec.SetAccessRule(builtInUsersRule);
				  // Remove all access rules that are the same but inherited, we don't want to end up with both an Allow : Modify and an Allow : Full Control rul
				  dirSec.RemoveAccessRuleAll(networkServiceRule);
				  // Set access rule to Full Control
				  dirSec.SetAccessRule(networkServiceRule);
				  // Reset the dirSec so that the changes are applied to the application folder
				  Directory.SetAccessControl(appPath, dirSec);
				}
				else
				{
					try
					{
						if(builtInUsersAccount == null)
						{
							EventLog.WriteEntry("Folder Permission Utility", "Built in Users account could not be located.");
						}

						if(networkServiceAccount == null)
						{
							// The label follows the same operating system check used to choose the
							// account above.
							string account = "";
							if(FolderPermissionUtility.OperatingSystemEx.Name == FolderPermissionUtility.OperatingSystemEx.OSName.Win2000)
							{
								account = "Local System";
							}
							else
							{
								account = "Network Service";
							}

							EventLog.WriteEntry("Folder Permission Utility", account + " account could not be located.");
						}
					}
					catch (Exception eLog)
					{
						EventLog.WriteEntry("Folder Permission Utility", eLog.Message);
					}
				}
			}
			catch(Exception e)
			{
				// Failures in translating accounts or in reading or writing the folder security
				// end up here.
				EventLog.WriteEntry("Folder Permission Utility", e.Message);
			}
		}
	}
}
