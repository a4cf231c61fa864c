using System;
using System.Collections;
using System.Linq;

namespace TalvoNix.ActiveDirectoryServices
{
	public partial class DirectoryEntryInfo
	{
		private const string kUserObjectType = "user";
		private const string kGroupObjectType = "group";

		private readonly string mObjectType = kUserObjectType;
		private readonly Guid mObjectGuid;

		/// <summary>An entry found in the directory, with its kind ("user" or "group") and its directory GUID.</summary>
		public DirectoryEntryInfo( string name, string objectSID, bool isLocalAccount, string objectType, Guid objectGuid )
			: this( name, objectSID, isLocalAccount )
		{
			this.mObjectType = objectType;
			this.mObjectGuid = objectGuid;
		}

		/// <summary>The kind of the entry: "user" or "group".</summary>
		public string ObjectType
		{
			get { return this.mObjectType; }
		}

		/// <summary>The entry's GUID in the directory; Guid.Empty for an account of this machine.</summary>
		public Guid ObjectGuid
		{
			get { return this.mObjectGuid; }
		}

		/// <summary>"group" when the classes of a directory entry name a group, else "user".</summary>
		internal static string GetObjectType( IEnumerable objectClasses )
		{
			return objectClasses.Cast<object>().Any( c => string.Equals( c as string, kGroupObjectType, StringComparison.OrdinalIgnoreCase ) ) ? kGroupObjectType : kUserObjectType;
		}
	}
}
