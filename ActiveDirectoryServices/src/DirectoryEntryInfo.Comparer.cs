using System;
using System.Collections.Generic;

namespace TalvoNix.ActiveDirectoryServices
{
	public partial class DirectoryEntryInfo
	{
		/// <summary>The entry as a list shows it: its name.</summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>Orders entries by their text (ToString), as lists show them.</summary>
		public class ComparerToString : IComparer<DirectoryEntryInfo>
		{
			public static readonly ComparerToString Instance = new ComparerToString();

			public int Compare(DirectoryEntryInfo x, DirectoryEntryInfo y)
			{
				return StringComparer.CurrentCultureIgnoreCase.Compare(x == null ? null : x.ToString(), y == null ? null : y.ToString());
			}
		}
	}
}
