namespace TalvoNix.UserInterface
{
	/// <summary>A dialog that edits the business objects its RecordDialogController holds.</summary>
	public interface IRecordDialog
	{
		/// <summary>Called each time the controller shows other objects; binds its controls on the first call.</summary>
		void Init(RecordDialogController controller);
	}

	/// <summary>A record dialog that can step to the previous and next record and make a new one.</summary>
	public interface INavigableRecord
	{
	}
}
