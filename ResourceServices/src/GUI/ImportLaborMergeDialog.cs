/*
 * Lets the user split 100 percentage points of weight across up to five sheets for one craft. The
 * form has five fixed label and text box pairs: the unused ones are hidden and the form is
 * shortened by their height. When a box is validated or its visibility changes, its value is
 * clamped to 0–100 and the shortfall or excess from 100 is moved onto the following boxes, then
 * the preceding ones, so the total returns to 100 when clamping allows. GetWeight reads each box
 * the same clamped way.
 */
using System;
using System.Windows.Forms;

using TalvoNix.UserInterface;


namespace TalvoNix.ResourceServices.GUI
{
	public class ImportLaborMergeDialog : TalvoNix.UserInterface.ImportLaborMergeForm
	{
		public bool Success = false;

		public Label[] mLabels;
		public TextBox[] mTextBoxes;
		public int mNumSheets;

		/// <summary>
		/// numSheets must be 1 to 5; 0 would index mTextBoxes[-1] when sizing, and more than 5
		/// would index past the arrays.
		/// </summary>
		public ImportLaborMergeDialog(string craft, int numSheets)
		{
			mNumSheets = numSheets;

			mLabels = new Label[] {label1, label2, label3, label4, label5}; 
			mTextBoxes = new TextBox[] {textBox1, textBox2, textBox3, textBox4, textBox5};

			if (mNumSheets != 5)
			{
				// The form shrinks by the vertical distance between the last used box and
				// textBox5, removing the space left by the hidden rows.
				int diff = this.textBox5.Location.Y - this.mTextBoxes[mNumSheets-1].Location.Y;
				this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - diff);
			}

			for ( int i = 0; i < mLabels.Length; i++)
			{
				if (i >= numSheets)
				{
					mLabels[i].Visible = false;
					mTextBoxes[i].Visible = false;
				}
				else
				{
					this.mTextBoxes[i].Validated += new EventHandler(this.ValidateText);
					this.mTextBoxes[i].VisibleChanged += new EventHandler(this.ValidateText);
				}
			}

			// The first weight starts at 100, so the starting total is 100 with the other boxes at
			// zero.
			this.mTextBoxes[0].Text = "100";

			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

			// restore remembered states
			UserPreferences.LoadPreferences(Name, this);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// save off the state
			UserPreferences.SavePreferences(Name, this);

			Success = true;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Success = false;
			Close();
		}

		/// <summary>
		/// Example with three sheets at 60, 40 and 50: after box 2 is set to 50 the total is 150,
		/// leaving -50 to move. No box follows box 2, so the backward pass lowers box 1 from 40 to
		/// 0 (only -40 fits), and box 0 absorbs the remaining -10, ending at 50, 0, 50.
		/// </summary>
		private void ValidateText(object sender, EventArgs e)
		{
			int movedIndex = Array.IndexOf(mTextBoxes, sender);

			// clamp the moved weight
			double movedWeight = this.GetWeight(movedIndex);		
			this.mTextBoxes[movedIndex].Text = movedWeight.ToString();
			
			// total weight = movedWeight + X Y Z, need to find X Y Z
			double totalWeight = 0;
			for (int i = 0; i < this.mNumSheets; i++)
			{
				totalWeight += this.GetWeight(i);
			}
			double pointsToRedistribute = 100 - totalWeight;

			for ( int i = movedIndex + 1; i < mNumSheets; i++ )
			{
				double currentWeight = this.GetWeight(i);
				double newWeight = Math.Min(currentWeight + pointsToRedistribute, 100);
				newWeight = Math.Max(0, newWeight);
				double actualChange = newWeight - currentWeight;

				this.mTextBoxes[i].Text = newWeight.ToString();
				pointsToRedistribute = pointsToRedistribute - actualChange;
				// The tolerance stops tiny floating-point leftovers from spreading into more
				// boxes.
				if (Math.Abs(pointsToRedistribute) < 0.0001)
				{
					pointsToRedistribute = 0;
					break;
				}
			}

			if (pointsToRedistribute != 0)
			{
				// looks like some more points need assigning
				for (int i = movedIndex - 1; i >= 0; i--)
				{
					double currentWeight = this.GetWeight(i);
					double newWeight = Math.Min(currentWeight + pointsToRedistribute, 100);
					newWeight = Math.Max(0, newWeight);
					double actualChange = newWeight - currentWeight;

					this.mTextBoxes[i].Text = newWeight.ToString();
					pointsToRedistribute = pointsToRedistribute - actualChange;
					if (Math.Abs(pointsToRedistribute) < 0.0001)
					{
						break;
					}
				}
			}
		}

		public void SetLabel(int i, string text)
		{
			this.mLabels[i].Text = text;
		}

		/// <summary>
		/// Text that fails to parse (a non-null result from the parser) and negative values both
		/// give 0; values above 100 give 100.
		/// </summary>
		public double GetWeight(int i)
		{
			TextBox tb = this.mTextBoxes[i];
			double val = 0;
			if ( null != NumberParser.ParseDoubleReturnError(tb.Text, out val, null, System.Globalization.NumberStyles.Any)
				|| val < 0 )
			{
				val = 0;
			}
			if (val > 100)
			{
				val = 100;
			}
			return val;
		}

		public void SetHelpText(string craft)
		{
			this.lblHelp.Text = String.Format(UIContent.ImportLaborMergeDialogLabelHelp, craft);
		}
	}
}
