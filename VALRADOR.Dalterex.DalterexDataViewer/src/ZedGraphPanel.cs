/*
 * A panel that hosts a ZedGraph graph and zooms it horizontally with its own zoom in / zoom out / reset
 * buttons. With AllowAutoScroll the graph is drawn HorizontalZoomFactor times wider than the panel,
 * which scrolls along it; without it the x scale narrows to 1 / HorizontalZoomFactor of the data's
 * range (DataXMin to DataXMax) and the graph's own scroll bar moves within that range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using VALRADOR.Dalterex.Properties;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class ZedGraphPanel : UserControl
    {
        private ZedGraphControl graph;
        private Panel pnlGraph;
        private FlowLayoutPanel pnlControls;
        private Button btnZoomIn;
        private Button btnZoomOut;
        private Button btnZoomReset;

        private bool allowAutoScroll;
        private bool displayControls;
        private double horizontalZoomFactor = 1d;
        private double maxHorizontalZoomFactor = 1d;
        private double dataXMin;
        private double dataXMax;

        /// <summary>
        /// Raised when the horizontal zoom changes.
        /// </summary>
        public event EventHandler ZoomChangedEvent;

        public ZedGraphPanel()
        {
            this.graph = new ZedGraphControl();
            this.pnlGraph = new Panel();
            this.pnlControls = new FlowLayoutPanel();
            this.btnZoomIn = newButton(Resources.zoomButtonPlus, "Zoom in");
            this.btnZoomOut = newButton(Resources.zoomButtonMinus, "Zoom out");
            this.btnZoomReset = newButton(Resources.zoomButtonReset, "Reset zoom");
            this.btnZoomIn.Click += delegate { HorizontalZoomFactor *= 2d; };
            this.btnZoomOut.Click += delegate { HorizontalZoomFactor /= 2d; };
            this.btnZoomReset.Click += delegate { HorizontalZoomFactor = 1d; };

            this.pnlControls.Dock = DockStyle.Top;
            this.pnlControls.AutoSize = true;
            this.pnlControls.Visible = false;
            this.pnlControls.Controls.AddRange(new Control[] { this.btnZoomIn, this.btnZoomOut, this.btnZoomReset });

            this.graph.Location = new Point(0, 0);
            this.pnlGraph.Dock = DockStyle.Fill;
            this.pnlGraph.Controls.Add(this.graph);
            this.pnlGraph.Resize += delegate { layoutGraph(); };

            this.Controls.Add(this.pnlGraph);
            this.Controls.Add(this.pnlControls);
        }

        private static Button newButton(Image image, string text)
        {
            Button btn = new Button();
            btn.Size = new Size(24, 24);
            btn.Image = image;
            btn.AccessibleName = text;
            return btn;
        }

        /// <summary>
        /// The hosted graph.
        /// </summary>
        public ZedGraphControl Graph
        {
            get { return this.graph; }
        }

        /// <summary>
        /// When true, zooming widens the graph and the panel scrolls along it.
        /// </summary>
        public bool AllowAutoScroll
        {
            get { return this.allowAutoScroll; }
            set
            {
                this.allowAutoScroll = value;
                this.pnlGraph.AutoScroll = value;
                layoutGraph();
            }
        }

        /// <summary>
        /// When true, the mouse zooms the graph horizontally as well.
        /// </summary>
        public bool AllowHorizontalZoom
        {
            get { return this.graph.IsEnableHZoom; }
            set { this.graph.IsEnableHZoom = value; }
        }

        /// <summary>
        /// Shows the panel's own zoom buttons.
        /// </summary>
        public bool DisplayControls
        {
            get { return this.displayControls; }
            set
            {
                this.displayControls = value;
                this.pnlControls.Visible = value;
            }
        }

        public double MaxHorizontalZoomFactor
        {
            get { return this.maxHorizontalZoomFactor; }
            set
            {
                this.maxHorizontalZoomFactor = Math.Max(1d, value);
                if (this.horizontalZoomFactor > this.maxHorizontalZoomFactor)
                    HorizontalZoomFactor = this.maxHorizontalZoomFactor;
            }
        }

        /// <summary>
        /// The current horizontal zoom, 1 = none; kept between 1 and MaxHorizontalZoomFactor.
        /// </summary>
        public double HorizontalZoomFactor
        {
            get { return this.horizontalZoomFactor; }
            set
            {
                double zoom = Math.Max(1d, Math.Min(value, this.maxHorizontalZoomFactor));
                if (zoom == this.horizontalZoomFactor)
                    return;

                Scale scale = this.graph.GraphPane.XAxis.Scale;
                if (this.horizontalZoomFactor == 1d && !(this.dataXMax > this.dataXMin))
                {
                    this.dataXMin = scale.Min;
                    this.dataXMax = scale.Max;
                }
                this.horizontalZoomFactor = zoom;

                if (this.allowAutoScroll)
                {
                    layoutGraph();
                }
                else
                {
                    double width = (this.dataXMax - this.dataXMin) / zoom;
                    double min = (scale.Min + scale.Max - width) / 2d;
                    min = Math.Max(this.dataXMin, Math.Min(min, this.dataXMax - width));
                    scale.Min = min;
                    scale.Max = min + width;
                    this.graph.IsAutoScrollRange = false;
                    this.graph.ScrollMinX = this.dataXMin;
                    this.graph.ScrollMaxX = this.dataXMax;
                    this.graph.IsShowHScrollBar = zoom > 1d;
                    this.graph.AxisChange();
                }
                this.graph.Invalidate();

                if (ZoomChangedEvent != null)
                    ZoomChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The lowest x value of the data; zooming stays within DataXMin to DataXMax.
        /// </summary>
        public double DataXMin
        {
            get { return this.dataXMin; }
            set { this.dataXMin = value; }
        }

        /// <summary>
        /// The highest x value of the data.
        /// </summary>
        public double DataXMax
        {
            get { return this.dataXMax; }
            set { this.dataXMax = value; }
        }

        /// <summary>
        /// Widens MinimumSize to what the graph needs to show every x axis text label side by side.
        /// </summary>
        public void ForceComputeWidth()
        {
            GraphPane pane = this.graph.GraphPane;
            string[] labels = pane.XAxis.Scale.TextLabels;
            if (labels == null || labels.Length == 0)
                return;

            using (Graphics g = this.graph.CreateGraphics())
            {
                float widest = 0;
                Font font = pane.XAxis.Scale.FontSpec.GetFont(1f);
                foreach (string label in labels)
                    widest = Math.Max(widest, g.MeasureString(label, font).Width);

                int margin = (int)(pane.Rect.Width - pane.Chart.Rect.Width);
                int width = (int)Math.Ceiling(widest * labels.Length) + Math.Max(margin, 0);
                if (width > this.MinimumSize.Width)
                    this.MinimumSize = new Size(width, this.MinimumSize.Height);
            }
        }

        private void layoutGraph()
        {
            Size client = this.pnlGraph.ClientSize;
            if (this.allowAutoScroll && this.horizontalZoomFactor > 1d)
            {
                int height = this.pnlGraph.Height - SystemInformation.HorizontalScrollBarHeight;
                this.graph.Size = new Size((int)(this.pnlGraph.Width * this.horizontalZoomFactor), Math.Max(height, 0));
            }
            else
            {
                this.graph.Location = new Point(0, 0);
                this.graph.Size = client;
            }
        }
    }
}
