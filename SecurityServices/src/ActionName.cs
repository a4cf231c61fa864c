namespace TalvoNix.SecurityServices
{
	/// <summary>The identifiers of the product's common commands (Action.Identifier).</summary>
	public static class ActionName
	{
		public const string EditCut = "EditCut";
		public const string EditPaste = "EditPaste";
		public const string EditNew = "EditNew";
		public const string EditDelete = "EditDelete";
	}
}
