namespace TalvoNix.UserInterface
{
	public partial class HDForm
	{
		/// <summary>True while the window is open and holds its objects (not yet HDDisposed or disposed).</summary>
		public bool IsAlive
		{
			get { return !IsHDDisposed && !IsDisposed && !Disposing; }
		}
	}
}
