using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using TalvoNix.CommonStrings;

namespace TalvoNix.ActiveDirectoryServices
{
	/// <summary>
	/// Looks up and picks groups, users and computers of the directory.
	/// </summary>
	public static class ActiveDirectoryUtility
	{
		/// <summary>
		/// Lets the user search the directory and pick groups (and users or computers when
		/// allowed). Returns null when the user cancels; a directory that can't be reached throws
		/// before the picker opens.
		/// </summary>
		public static DirectoryEntryInfo[] PromptForDirectoryObjects( IWin32Window owner, bool allowUserSelection, bool allowComputerSelection, bool allowMultiSelect )
		{
			return PromptForDirectoryObjects( owner, true, allowComputerSelection, allowUserSelection, allowMultiSelect );
		}

		/// <summary>
		/// Lets the user search the directory and pick the kinds of objects allowed (groups,
		/// computers, users). Returns null when the user cancels; a directory that can't be
		/// reached throws before the picker opens.
		/// </summary>
		public static DirectoryEntryInfo[] PromptForDirectoryObjects( IWin32Window owner, bool allowGroupSelection, bool allowComputerSelection, bool allowUserSelection, bool allowMultiSelect )
		{
			using ( DirectoryEntry root = DirectoryEntryInfo.OpenDomainRoot() )
			using ( DirectoryObjectPickerForm picker = new DirectoryObjectPickerForm( root, allowGroupSelection, allowUserSelection, allowComputerSelection, allowMultiSelect ) )
			{
				return picker.ShowDialog( owner ) == DialogResult.OK ? picker.SelectedEntries : null;
			}
		}

		/// <summary>
		/// Looks up each group of a ";"-separated list of names ("Estimators;CORP\Admins") in the
		/// directory and returns them in that order. No names give an empty array; a name the
		/// directory doesn't hold throws.
		/// </summary>
		public static DirectoryEntryInfo[] CheckIfGroupExists( string groupNames )
		{
			List<string> names = new List<string>();

			foreach ( string name in ( groupNames ?? string.Empty ).Split( ';' ) )
			{
				if ( name.Trim().Length > 0 )
				{
					names.Add( name.Trim() );
				}
			}

			List<DirectoryEntryInfo> groups = new List<DirectoryEntryInfo>();

			if ( names.Count == 0 )
			{
				return groups.ToArray();
			}

			using ( DirectoryEntry root = DirectoryEntryInfo.OpenDomainRoot() )
			{
				foreach ( string name in names )
				{
					// A "DOMAIN\" prefix is dropped: the account name is what the directory holds.
					string accountName = name.Substring( name.LastIndexOf( '\\' ) + 1 );

					List<DirectoryEntryInfo> found = Find( root, "(&(objectCategory=group)(sAMAccountName=" + EscapeFilterValue( accountName ) + "))" );

					if ( found.Count == 0 )
					{
						throw new ApplicationException( string.Format( CoreContent.ActiveDirectoryGroupNotFound, name ) );
					}

					groups.Add( found[ 0 ] );
				}
			}

			return groups.ToArray();
		}

		internal static List<DirectoryEntryInfo> Find( DirectoryEntry root, string filter )
		{
			List<DirectoryEntryInfo> entries = new List<DirectoryEntryInfo>();

			using ( DirectorySearcher searcher = new DirectorySearcher( root, filter ) )
			{
				searcher.PropertiesToLoad.Add( "sAMAccountName" );
				searcher.PropertiesToLoad.Add( "objectSid" );
				searcher.PropertiesToLoad.Add( "objectClass" );
				searcher.PropertiesToLoad.Add( "objectGUID" );

				using ( SearchResultCollection results = searcher.FindAll() )
				{
					foreach ( SearchResult result in results )
					{
						string name = (string)result.Properties[ "sAMAccountName" ][ 0 ];
						string sid = new SecurityIdentifier( (byte[])result.Properties[ "objectSid" ][ 0 ], 0 ).Value;

						entries.Add( new DirectoryEntryInfo( name, sid, false, DirectoryEntryInfo.GetObjectType( result.Properties[ "objectClass" ] ),
							result.Properties[ "objectGUID" ].Count == 0 ? Guid.Empty : new Guid( (byte[])result.Properties[ "objectGUID" ][ 0 ] ) ) );
					}
				}
			}

			return entries;
		}

		/// <summary>
		/// Escapes the characters that have a meaning in an LDAP search filter (RFC 4515).
		/// </summary>
		internal static string EscapeFilterValue( string value )
		{
			StringBuilder escaped = new StringBuilder();

			foreach ( char c in value )
			{
				if ( c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0' )
				{
					escaped.AppendFormat( "\\{0:x2}", (int)c );
				}
				else
				{
					escaped.Append( c );
				}
			}

			return escaped.ToString();
		}
	}
}
