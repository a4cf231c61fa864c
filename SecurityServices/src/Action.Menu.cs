using System;

namespace TalvoNix.SecurityServices
{
	public partial class Action
	{
		/// <summary>The identifier of the menu the action sits under (e.g. "View"); null for a top-level action.</summary>
		public string ParentIdentifier { get; set; }
	}
}
