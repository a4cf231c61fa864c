using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the cost curve record dialog: the curve and its points.
	/// </summary>
	public class CostCurveRecordForm : RecordForm
	{
		public GridControlEx gridPoints;
		public TextBox txtDescription;
		public TextBox txtNumberOfPoints;

		public Button btnOk
		{
			get { return btnOK; }
		}

		public CostCurveRecordForm()
		{
			gridPoints = new GridControlEx();
			gridPoints.Name = "gridPoints";
			gridPoints.Size = new Size(520, 200);
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			txtNumberOfPoints = new TextBox();
			txtNumberOfPoints.Name = "txtNumberOfPoints";
			txtNumberOfPoints.Width = 260;
			AddField(null, gridPoints);
			AddField(NewLabel("Description:"), txtDescription);
			AddField(NewLabel("Number Of Points:"), txtNumberOfPoints);
		}
	}
}
