/*
 * The tree of a job's locations: the job as its first, root node, the locations beneath it, each
 * location's child locations and targets beneath it, and each target's recorded sequences beneath
 * the target.
 */
using System.Data;
using System.Drawing;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class LocationTree : TreeView
    {
        /// <summary>
        /// Shows the job read from the open connection.
        /// </summary>
        public void Populate(IDbConnection conn)
        {
            // The root takes the data source's file name without extension, so a data source of
            // Survey.db gives "Survey"; a connection that is not a DbConnection, or an empty name,
            // gives "Job".
            DbConnection dbConn = conn as DbConnection;
            string jobName = dbConn != null ? Path.GetFileNameWithoutExtension(dbConn.DataSource) : "";
            TreeNode root = new TreeNode(jobName == "" ? "Job" : jobName);

            // The LocationTreeNode constructors recurse through child locations, targets and
            // sequences, so the whole tree is built here before the visible nodes are touched.
            foreach (Location location in VALRADOR.Dalterex.Location.GetList(conn))
            {
                root.Nodes.Add(new LocationTreeNode(location));
            }

            // The old tree is replaced between BeginUpdate and EndUpdate, so it is redrawn once;
            // expanding the root shows only the top-level locations.
            this.BeginUpdate();
            this.Nodes.Clear();
            this.Nodes.Add(root);
            root.Expand();
            this.EndUpdate();
        }

        public void Clear()
        {
            this.Nodes.Clear();
        }

        public void Expand(TreeNode node)
        {
            node.Expand();
        }

        public void Collapse(TreeNode node)
        {
            node.Collapse();
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // The node is drawn first, and then the base method raises the DrawNode event for any
            // handlers.
            DrawNode(this, e);
            base.OnDrawNode(e);
        }

        /// <summary>
        /// Draws the selected node's highlight and name itself (Mono leaves them out), and any other
        /// node by default.
        /// </summary>
        internal static void DrawNode(TreeView tree, DrawTreeNodeEventArgs e)
        {
            // A node that is not selected is left to the default drawing.
            if ((e.State & TreeNodeStates.Selected) == 0)
            {
                e.DrawDefault = true;
                return;
            }
            // The highlight color is used only while the tree has focus; otherwise the selection
            // is drawn in the control color. The node's own font is used when it has one, and the
            // tree's font when it does not.
            e.Graphics.FillRectangle(tree.Focused ? SystemBrushes.Highlight : SystemBrushes.Control, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? tree.Font, e.Bounds, tree.Focused ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter);
        }
    }

    public class LocationTreeNode : TreeNode
    {
        private Location location;

        /// <summary>
        /// Child locations are added before targets, and the recursion goes as deep as the
        /// locations nest.
        /// </summary>
        public LocationTreeNode(Location location)
            : base(location.Name)
        {
            this.location = location;

            foreach (Location child in location.ChildLocations)
            {
                this.Nodes.Add(new LocationTreeNode(child));
            }
            foreach (Target target in location.ChildTargets)
            {
                this.Nodes.Add(new TargetTreeNode(target));
            }
        }

        public Location Location
        {
            get { return this.location; }
        }
    }

    public class TargetTreeNode : TreeNode
    {
        private Target target;

        public TargetTreeNode(Target target)
            : base(target.Name)
        {
            this.target = target;

            // Sequences are the leaves of the tree; each node keeps its sequence for callers to
            // reach through the Sequence property.
            foreach (Sequence sequence in target.Sequences)
            {
                this.Nodes.Add(new SequenceTreeNode(sequence));
            }
        }

        public Target Target
        {
            get { return this.target; }
        }
    }

    public class SequenceTreeNode : TreeNode
    {
        private Sequence sequence;

        public SequenceTreeNode(Sequence sequence)
            : base(sequence.Name)
        {
            this.sequence = sequence;
        }

        public Sequence Sequence
        {
            get { return this.sequence; }
        }
    }
}
