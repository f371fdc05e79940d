/*
 * Paints a panel background in which the chosen corners appear rounded. OnPaintBackground first
 * floods the whole area with the parent's colour. It then covers it with the panel's own colour: a
 * central rectangle shrunk by the radius on each edge whose two corners are both rounded, strips
 * along those edges between the corners, and a quarter-disc wedge at each rounded corner, whose
 * square is first given back the parent's colour (the rectangle covers it when a neighbouring
 * corner is square). The corner flags and the radius are plain fields that are read only while
 * painting, so a change shows on the next paint.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class RoundedPanel : Panel
    {
        
        #region Fields

        private bool roundTopLeft;
        private bool roundTopRight;
        private bool roundBottomLeft;
        private bool roundBottomRight;
        /// <summary>
        /// Pixel size of each rounding. It is used both as the inset of the strips and as half the
        /// side of the square that bounds each corner arc.
        /// </summary>
        private int radius;

        #endregion
        
        #region Properties

        public int Radius
        {
            get { return radius; }
            set { radius=value; }
        }

        public bool RoundTopLeft
        {
            get { return this.roundTopLeft; }
            set { this.roundTopLeft = value; }
        }

        public bool RoundTopRight
        {
            get { return this.roundTopRight; }
            set { this.roundTopRight = value; }
        }

        public bool RoundBottomLeft
        {
            get { return this.roundBottomLeft; }
            set { this.roundBottomLeft = value; }
        }

        public bool RoundBottomRight
        {
            get { return this.roundBottomRight; }
            set { this.roundBottomRight = value; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Created by InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components; 

        public RoundedPanel()
        {
            roundTopLeft = false;
            roundTopRight = false;
            roundBottomLeft = false;
            roundBottomRight = false;
            radius = 5;
            this.InitializeComponent();
            // Set after InitializeComponent in both constructors, because every paint covers the
            // parent colour with the panel colour.
            this.DoubleBuffered = true;
        }

        public RoundedPanel(IContainer container)
        {
            // Adds the panel to the given container first, so it is disposed along with that
            // container; a null container throws here.
            container.Add(this);
            roundTopLeft = false;
            roundTopRight = false;
            roundBottomLeft = false;
            roundBottomRight = false;
            radius = 5;

            this.InitializeComponent();
            this.DoubleBuffered = true;
        }
        #endregion

        #region Overridden Functions

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Relies on Parent being set when painting; whatever the later fills leave uncovered
            // shows the parent's colour.
            Brush parentBrush = new SolidBrush(this.Parent.BackColor);
            g.FillRectangle(parentBrush, new Rectangle(0, 0, Width, Height));

            Brush b = new SolidBrush(this.BackColor);

            // Main rectangle
            int mainWidth = this.Width;
            int mainHeight = this.Height;
            int dx = 0;
            int dy = 0;
            // Each edge is inset only when both corners on that edge are rounded. For example,
            // with Width 100, Height 50, radius 5 and all four corners rounded, the main rectangle
            // becomes (5, 5, 90, 40).
            if (roundTopLeft && roundTopRight)
            {
                mainHeight -= radius;
                dy += radius;
            }

            if (roundBottomLeft && roundBottomRight)
            {
                mainHeight -= radius;
            }

            if (roundTopLeft && roundBottomLeft)
            {
                mainWidth -= radius;
                dx += radius;
            }

            if (roundTopRight && roundBottomRight)
            {
                mainWidth -= radius;
            }

            g.FillRectangle(b, new Rectangle(dx, dy, mainWidth, mainHeight));

            // Top rectangle
            if (roundTopLeft && roundTopRight && Width - 2 * radius > 0)
            {
                // Fills the band above dy between the two corner squares. The width check skips it
                // when the corners would meet, e.g. Width 8 with radius 5.
                g.FillRectangle(b, new Rectangle(radius, 0, Width - 2 * radius, radius));
            }

            // Bottom rectangle
            if (roundBottomLeft && roundBottomRight && Width - 2 * radius > 0)
            {
                g.FillRectangle(b, new Rectangle(radius, Height - radius, Width - 2 * radius, radius));
            }

            // Left rectangle
            if (roundTopLeft && roundBottomLeft && Height - 2 * radius > 0)
            {
                g.FillRectangle(b, new Rectangle(0, radius, radius, Height - 2 * radius));
            }

            // Right rectangle
            if (roundTopRight && roundBottomRight && Height - 2 * radius > 0)
            {
                g.FillRectangle(b, new Rectangle(Width - radius, radius, radius, Height - 2 * radius));
            }

            // Top left corner
            if (roundTopLeft)
            {
                GraphicsPath gp = new GraphicsPath();
                // GDI+ measures angles clockwise from the x axis, so 180 plus a 90 sweep is the
                // upper-left quarter of the 2r by 2r square at the origin. The two lines close the
                // path through its centre (r, r) into a wedge.
                gp.AddArc(new Rectangle(0, 0, radius * 2, radius * 2), 180, 90);
                gp.AddLine(0, radius, radius, radius);
                gp.AddLine(radius, radius, radius, 0);

                g.FillRectangle(parentBrush, new Rectangle(0, 0, radius, radius));
                // Outlining in the same colour as the fill also covers the wedge's edge pixels.
                using (Pen pen = new Pen(b)) g.DrawPath(pen, gp);
                g.FillPath(b, gp);
                gp.Dispose();
            }

            // Top right corner
            if (roundTopRight)
            {
                GraphicsPath gp = new GraphicsPath();
                // Sweeps 270 to 360, the upper-right quarter of the square whose left edge is at
                // Width minus 2r.
                gp.AddArc(new Rectangle(Width - (radius * 2), 0, radius * 2, radius * 2), 270, 90);
                gp.AddLine(Width - radius, 0, Width - radius, radius);
                gp.AddLine(Width - radius, radius, Width, radius);

                g.FillRectangle(parentBrush, new Rectangle(Width - radius, 0, radius, radius));
                using (Pen pen = new Pen(b)) g.DrawPath(pen, gp);
                g.FillPath(b, gp);
                gp.Dispose();
            }

            // Bottom left corner
            if (roundBottomLeft)
            {
                GraphicsPath gp = new GraphicsPath();
                // Sweeps 90 to 180, the lower-left quarter of the square ending at Height.
                gp.AddArc(new Rectangle(0, Height - (radius * 2), radius * 2, radius * 2), 90, 90);
                gp.AddLine(0, Height - radius, radius, Height - radius);
                gp.AddLine(radius, Height - radius, radius, Height);

                g.FillRectangle(parentBrush, new Rectangle(0, Height - radius, radius, radius));
                using (Pen pen = new Pen(b)) g.DrawPath(pen, gp);
                g.FillPath(b, gp);
                gp.Dispose();
            }

            // Bottom right corner
            if (roundBottomRight)
            {
                GraphicsPath gp = new GraphicsPath();
                // Sweeps 0 to 90, the lower-right quarter; the lines close the wedge through
                // (Width - r, Height - r).
                gp.AddArc(new Rectangle(Width - (radius * 2), Height - (radius * 2), radius * 2, radius * 2), 0, 90);
                gp.AddLine(Width - radius, Height, Width - radius, Height - radius);
                gp.AddLine(Width - radius, Height - radius, Width, Height - radius);

                g.FillRectangle(parentBrush, new Rectangle(Width - radius, Height - radius, radius, radius));
                using (Pen pen = new Pen(b)) g.DrawPath(pen, gp);
                g.FillPath(b, gp);
                gp.Dispose();
            }
            parentBrush.Dispose();
            b.Dispose();
        }

        #endregion

        #region IDisposable Pattern

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
