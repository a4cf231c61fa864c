using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	public partial class ProgressStatusControl
	{
		private const int kLeftColumnLeft = 8;
		private const int kRightColumnLeft = 220;

		/// <summary>
		/// Shows the values in the left (unit values, duration, man hours) or right (quantities,
		/// equipment hours, totals) column; with the percent legend they carry its colour (they are
		/// measured on the other basis than percent complete).
		/// </summary>
		public void ShowControls(bool isRightColumn, bool showPercentLegend, params Control[] controls)
		{
			foreach (Control control in controls)
			{
				control.Left = (isRightColumn ? kRightColumnLeft : kLeftColumnLeft);
				control.BackColor = (showPercentLegend ? lblPercentCompleteColor.BackColor : Color.Empty);
				control.Visible = true;
			}
		}

		public void HideControls(params Control[] controls)
		{
			foreach (Control control in controls)
			{
				control.Visible = false;
			}
		}
	}

	public partial class HourDetailsControl
	{
		private readonly ChartPanel mChart = new ChartPanel();
		private readonly Label mTitle = new Label();

		/// <summary>Names the hours the panel shows: the basis of the planned hours and the kind (man, equipment).</summary>
		public void SetLabels(string plannedTitle, string kind)
		{
			if (mTitle.Parent == null)
			{
				mTitle.Name = "lblTitle";
				mTitle.AutoSize = true;
				mTitle.Location = new Point(kChartLeft, 8);
				Controls.Add(mTitle);
			}
			mTitle.Text = String.Format("{0} / {1}", plannedTitle, kind);
		}

		private const int kChartLeft = 220;

		/// <summary>Draws the planned, expended and forecast hours as bars.</summary>
		public void DrawChart(double planned, double complete, double forecast)
		{
			if (mChart.Parent == null)
			{
				mChart.Name = "chart";
				mChart.Bounds = new Rectangle(kChartLeft, 34, 190, 120);
				Controls.Add(mChart);
			}
			mChart.SetBars(new[] { UIContent.Planned, "Expended", "Forecast" }, new[] { planned, complete, forecast });
		}
	}

	public partial class ProductionDetailsControl
	{
		private readonly ChartPanel mChart = new ChartPanel();

		/// <summary>Draws the planned, average and most recent production against the days.</summary>
		public void DrawChart(double[] days, double[] plannedValues, double[] averageValues, double[] mostRecentValues)
		{
			if (mChart.Parent == null)
			{
				mChart.Name = "chart";
				mChart.Bounds = new Rectangle(220, 34, 190, 160);
				Controls.Add(mChart);
			}
			mChart.SetLines(days, new[] { UIContent.Planned, "Average", "Most recent" }, new[] { plannedValues, averageValues, mostRecentValues });
		}
	}

	/// <summary>A small chart of the job progress panels: bars of values, or lines of values against days.</summary>
	internal class ChartPanel : Panel
	{
		private static readonly Color[] kColors = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen };
		private string[] mNames = new string[0];
		private double[] mBarValues;
		private double[] mDays;
		private double[][] mLineValues;

		public ChartPanel()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			BorderStyle = BorderStyle.FixedSingle;
		}

		public void SetBars(string[] names, double[] values)
		{
			mNames = names;
			mBarValues = values;
			mDays = null;
			mLineValues = null;
			Invalidate();
		}

		public void SetLines(double[] days, string[] names, double[][] values)
		{
			mNames = names;
			mDays = days;
			mLineValues = values;
			mBarValues = null;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (mBarValues != null)
			{
				PaintBars(e.Graphics);
			}
			else if (mDays != null && mDays.Length > 0)
			{
				PaintLines(e.Graphics);
			}
		}

		private void PaintBars(Graphics graphics)
		{
			double max = Math.Max(mBarValues.Select(Math.Abs).DefaultIfEmpty(0.0).Max(), 1e-9);
			int rowHeight = Math.Max(1, (ClientSize.Height - 4) / Math.Max(1, mBarValues.Length));
			const int kNameWidth = 70;
			for (int i = 0; i < mBarValues.Length; i++)
			{
				int top = 2 + i * rowHeight;
				TextRenderer.DrawText(graphics, mNames[i], Font, new Rectangle(2, top, kNameWidth, rowHeight), Color.Black, TextFormatFlags.VerticalCenter);
				int width = (int)((ClientSize.Width - kNameWidth - 6) * Math.Abs(mBarValues[i]) / max);
				using (Brush brush = new SolidBrush(kColors[i % kColors.Length]))
				{
					graphics.FillRectangle(brush, kNameWidth + 2, top + 3, width, Math.Max(1, rowHeight - 6));
				}
			}
		}

		private void PaintLines(Graphics graphics)
		{
			double minDay = mDays.Min();
			double maxDay = Math.Max(mDays.Max(), minDay + 1e-9);
			double maxValue = Math.Max(mLineValues.SelectMany(v => v).DefaultIfEmpty(0.0).Max(), 1e-9);
			Rectangle area = new Rectangle(4, 4, ClientSize.Width - 8, ClientSize.Height - 8 - Font.Height);
			for (int series = 0; series < mLineValues.Length; series++)
			{
				double[] values = mLineValues[series];
				List<PointF> points = new List<PointF>();
				for (int i = 0; i < values.Length && i < mDays.Length; i++)
				{
					float x = area.Left + (float)((mDays[i] - minDay) / (maxDay - minDay) * area.Width);
					float y = area.Bottom - (float)(values[i] / maxValue * area.Height);
					points.Add(new PointF(x, y));
				}
				using (Pen pen = new Pen(kColors[series % kColors.Length], 2f))
				{
					if (points.Count > 1)
					{
						graphics.DrawLines(pen, points.ToArray());
					}
				}
				TextRenderer.DrawText(graphics, mNames[series], Font, new Point(area.Left + series * (area.Width / 3), area.Bottom + 2), kColors[series % kColors.Length]);
			}
		}
	}
}
