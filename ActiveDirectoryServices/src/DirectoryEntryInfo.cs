using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using System.Threading;

namespace TalvoNix.ActiveDirectoryServices
{
	/// <summary>
	/// An account or group of the directory (or of this machine): its name and security
	/// identifier. Also tracks who the current user is: the Windows user of this process, or the
	/// directory user that signed in through SetCurrentUser.
	/// </summary>
	public partial class DirectoryEntryInfo
	{
		private static readonly object mLock = new object();
		private static DirectoryEntryInfo mCurrentUser;
		private static HashSet<string> mCurrentUserGroupSids;
		private static string mDomain;
		private static string mUserName;
		private static string mPassword;

		private readonly string mName;
		private readonly string mObjectSID;
		private readonly bool mIsLocalAccount;

		public DirectoryEntryInfo( string name, string objectSID, bool isLocalAccount )
		{
			this.mName = name;
			this.mObjectSID = objectSID;
			this.mIsLocalAccount = isLocalAccount;
		}

		public string Name
		{
			get { return this.mName; }
		}

		/// <summary>
		/// The security identifier in its text form, e.g. "S-1-5-21-...".
		/// </summary>
		public string ObjectSID
		{
			get { return this.mObjectSID; }
		}

		/// <summary>
		/// True for an account of this machine rather than of a domain.
		/// </summary>
		public bool IsLocalAccount
		{
			get { return this.mIsLocalAccount; }
		}

		/// <summary>
		/// The current user's name as the key of that user's own settings (e.g. "DOMAIN\user").
		/// </summary>
		public static string CurrentUserNameForPreferences
		{
			get
			{
				lock ( mLock )
				{
					if ( mCurrentUser != null )
					{
						return mCurrentUser.Name;
					}
				}
				using ( WindowsIdentity identity = WindowsIdentity.GetCurrent() )
				{
					return identity.Name;
				}
			}
		}

		/// <summary>
		/// The directory user set by SetCurrentUser, else the Windows user of this process.
		/// </summary>
		public static DirectoryEntryInfo GetCurrentUser()
		{
			lock ( mLock )
			{
				if ( mCurrentUser != null )
				{
					return mCurrentUser;
				}
			}

			using ( WindowsIdentity identity = WindowsIdentity.GetCurrent() )
			{
				// "DOMAIN\user"; a name without a domain, or whose domain is this machine, is a
				// local account.
				string name = identity.Name;
				int separator = name.IndexOf( '\\' );
				bool isLocal = separator < 0 || string.Equals( name.Substring( 0, separator ), Environment.MachineName, StringComparison.OrdinalIgnoreCase );

				return new DirectoryEntryInfo( name, identity.User.Value, isLocal );
			}
		}

		/// <summary>
		/// Signs in to the directory of the domain with the given account, which then becomes the
		/// current user. Returns null when the directory holds no such user; a directory that
		/// can't be reached or refuses the password throws.
		/// </summary>
		public static DirectoryEntryInfo SetCurrentUser( string domain, string userName, string password )
		{
			string accountName = domain + "\\" + userName;

			using ( DirectoryEntry root = new DirectoryEntry( "LDAP://" + domain, accountName, password, AuthenticationTypes.Secure ) )
			using ( DirectorySearcher searcher = new DirectorySearcher( root, "(&(objectCategory=person)(objectClass=user)(sAMAccountName=" + ActiveDirectoryUtility.EscapeFilterValue( userName ) + "))" ) )
			{
				searcher.PropertiesToLoad.Add( "objectSid" );

				SearchResult result = searcher.FindOne();

				if ( result == null )
				{
					return null;
				}

				HashSet<string> groupSids = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

				using ( DirectoryEntry user = result.GetDirectoryEntry() )
				{
					// tokenGroups holds every group the user belongs to, nested ones included.
					user.RefreshCache( new string[] { "tokenGroups" } );

					foreach ( byte[] sid in user.Properties[ "tokenGroups" ] )
					{
						groupSids.Add( new SecurityIdentifier( sid, 0 ).Value );
					}
				}

				DirectoryEntryInfo info = new DirectoryEntryInfo( accountName, new SecurityIdentifier( (byte[])result.Properties[ "objectSid" ][ 0 ], 0 ).Value, false );

				lock ( mLock )
				{
					mCurrentUser = info;
					mCurrentUserGroupSids = groupSids;
					mDomain = domain;
					mUserName = accountName;
					mPassword = password;
				}

				return info;
			}
		}

		/// <summary>
		/// True when the current user belongs to the group with this security identifier.
		/// </summary>
		public static bool IsCurrentUserMemberOf( string objectSID )
		{
			lock ( mLock )
			{
				if ( mCurrentUser != null )
				{
					return mCurrentUserGroupSids.Contains( objectSID );
				}
			}

			// The program makes Thread.CurrentPrincipal the Windows user.
			WindowsPrincipal principal = Thread.CurrentPrincipal as WindowsPrincipal ?? new WindowsPrincipal( WindowsIdentity.GetCurrent() );

			return principal.IsInRole( new SecurityIdentifier( objectSID ) );
		}

		/// <summary>
		/// The root of the directory searches: the domain of the signed-in directory user with
		/// that account, else the domain of this process's user.
		/// </summary>
		internal static DirectoryEntry OpenDomainRoot()
		{
			string domain, userName, password;

			lock ( mLock )
			{
				domain = mDomain;
				userName = mUserName;
				password = mPassword;
			}

			string rootDsePath = string.IsNullOrEmpty( domain ) ? "LDAP://RootDSE" : "LDAP://" + domain + "/RootDSE";

			using ( DirectoryEntry rootDse = new DirectoryEntry( rootDsePath, userName, password, AuthenticationTypes.Secure ) )
			{
				// Reading a property binds to the directory server, so an unreachable directory
				// throws here.
				string namingContext = (string)rootDse.Properties[ "defaultNamingContext" ].Value;

				return new DirectoryEntry( "LDAP://" + namingContext, userName, password, AuthenticationTypes.Secure );
			}
		}
	}
}
