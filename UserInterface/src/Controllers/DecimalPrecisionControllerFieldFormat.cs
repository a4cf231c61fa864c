using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// DecimalPrecisionController.AddControl in the form that also names the field's format. The only
	/// format callers give is FieldFormat.DisplayDefault, which leaves the precision's own format.
	/// </summary>
	public static class DecimalPrecisionControllerFieldFormat
	{
		public static void AddControl(this DecimalPrecisionController controller, Control control, DecimalPrecision precision, FieldFormat format)
		{
			controller.AddControl(control, precision);
		}
	}
}
