using System;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// A user command (menu item, toolbar button) known by its identifier, e.g. "EditCut".
	/// </summary>
	public class Action
	{
		private string mIdentifier;

		public Action(string identifier)
		{
			mIdentifier = identifier;
		}

		public string Identifier
		{
			get { return mIdentifier; }
		}

		public override string ToString()
		{
			return mIdentifier;
		}
	}

	/// <summary>
	/// The interface an action is shown in.
	/// </summary>
	[Flags]
	public enum InterfaceFlags
	{
	}
}
