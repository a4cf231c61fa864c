using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// Objects put under an object in another unit of measure (e.g. details dropped onto another
	/// progress item): the user decides whether their unit-dependent values are converted, and gives
	/// the factor where the units do not convert through their own factors.
	/// </summary>
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>
		/// Asks the user whether the unit-dependent values (quantities, unit values) of the objects are
		/// converted from the source unit to the destination unit; false when the units are missing or
		/// the user may not be asked. factors holds, by object UID, NaN for units that convert through
		/// their factors and a factor (1) for those that do not.
		/// </summary>
		protected bool IsUMDependentValuesConversionRequired(BusinessObject businessObject, UnitOfMeasure sourceUM, UnitOfMeasure destUM, Hashtable factors)
		{
			if (sourceUM == null || destUM == null || !UIHelper.IsUserInteractionAllowed)
			{
				return false;
			}
			string text = String.Format(UIContent.UnitOfMeasureConvertValuesPrompt, sourceUM.Name, destUM.Name);
			return MessageBox.Show(text, UIContent.Attention, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// Asks the user for the factor of each object whose units do not convert through their factors
		/// (a number in factors; NaN entries convert by themselves); returns the factors.
		/// </summary>
		protected Hashtable ModifyConversionFactors(Job job, Hashtable factors)
		{
			if (!UIHelper.IsUserInteractionAllowed)
			{
				return factors;
			}
			foreach (object uid in new ArrayList(factors.Keys))
			{
				double factor = (double)factors[uid];
				if (!Double.IsNaN(factor))
				{
					factors[uid] = AskFactor(factor);
				}
			}
			return factors;
		}

		private static double AskFactor(double factor)
		{
			using (Form form = new Form())
			{
				form.Text = UIContent.Attention;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ClientSize = new Size(360, 110);
				Label lblPrompt = new Label { Name = "lblPrompt", Text = UIContent.UnitOfMeasureConversionFactorPrompt, Location = new Point(12, 8), Size = new Size(336, 40) };
				NumericUpDown nudFactor = new NumericUpDown { Name = "nudFactor", DecimalPlaces = 6, Minimum = 0.000001m, Maximum = 1000000m, Value = (decimal)Math.Max(0.000001, Math.Min(1000000.0, factor)), Location = new Point(12, 50), Width = 336 };
				Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 78) };
				Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 78) };
				form.Controls.AddRange(new Control[] { lblPrompt, nudFactor, btnOK, btnCancel });
				form.AcceptButton = btnOK;
				form.CancelButton = btnCancel;
				return (form.ShowDialog(Form.ActiveForm) == DialogResult.OK ? (double)nudFactor.Value : factor);
			}
		}
	}
}
