/*
 * Draws a vertical list of 28 wire pairs, each row as two rounded boxes labelled with wire
 * numbers, and lets the user toggle whether each pair is shown. Two parallel arrays hold the
 * per-row state. AvailableWires recomputes availability from eight wire flags, SelectedPairs
 * copies selections in and out, and a left click flips one available row. OnPaint colours each row
 * from these arrays, and OnMouseMove shows a tooltip for the row under the pointer. Row i spans y
 * from i*18+1 up to i*18+16, so the 3-pixel gaps between rows respond to nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
	public class PairList : System.Windows.Forms.UserControl
	{
		private const int VALUE_HEIGHT = 18;
		private const int WIRE_DIAM = 15;
		private const int PAIR_COUNT = 28;
		private const int WIRE_COUNT = 8;

		private Pen pen_available;
		private Brush brush_unavailable;
		private Brush brush_selected;
		private ToolTip toolTip;

		/// <summary>
		/// A row can be selected only while it is available: every setter and the click handler
		/// keep this rule.
		/// </summary>
		private bool[] selectedPairs;
		private bool[] availablePairs;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Write-only. The wire numbers returned by Utility are used 1-based, at value[wire-1]. A
		/// pair goes unavailable and unselected if either of its wires is false. A pair that
		/// becomes available again is reselected, while pairs that were already available keep
		/// their selection.
		/// </summary>
		public bool[] AvailableWires
		{
			set 
			{
				if (value.Length != WIRE_COUNT)
					throw new Exception("Invalid Property value: AvailableWires array must be of length: " + WIRE_COUNT);

				int index;
				byte frwire = 0, towire = 0;

				for (index = 0; index < PAIR_COUNT; index++)
				{
					Utility.ConvertScreenPairItemToPair(index, out frwire, out towire);
					if (!value[frwire-1] || !value[towire-1])
					{
						availablePairs[index] = false;
						selectedPairs[index] = false;
					}
					else if (!availablePairs[index])
					{
						availablePairs[index] = true;
						selectedPairs[index] = true;
					}
				}
				Invalidate();
				Update();
			}
		}

		/// <summary>
		/// The getter returns a fresh copy, so callers cannot change the internal state through it.
		/// </summary>
		public bool[] SelectedPairs
		{
			get 
			{
				bool[] copy = new bool[PAIR_COUNT];

				for (int i=0; i<PAIR_COUNT; i++)
					copy[i] = selectedPairs[i];
				return copy;
			}
			set 
			{
				if (value.Length != PAIR_COUNT)
					throw new Exception("The SelectedPairs array must be of length: " + PAIR_COUNT);

				for (int i=0; i<PAIR_COUNT; i++)
				{
					// A selection requested for an unavailable pair is dropped.
					selectedPairs[i] = value[i] && availablePairs[i];
				}
				if (Visible)
				{
					Invalidate();
					Update();
				}
			}
		}

		public PairList()
		{
			// All pairs start available and selected, until AvailableWires narrows them.
			selectedPairs = new bool[PAIR_COUNT];
			availablePairs = new bool[PAIR_COUNT];
			for (int i=0; i<PAIR_COUNT; i++)
			{
				selectedPairs[i] = true;
				availablePairs[i] = true;
			}

			InitializeComponent();

			// Double buffering keeps the full redraw after each toggle from flickering.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			// A pen width of 0 draws one-pixel lines at any scale.
			pen_available = new Pen(Color.FromArgb(64, 96, 128), 0); 
			brush_unavailable = Brushes.LightGray;
			brush_selected = Brushes.CornflowerBlue;

			toolTip = new ToolTip();
		}

		#region Event Raising Methods

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// Hit test: for y=40, row=2, top=37 and bot=52, so the pointer is on row 2; for y=53
			// it lies in the gap after row 2, and the tooltip hides.
			int row = e.Y/VALUE_HEIGHT;
			int top = row*VALUE_HEIGHT + 1;
			int bot = top+WIRE_DIAM;

			if (e.Y < top)
			{
				toolTip.Hide(this);
				return;
			}

			if (e.Y >= bot)
			{
				toolTip.Hide(this);
				return;
			}

			// Catches points below the last row, for example y=510, which gives row 28.
			if (row < 0 || row >= selectedPairs.Length)
			{
				toolTip.Hide(this);
				return;
			}

			int frwire, towire;
			Utility.ConvertDataItemToPair(row, out frwire, out towire);
			if (availablePairs[row])
			{
				if (selectedPairs[row])
					toolTip.Show("Pair " + frwire + "-" + towire + " is shown", this, e.X+10, e.Y+10, 10000);
				else
					toolTip.Show("Pair " + frwire + "-" + towire + " is hidden", this, e.X+10, e.Y+10, 10000);
			}
			else
				toolTip.Show("Pair " + frwire + "-" + towire + " is not available", this, e.X+10, e.Y+10, 10000);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			toolTip.Hide(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Set higher quality drawing.
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);

			Pen p = pen_available;
			string text;
			int index;
			byte frwire = 0, towire = 0;

			for (index=0; index<PAIR_COUNT; index++)
			{
				Utility.ConvertScreenPairItemToPair(index, out frwire, out towire);
				
				int left = 0;
				// Same row geometry as the hit tests in OnMouseMove and OnMouseClick; changing one
				// means changing all three.
				int top = index*VALUE_HEIGHT + 1;
				Rectangle r1 = new Rectangle(left, top, WIRE_DIAM, WIRE_DIAM);
				using (GraphicsPath gp = CreateRoundedRectanglePath(r1, 3))
				{
					e.Graphics.DrawPath(p, gp);
					if (!availablePairs[index])
						e.Graphics.FillPath(brush_unavailable, gp);
					else if (selectedPairs[index])
						e.Graphics.FillPath(brush_selected, gp);
				}

				text = String.Format("{0}", frwire);
				if (!availablePairs[index])
					TextRenderer.DrawText(e.Graphics, text, Font, r1, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				else if (selectedPairs[index])
					TextRenderer.DrawText(e.Graphics, text, Font, r1, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				else
					TextRenderer.DrawText(e.Graphics, text, Font, r1, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);

				// Moves to the second box: the 15-pixel box width plus a 2-pixel gap.
				r1.Offset(17, 0);
				using (GraphicsPath gp = CreateRoundedRectanglePath(r1, 3))
				{
					e.Graphics.DrawPath(p, gp);
					if (!availablePairs[index])
						e.Graphics.FillPath(brush_unavailable, gp);
					else if (selectedPairs[index])
						e.Graphics.FillPath(brush_selected, gp);
				}

				text = String.Format("{0}", towire);
				if (!availablePairs[index])
					TextRenderer.DrawText(e.Graphics, text, Font, r1, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				else if (selectedPairs[index])
					TextRenderer.DrawText(e.Graphics, text, Font, r1, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				else
					TextRenderer.DrawText(e.Graphics, text, Font, r1, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);

			}

			base.OnPaint (e);
		}
		
		protected override void OnMouseClick(MouseEventArgs e)
		{
			// Clicks count only while the control holds mouse capture; the hit test then matches
			// OnMouseMove, and unavailable rows ignore clicks.
			if (e.Button == MouseButtons.Left && this.Capture)
			{
				int index = e.Y/VALUE_HEIGHT;
				int top = index*VALUE_HEIGHT + 1;
				int bot = top+WIRE_DIAM;
				if (index >= 0 && index < availablePairs.Length && e.Y >= top && e.Y < bot && availablePairs[index])
				{
					selectedPairs[index] = !selectedPairs[index];
					Invalidate();
					Update();
				}
			}

			base.OnMouseClick (e);
		}
		#endregion

		/// <summary>
		/// Builds a closed outline from four corner arcs, each in a square of side 2*cornerRadius,
		/// joined by straight edges. Callers own the returned path and dispose it, as OnPaint does
		/// with using.
		/// </summary>
		public static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
		{
			GraphicsPath roundedRect = new GraphicsPath();
			roundedRect.AddArc(rect.X, rect.Y, cornerRadius*2, cornerRadius*2, 180, 90);
			roundedRect.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius * 2, rect.Y);
			roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
			roundedRect.AddLine(rect.Right, rect.Y + cornerRadius * 2, rect.Right, rect.Y + rect.Height - cornerRadius * 2);
			roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
			roundedRect.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);
			roundedRect.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
			roundedRect.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
			roundedRect.CloseFigure();
			return roundedRect;
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}

			// The tooltip and the pen are created in the constructor and not added to components, so
			// they are disposed here.
			if( disposing )
			{
				toolTip.Dispose();
				pen_available.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.AutoScaleMode = AutoScaleMode.Font;
		}
		#endregion
		#endregion
	}
}
