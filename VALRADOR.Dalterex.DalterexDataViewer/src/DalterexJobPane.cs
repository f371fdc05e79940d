/*
 * Shows one job file as a pane with a notes box, a sequence tree of locations and targets, a
 * manual test tree and a tab area where opened sequences and manual test groups appear. The
 * constructor reads both trees and the job note from the SQLite file named by the connection
 * string. Each later edit opens its own short-lived connection and transaction, writes the change
 * and reads the file back to confirm it before the tree or the model object is changed. Two
 * dictionaries map each open sequence or manual test type to its tab, so opening it again selects
 * that tab instead of building another; closeTabPage drops the mapping and disposes the tab's
 * contents. AfterSelect sets which tree buttons are enabled from the kind of node selected.
 */
namespace VALRADOR.Dalterex.DalterexDataViewer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    using ZedGraph;
    using VALRADOR.Dalterex;
    using Location = VALRADOR.Dalterex.Location;

    /// <summary>
    /// <para>The main class for data viewing contained in this assembly.</para>
    /// <para>Each instance of <c>DalterexJobPane</c> displays its own data using
    /// <c>DalterexSequencePane</c>s and <c>ManualTestPane</c>s.</para>
    /// </summary>
    public class DalterexJobPane : UserControl
    {
        #region Instance Variables
        /// <summary>
        /// Connection string of the job file. No connection stays open; each database step in this
        /// class opens and closes its own connection from this value.
        /// </summary>
        private string dbConnString = null;

        /// <summary>
        /// Maps each opened sequence to its tab, so a sequence has at most one tab. Double-clicking
        /// a sequence that is already open selects its tab, and closeTabPage removes the entry when
        /// the tab closes.
        /// </summary>
        private Dictionary<Sequence, TabPage> sequences = new Dictionary<Sequence, TabPage>();
        /// <summary>
        /// Maps a manual test type to its tab, one tab per type. The key is either a root node's
        /// Tag type or a test's runtime type, depending on which node opened the tab. The first
        /// control of each registered page is the ManualTestPane built with it.
        /// </summary>
        private Dictionary<Type, TabPage> manualTests = new Dictionary<Type, TabPage>();

        /// <summary>
        /// Hover hints for the four tree buttons and the notes box.
        /// </summary>
        private ToolTip toolTip = null;
        /// <summary>
        /// Info balloon titled Changes Saved. It is shown by hand for two seconds beside a label
        /// after a successful write, rather than attached to a control.
        /// </summary>
        private ToolTip savedTip = null;
        #endregion // Instance Variables



        #region Constructor
        /// <summary>
        /// <para>Creates a new data viewing pane.</para>
        /// </summary>
        /// <param name="dbConnString">The connection string of the job file opened in this pane.</param>
        /// <exception cref="SQLiteException">
        /// Thrown when the database specified does not exist 
        /// or could not be opened.
        /// </exception>
        public DalterexJobPane(string dbConnString)
        {
            // Stored before anything else, because every later handler opens its own connection
            // from it.
            this.dbConnString = dbConnString;

            this.InitializeComponent();

            // Without visual styles the tabs are drawn as buttons; OnPaint repeats this check on
            // every paint.
            if (!VisualStyleRenderer.IsSupported)
            {
                this.tabsData.Appearance = TabAppearance.Buttons;
            }

            // Creates the tree control before Populate fills it from the database.
            this.treeSequence.CreateControl();

            // The connection is held only while loading. Open throws SQLiteException when the file
            // cannot be opened, and that exception leaves the constructor uncaught.
            using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
            {
                conn.Open();
                this.treeSequence.Populate(conn);

                this.treeManual.Populate(conn);
                // The notes box is read-only; its text changes only through the Edit link handler.
                this.txtJobNotes.Text = DBJobNote.GetJobNote(conn);
            }

            this.toolTip = new ToolTip();
            // Hints appear after 500 ms, reappear 500 ms after moving to another control and stay
            // up for 10 s. ShowAlways shows them even when the pane's form is not active.
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.ShowAlways = true;

            this.toolTip.SetToolTip(this.btnAddLocation, "Adds a " +
                "Location beneath the currently selected node");
            this.toolTip.SetToolTip(this.btnAddTarget, "Adds a Target " +
                "beneath the currently selected Location");
            this.toolTip.SetToolTip(this.btnDelete, "Deletes the " +
                "currently selected Location or Target");
            this.toolTip.SetToolTip(this.btnEdit, "Changes the name of the " +
                "currently selected Location or Target");

            this.toolTip.SetToolTip(this.txtJobNotes, "Notes for this job");

            this.savedTip = new ToolTip();
            this.savedTip.ToolTipIcon = ToolTipIcon.Info;
            this.savedTip.ToolTipTitle = "Changes Saved";
        }
        #endregion


        /// <summary>
        /// Checks visual style support again on each paint, so the tab appearance follows any
        /// change in that support while the pane is open.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                this.tabsData.Appearance = TabAppearance.Normal;
            }
            else
            {
                this.tabsData.Appearance = TabAppearance.Buttons;
            }

            base.OnPaint (e);
        }


        private void DalterexJobPane_Load(object sender, EventArgs e)
        {

        }


        #region Tree Context Menu Evens
        /// <summary>
        /// Expands the node that NodeMouseClick saved in the context menu's Tag; a missing node or
        /// one without children is ignored. The call goes through the owning tree's own Expand
        /// overload, chosen by whether the node belongs to the sequence tree or the manual tree.
        /// </summary>
        private void cmnuTreeExpand_Click(object sender, EventArgs e)
        {
            TreeNode node = cmnuTreeContextMenu.Tag as TreeNode;
            if (node == null || node.Nodes.Count < 1)
            {
                return;
            }

            LocationTree sequenceTree = node.TreeView as LocationTree;
            ManualTree manualTree = node.TreeView as ManualTree;

            if (sequenceTree != null)
            {
                sequenceTree.Expand(node);
            }
            else if (manualTree != null)
            {
                manualTree.Expand(node);
            }

            // Invalidate followed by Update forces the repaint now instead of waiting for the next
            // idle paint.
            node.TreeView.Invalidate();
            node.TreeView.Update();
        }

        /// <summary>
        /// Mirror of cmnuTreeExpand_Click for collapsing, using the same Tag node and the same
        /// repaint.
        /// </summary>
        private void cmnuTreeCollapse_Click(object sender, EventArgs e)
        {
            TreeNode node = cmnuTreeContextMenu.Tag as TreeNode;
            if (node == null || node.Nodes.Count < 1)
            {
                return;
            }

            LocationTree sequenceTree = node.TreeView as LocationTree;
            ManualTree manualTree = node.TreeView as ManualTree;

            if (sequenceTree != null)
            {
                sequenceTree.Collapse(node);
            }
            else if (manualTree != null)
            {
                manualTree.Collapse(node);
            }

            node.TreeView.Invalidate();
            node.TreeView.Update();
        }

        /// <summary>
        /// Lets the Open menu item take the same path as a double-click. It builds a left-button,
        /// two-click event at point (1, 1) for the saved node and hands it to the matching
        /// double-click handler. Both handlers return early unless the button is Left, so that
        /// value is required here.
        /// </summary>
        private void cmnuTreeOpen_Click(object sender, EventArgs e)
        {
            TreeNode node = cmnuTreeContextMenu.Tag as TreeNode;
            if (node == null)
            {
                return;
            }

            LocationTree sequenceTree = node.TreeView as LocationTree;
            ManualTree manualTree = node.TreeView as ManualTree;

            TreeNodeMouseClickEventArgs trickEvent = new TreeNodeMouseClickEventArgs(
                    node,
                    MouseButtons.Left,
                    2,
                    1, 1
                    );

            if (sequenceTree != null)
            {
                // The sender passed is the tree field itself, the same one a real event from that
                // tree would carry.
                this.treeSequence_NodeMouseDoubleClick(
                    treeSequence,
                    trickEvent
                    );
            }
            else if (manualTree != null)
            {
                this.treeManual_NodeMouseDoubleClick(
                    treeManual,
                    trickEvent
                    );
            }
        }


        /// <summary>
        /// Builds and shows the tree context menu on a single right-click. Sequence nodes get only
        /// Open Sequence. Nodes with children get Expand and Collapse, with only the one that fits
        /// the current state enabled. A childless node that is not a sequence gets no menu. The
        /// clicked node goes into the menu's Tag for the click handlers.
        /// </summary>
        private void treeSequence_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }

            // The menu is drawn 10 pixels right of the click point, while the hit test below still
            // uses the unshifted point.
            Point p = e.Location;
            p.X += 10;

            TreeViewHitTestInfo info = this.treeSequence.HitTest(e.Location);

            // A click on empty space shows no menu.
            if (info.Node == null)
            {
                return;
            }
            else if (info.Node as SequenceTreeNode != null)
            {
                // Sequence leaves can only be opened, so Expand and Collapse are hidden.
                this.cmnuTreeExpand.Visible = false;
                this.cmnuTreeCollapse.Visible = false;
                this.cmnuTreeOpen.Visible = true;
                this.cmnuTreeOpen.Text = "&Open Sequence";
            }
            else if (info.Node.Nodes.Count > 0)
            {
                this.cmnuTreeCollapse.Visible = true;
                this.cmnuTreeExpand.Visible = true;
                // Example: an expanded node disables Expand and enables Collapse, and a collapsed
                // node the reverse.
                if (info.Node.IsExpanded)
                {
                    this.cmnuTreeExpand.Enabled = false;
                    this.cmnuTreeCollapse.Enabled = true;
                }
                else
                {
                    this.cmnuTreeCollapse.Enabled = false;
                    this.cmnuTreeExpand.Enabled = true;
                }

                this.cmnuTreeOpen.Visible = false;
            }
            else
            {
                // No menu for this node, and the menu's Tag keeps whatever node it held before.
                return;
            }

            // Tag must be set before Show, because the menu item handlers read the node from it.
            this.cmnuTreeContextMenu.Tag = info.Node;
            this.cmnuTreeContextMenu.Show(treeSequence.PointToScreen(p));
        }

        /// <summary>
        /// Same menu logic for the manual tree, except that a group node with children also offers
        /// Open, labelled to compare its tests. The double-click handler acts on that item only
        /// when the node is a RootTreeNode whose Tag is a Type.
        /// </summary>
        private void treeManual_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)
            {
                return;
            }

            Point p = e.Location;
            p.X += 10;

            TreeViewHitTestInfo info = this.treeManual.HitTest(e.Location);

            if (info.Node == null)
            {
                return;
            }
            else if (info.Node as ManualTree.ManualTestTreeNode != null)
            {
                this.cmnuTreeExpand.Visible = false;
                this.cmnuTreeCollapse.Visible = false;
                this.cmnuTreeOpen.Visible = true;
                this.cmnuTreeOpen.Text = "&Open Test";
            }
            else if (info.Node.Nodes.Count > 0)
            {
                this.cmnuTreeCollapse.Visible = true;
                this.cmnuTreeExpand.Visible = true;
                if (info.Node.IsExpanded)
                {
                    this.cmnuTreeExpand.Enabled = false;
                    this.cmnuTreeCollapse.Enabled = true;
                }
                else
                {
                    this.cmnuTreeCollapse.Enabled = false;
                    this.cmnuTreeExpand.Enabled = true;
                }

                // For a group node, Open means opening every test in the group side by side for
                // comparison.
                this.cmnuTreeOpen.Visible = true;
                // The ampersand marks the menu mnemonic, and the node text becomes part of the
                // label; for example, a node named Resistance gives Compare Resistance Tests.
                this.cmnuTreeOpen.Text = "&Compare " + info.Node.Text + " Tests";
            }
            else
            {
                return;
            }

            this.cmnuTreeContextMenu.Tag = info.Node;
            this.cmnuTreeContextMenu.Show(treeManual.PointToScreen(p));
        }

        /// <summary>
        /// Opens a sequence in a new tab, or selects its tab when it is already open. Only
        /// left-button events on SequenceTreeNode nodes do anything. Both real double-clicks and
        /// cmnuTreeOpen_Click arrive here.
        /// </summary>
        private void treeSequence_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            SequenceTreeNode node = e.Node as SequenceTreeNode;

            if (node == null)
            {
                return;
            }

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Example: double-clicking the same sequence twice builds the tab once; the second
            // time only selects it again.
            if (this.sequences.ContainsKey(node.Sequence))
            {
                this.tabsData.SelectedTab = this.sequences[node.Sequence];
                return;
            }

            TabPage page = new TabPage("Seq [" + node.Sequence.Name + "]");
            page.BackColor = DataViewerColors.DarkBackground;

            DalterexSequencePane dalterexSequencePane = new DalterexSequencePane();
            // The sequence pane gets its reference back to this job pane before the sequence is
            // opened.
            dalterexSequencePane.JobPane = this;
            dalterexSequencePane.OpenSequence(
                node.Sequence,
                Sequence.Stage.HISTORY,
                node.Sequence,
                Sequence.Stage.OBJECT
                );

            // The pane is added to the page before Dock is set, and Fill then sizes it to the
            // page.
            page.Controls.Add(dalterexSequencePane);
            dalterexSequencePane.Dock = DockStyle.Fill;

            // The mapping is recorded before the page joins the tab control; closeTabPage uses it
            // to find this entry and drop it.
            sequences.Add(node.Sequence, page);
            this.tabsData.Controls.Add(page);
            this.tabsData.SelectedTab = page;
        }

        /// <summary>
        /// Opens manual tests in one tab per test type. A root node opens every test beneath it in
        /// compare view. A test leaf opens the tab for its type, filled with all tests under the
        /// leaf's parent, and shows that one test. When the tab already exists, only the view
        /// inside it changes.
        /// </summary>
        private void treeManual_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Both casts are made up front, and root is checked first. A node of neither kind
            // falls through with no effect.
            ManualTree.RootTreeNode root = e.Node as ManualTree.RootTreeNode;
            ManualTree.ManualTestTreeNode leaf = e.Node as ManualTree.ManualTestTreeNode;

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (root != null)
            {
                // Only a root whose Tag holds a Type can be opened, because that Type is the
                // dictionary key.
                if (root.Tag == null || !(root.Tag is Type))
                {
                    return;
                }
                else
                {
                    if (this.manualTests.ContainsKey((Type)root.Tag))
                    {
                        // Controls[0] is the ManualTestPane added when the tab was built. The
                        // as-cast leaves openPane null if the page holds something else.
                        ManualTestPane openPane = this.manualTests[(Type)root.Tag].Controls[0] as ManualTestPane;
                        if (openPane != null)
                        {
                            // Opening from a root switches the existing pane to its compare view.
                            openPane.ShowCompare();
                        }

                        this.tabsData.SelectedTab = this.manualTests[(Type)root.Tag];
                        return;
                    }

                    TabPage page = new TabPage("Man [" + root.Text + "]");
                    page.BackColor = DataViewerColors.DarkBackground;
                    ManualTestPane dalterexManualPane = new ManualTestPane();
                    List<ManualTest> tests = new List<ManualTest>();

                    // Only ManualTestTreeNode children contribute tests. Other children are
                    // skipped, so a root with no test leaves gives an empty list.
                    foreach (TreeNode node in root.Nodes)
                    {
                        ManualTree.ManualTestTreeNode leafNode = node as ManualTree.ManualTestTreeNode;

                        if (leafNode != null)
                        {
                            tests.Add(leafNode.Test);
                        }
                    }

                    // AddTests receives the whole group before the pane is placed and shown.
                    dalterexManualPane.AddTests(tests);

                    page.Controls.Add(dalterexManualPane);
                    dalterexManualPane.Dock = DockStyle.Fill;

                    // Registered before ShowCompare and before the page is added, the same order
                    // as the leaf path below.
                    this.manualTests.Add((Type)root.Tag, page);
                    dalterexManualPane.ShowCompare();
                    this.tabsData.Controls.Add(page);
                    this.tabsData.SelectedTab = page;
                }

            }
            else if (leaf != null)
            {
                if (leaf.Test == null)
                {
                    return;
                }
                else
                {
                    // The key here is the test's runtime type, while the root path keys by the
                    // root's Tag. The two paths reach the same tab only when those types are
                    // equal.
                    if (this.manualTests.ContainsKey(leaf.Test.GetType()))
                    {
                        ManualTestPane openPane = this.manualTests[leaf.Test.GetType()].Controls[0] as ManualTestPane;
                        if (openPane != null)
                        {
                            // The tab exists already, so its pane switches to this test and the
                            // tab is selected.
                            openPane.ShowTest(leaf.Test);
                        }

                        this.tabsData.SelectedTab = this.manualTests[leaf.Test.GetType()];
                        return;
                    }

                    // A leaf with no parent has no sibling set to load, so no tab is built.
                    if (leaf.Parent == null)
                    {
                        return;
                    }

                    // The tab is named after the parent group and loads every test leaf under that
                    // parent, not just the one clicked.
                    TabPage page = new TabPage("Man [" + leaf.Parent.Text + "]");
                    page.BackColor = DataViewerColors.DarkBackground;
                    ManualTestPane dalterexManualPane = new ManualTestPane();
                    List<ManualTest> tests = new List<ManualTest>();

                    foreach (TreeNode node in leaf.Parent.Nodes)
                    {
                        ManualTree.ManualTestTreeNode leafNode = node as ManualTree.ManualTestTreeNode;

                        if (leafNode != null)
                        {
                            tests.Add(leafNode.Test);
                        }
                    }

                    dalterexManualPane.AddTests(tests);

                    page.Controls.Add(dalterexManualPane);
                    dalterexManualPane.Dock = DockStyle.Fill;

                    this.manualTests.Add(leaf.Test.GetType(), page);
                    // ShowTest is called after AddTests, so the test to show is already in the
                    // pane's list.
                    dalterexManualPane.ShowTest(leaf.Test);
                    this.tabsData.Controls.Add(page);
                    this.tabsData.SelectedTab = page;
                }
            }
        }
        #endregion // Tree Context Menu Evens


        #region Tab Context Menu Events
        /// <summary>
        /// A right-click stores the index of the tab header under the pointer in the tab menu's
        /// Tag, and shows the menu only if a header was hit. A middle-click closes the tab under
        /// the pointer. GetTabRect uses tabsData client coordinates, the same as e.Location.
        /// </summary>
        private void tabsData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu point is converted to screen coordinates and moved 5 pixels right.
                Point p = this.tabsData.PointToScreen(e.Location);
                p.X += 5;

                // Tag is reset so that a click beside all headers shows no menu and leaves no old
                // index behind.
                this.cmnuTabContextMenu.Tag = null;
                for (int i = 0; i < this.tabsData.TabPages.Count; i++)
                {
                    Rectangle rect = this.tabsData.GetTabRect(i);
                    if (rect.Contains(e.Location))
                    {
                        this.cmnuTabContextMenu.Tag = i;
                    }
                }

                if (this.cmnuTabContextMenu.Tag != null)
                {
                    this.cmnuTabContextMenu.Show(p);
                }
            }
            else if (e.Button == MouseButtons.Middle)
            {
                // Each tab whose header rectangle contains the pointer is closed.
                for (int i = 0; i < this.tabsData.TabPages.Count; i++)
                {
                    Rectangle rect = this.tabsData.GetTabRect(i);
                    if (rect.Contains(e.Location))
                    {
                        closeTabPage(this.tabsData.TabPages[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a tab, forgets its dictionary entry and disposes its contents. It is used by
        /// middle-click, by the Close This Tab menu item and by Dispose.
        /// </summary>
        private void closeTabPage(TabPage page)
        {
            // The page is removed from the tab control first, so it is no longer shown before its
            // controls are torn down.
            this.tabsData.TabPages.Remove(page);

            // The reverse lookup scans the values, because the page does not carry its own key.
            if (this.sequences.ContainsValue(page))
            {
                foreach (KeyValuePair<Sequence, TabPage> pair in this.sequences)
                {
                    if (pair.Value.Equals(page))
                    {
                        // Break right after Remove: changing a Dictionary ends its foreach
                        // enumerator, and the next MoveNext would throw InvalidOperationException.
                        this.sequences.Remove(pair.Key);
                        this.tabsData.Invalidate();
                        this.tabsData.Update();
                        break;
                    }
                }
            }
            else if (this.manualTests.ContainsValue(page))
            {
                foreach (KeyValuePair<Type, TabPage> pair in this.manualTests)
                {
                    if (pair.Value.Equals(page))
                    {
                        this.manualTests.Remove(pair.Key);
                        this.tabsData.Invalidate();
                        this.tabsData.Update();
                        break;
                    }
                }
            }

            // The children are copied out first, because disposing a control removes it from its
            // parent's Controls and would change the collection being enumerated.
            List<Control> controls = new List<Control>();
            foreach (Control control in page.Controls)
            {
                controls.Add(control);
            }

            page.Controls.Clear();

            foreach (Control control in controls)
            {
                control.Dispose();
            }

            // The page itself is disposed last; callers must not use it after this call.
            page.Dispose();
        }
        #endregion // Tab Context Menu Events


        #region Tree Control/Button Events
        /// <summary>
        /// Sets the four tree buttons from the kind of node selected. A location enables all four,
        /// a target only Edit and Delete, and a sequence none. Any other node, such as a top-level
        /// node, enables only Add Location. A null selection leaves the buttons as they were.
        /// </summary>
        private void treeSequence_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.treeSequence.SelectedNode == null)
            {
            }
            else if (this.treeSequence.SelectedNode as LocationTreeNode != null)
            {
                this.btnAddLocation.Enabled = true;
                this.btnAddTarget.Enabled = true;
                this.btnEdit.Enabled = true;
                this.btnDelete.Enabled = true;
            }
            else if (this.treeSequence.SelectedNode as TargetTreeNode != null)
            {
                this.btnAddLocation.Enabled = false;
                this.btnAddTarget.Enabled = false;
                this.btnEdit.Enabled = true;
                this.btnDelete.Enabled = true;
            }
            else if (this.treeSequence.SelectedNode as SequenceTreeNode != null)
            {
                this.btnAddLocation.Enabled = false;
                this.btnAddTarget.Enabled = false;
                this.btnEdit.Enabled = false;
                this.btnDelete.Enabled = false;
            }
            else if (this.treeSequence.SelectedNode != null)
            {
                this.btnAddLocation.Enabled = true;
                this.btnAddTarget.Enabled = false;
                this.btnEdit.Enabled = false;
                this.btnDelete.Enabled = false;
            }
            else
            {
                this.btnAddLocation.Enabled = false;
                this.btnAddTarget.Enabled = false;
                this.btnEdit.Enabled = false;
                this.btnDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a child location under the selected node. It acts when the selected node is a
        /// location, which becomes the parent, or when the node is first among its siblings, in
        /// which case the new row gets parent id 0. Example: with location 7 selected and the name
        /// North entered, the row (7, North) is inserted and then read back by that pair to get its
        /// rowid for the new tree node.
        /// </summary>
        private void btnAddLocation_Click(object sender, EventArgs e)
        {
            if (this.treeSequence.SelectedNode != null)
            {
                // Index 0 means the selected node is first among its siblings, whatever its kind.
                if (this.treeSequence.SelectedNode.Index == 0 ||
                    this.treeSequence.SelectedNode as LocationTreeNode != null)
                {
                    // 0 is the parent id used when the selected node is not a location.
                    long parentIID = 0;
                    if (this.treeSequence.SelectedNode as LocationTreeNode != null)
                    {
                        parentIID = ((LocationTreeNode)this.treeSequence.SelectedNode).Location.IID;
                    }

                    using (frmEdit form = new frmEdit())
                    {
                        form.Title = "Add Location";
                        form.ObjectName = "";
                        // Cancel or an empty name ends the handler without touching the database.
                        DialogResult result = form.ShowDialog(this.TopLevelControl);

                        if (result == DialogResult.OK &&
                            form.ObjectName != "")
                        {
                            try
                            {
                                using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                                {
                                    conn.Open();

                                    // The insert and the read-back share one transaction, and any
                                    // failure before Commit rolls it back.
                                    using (SQLiteTransaction t = conn.BeginTransaction())
                                    {
                                        // The command runs on the connection that began the
                                        // transaction, so it takes part in that transaction.
                                        IDbCommand command = conn.CreateCommand();

                                        SQLiteParameter pParentLocation = new SQLiteParameter("P_LOCATION", DbType.Int64);
                                        SQLiteParameter pName = new SQLiteParameter("NAME", DbType.String);

                                        // The ? placeholders are bound by position, so the order
                                        // in which the parameters are added (parent, then name)
                                        // decides which value each one gets.
                                        command.CommandText = "INSERT INTO T_LOCATIONS (P_LOCATION, NAME) " +
                                            "VALUES (?, ?);";
                                        command.Parameters.Add(pParentLocation);
                                        command.Parameters.Add(pName);

                                        pParentLocation.Value = parentIID;
                                        pName.Value = form.ObjectName;

                                        // An insert failure gets its own message pointing to a
                                        // duplicate name, rolls back and returns, so the outer
                                        // catch never runs for it.
                                        try
                                        {
                                            command.ExecuteNonQuery();
                                        }
                                        catch (Exception)
                                        {
                                            MessageBox.Show("Error: The new Location could " +
                                                "not be added to the job file." +
                                                Environment.NewLine +
                                                "Please make sure that a Location " +
                                                "with the same name does not already exist.",
                                                "Error Adding Location",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);

                                            t.Rollback();
                                            return;
                                        }

                                        // The same command and parameters are reused, so the
                                        // parent id and name just inserted select the new row.
                                        command.CommandText = "SELECT rowid " +
                                            "FROM T_LOCATIONS " +
                                            "WHERE P_LOCATION = ? AND NAME = ?;";

                                        using(IDataReader reader = command.ExecuteReader()) {
                                            if (reader.Read())
                                            {
                                                // reader[0] is unboxed directly to long, which
                                                // matches the 64-bit rowid SQLite returns.
                                                Location location = new Location((long)reader[0], form.ObjectName);
                                                LocationTreeNode node = new LocationTreeNode(location);

                                                // The new node is added under the selected node.
                                                // Selecting it afterwards fires AfterSelect, which
                                                // sets the buttons for a location.
                                                this.treeSequence.SelectedNode.Nodes.Add(node);

                                                this.treeSequence.Expand(
                                                    this.treeSequence.SelectedNode
                                                    );

                                                this.treeSequence.SelectedNode = node;

                                                this.treeSequence.Invalidate();
                                                this.treeSequence.Update();
                                            }
                                            else
                                            {
                                                // With no row, the insert cannot be confirmed, so
                                                // the code rolls back and throws and the outer catch
                                                // reports the failure.
                                                t.Rollback();
                                                throw new Exception();
                                            }
                                        }

                                        // Commit happens only after the read-back succeeded.
                                        t.Commit();

                                        // The balloon appears at the right edge of the Sequence
                                        // Data label for 2000 ms.
                                        this.savedTip.Show("The location was successfully " +
                                            "saved to the job file.",
                                            this.lblSequenceData,
                                            this.lblSequenceData.Width, 0, 2000);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                MessageBox.Show("Error: An error occurred while " +
                                    "adding the new Location to the job file." +
                                    " The Location was not added.",
                                    "Error Adding Location",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a target under the selected location, with the same insert, read-back and commit
        /// steps as btnAddLocation_Click. The row gets TYPE 0 and AVAIL_WIRES 255, and the Target
        /// object is built with the same two values so the model matches the file.
        /// </summary>
        private void btnAddTarget_Click(object sender, EventArgs e)
        {
            if (this.treeSequence.SelectedNode != null &&
                this.treeSequence.SelectedNode as LocationTreeNode != null)
            {
                // The parent Location object itself is passed to the new Target, not just its id.
                Location parentLocation = ((LocationTreeNode)this.treeSequence.SelectedNode).Location;
                long parentLocationIID = parentLocation.IID;

                using (frmEdit form = new frmEdit())
                {
                    form.Title = "Add Target";
                    form.ObjectName = "";
                    DialogResult result = form.ShowDialog(this.TopLevelControl);

                    if (result == DialogResult.OK &&
                        form.ObjectName != "")
                    {
                        try
                        {
                            using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                            {
                                conn.Open();

                                using (SQLiteTransaction t = conn.BeginTransaction())
                                {
                                    IDbCommand command = conn.CreateCommand();

                                    SQLiteParameter pParentLocation = new SQLiteParameter("P_LOCATION", DbType.Int64);
                                    SQLiteParameter pName = new SQLiteParameter("NAME", DbType.String);

                                    // 0 and 255 are literals in the SQL; the two placeholders take
                                    // the parent id and then the name.
                                    command.CommandText = "INSERT INTO T_TARGETS " +
                                        "(P_LOCATION, NAME, TYPE, AVAIL_WIRES) " +
                                        "VALUES (?, ?, 0, 255);";
                                    command.Parameters.Add(pParentLocation);
                                    command.Parameters.Add(pName);

                                    pParentLocation.Value = parentLocationIID;
                                    pName.Value = form.ObjectName;

                                    try
                                    {
                                        command.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show("Error: The new Target could " +
                                            "not be added to the job file." +
                                            Environment.NewLine +
                                            "Please make sure that a Target " +
                                            "with the same name does not already exist.",
                                            "Error Adding Target",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);

                                        t.Rollback();
                                        return;
                                    }

                                    // Reuses the parent id and name parameters to find the new
                                    // target's rowid.
                                    command.CommandText = "SELECT rowid " +
                                            "FROM T_TARGETS " +
                                        "WHERE P_LOCATION = ? AND NAME = ?;";

                                    using(IDataReader reader = command.ExecuteReader()) {
                                        if (reader.Read())
                                        {
                                            // Target takes an int id, so the rowid is unboxed as
                                            // long and then narrowed to int.
                                            Target target = new Target(
                                                (int)(long)reader[0],
                                                form.ObjectName,
                                                0,
                                                255,
                                                parentLocation
                                            );
                                            TargetTreeNode node = new TargetTreeNode(target);

                                            this.treeSequence.SelectedNode.Nodes.Add(node);

                                            this.treeSequence.Expand(
                                                this.treeSequence.SelectedNode
                                            );

                                            // Selecting the new target node makes AfterSelect
                                            // disable Add Location and Add Target.
                                            this.treeSequence.SelectedNode = node;
                                            this.treeSequence.Invalidate();
                                            this.treeSequence.Update();
                                        }
                                        else
                                        {
                                            t.Rollback();
                                            throw new Exception();
                                        }
                                    }

                                    t.Commit();

                                    this.savedTip.Show("The target was successfully " +
                                        "saved to the job file.",
                                        this.lblSequenceData,
                                        this.lblSequenceData.Width, 0, 2000);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Error: An error occurred while " +
                                "adding the new Target to the job file." +
                                " The Target was not added.",
                                "Error Adding Target",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renames the selected location or target. Each branch runs an UPDATE by rowid, then
        /// checks that the row with that rowid now has the new name; only then are the model's Name
        /// and the node's Text changed and the transaction committed. Example: renaming location 12
        /// to South updates row 12 and selects rowid 12 with NAME South. If row 12 no longer
        /// exists, the update changes nothing, the check finds no row, and the generic error
        /// follows the rollback.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (this.treeSequence.SelectedNode == null)
            {
                // Do nothing
            }
            else if (this.treeSequence.SelectedNode as LocationTreeNode != null)
            {
                Location location = ((LocationTreeNode)this.treeSequence.SelectedNode).Location;
                long locationIID = location.IID;

                using (frmEdit form = new frmEdit())
                {
                    form.Title = "Edit Location";
                    // The dialog starts with the node's current text.
                    form.ObjectName = this.treeSequence.SelectedNode.Text;
                    DialogResult result = form.ShowDialog(this.TopLevelControl);

                    if (result == DialogResult.OK &&
                        form.ObjectName != "")
                    {
                        try
                        {
                            using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                            {
                                conn.Open();

                                using (SQLiteTransaction t = conn.BeginTransaction())
                                {
                                    IDbCommand command = conn.CreateCommand();

                                    SQLiteParameter pName = new SQLiteParameter("NAME", DbType.String);
                                    // The name rowid only labels the parameter; values bind by
                                    // position, the name first and then the id.
                                    SQLiteParameter pIID = new SQLiteParameter("rowid", DbType.Int64);

                                    command.CommandText = "UPDATE T_LOCATIONS " +
                                        "SET NAME = ? WHERE rowid = ?;";
                                    command.Parameters.Add(pName);
                                    command.Parameters.Add(pIID);

                                    pName.Value = form.ObjectName;
                                    pIID.Value = locationIID;

                                    try
                                    {
                                        command.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show("Error: The Location could " +
                                            "not be updated in the job file." +
                                            Environment.NewLine +
                                            "Please make sure that a Location " +
                                            "with the new name does not already exist.",
                                            "Error Updating Location",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);

                                        t.Rollback();
                                        return;
                                    }

                                    // Confirms the rename: some row must now have both this rowid
                                    // and the new name.
                                    command.CommandText = "SELECT rowid " +
                                            "FROM T_LOCATIONS " +
                                        "WHERE NAME = ? AND rowid = ?;";

                                    using(IDataReader reader = command.ExecuteReader()) {
                                        if (reader.Read())
                                        {
                                            LocationTreeNode node = (LocationTreeNode)this.treeSequence.SelectedNode;

                                            // The Location object and the node text both change,
                                            // so the tree and the model show the same name.
                                            location.Name = form.ObjectName;
                                            node.Text = form.ObjectName;

                                            this.treeSequence.Invalidate();
                                            this.treeSequence.Update();
                                        }
                                        else
                                        {
                                            t.Rollback();
                                            throw new Exception();
                                        }
                                    }

                                    t.Commit();

                                    this.savedTip.Show("The location was successfully " +
                                        "updated in the job file.",
                                        this.lblSequenceData,
                                        this.lblSequenceData.Width, 0, 2000);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Error: An error occurred while updating " +
                                "the Location in the job file. The Location was not updated.",
                                "Error Updating Location",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }
            }
            else if (this.treeSequence.SelectedNode as TargetTreeNode != null)
            {
                // Same steps as the location branch, run against T_TARGETS.
                Target target = ((TargetTreeNode)(this.treeSequence.SelectedNode)).Target;
                long targetIID = target.iid;

                using (frmEdit form = new frmEdit())
                {
                    form.Title = "Edit Target";
                    form.ObjectName = this.treeSequence.SelectedNode.Text;
                    DialogResult result = form.ShowDialog(this.TopLevelControl);

                    if (result == DialogResult.OK &&
                        form.ObjectName != "")
                    {
                        try
                        {
                            using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                            {
                                conn.Open();

                                using (SQLiteTransaction t = conn.BeginTransaction())
                                {
                                    IDbCommand command = conn.CreateCommand();

                                    SQLiteParameter pName = new SQLiteParameter("NAME", DbType.String);
                                    SQLiteParameter pIID = new SQLiteParameter("rowid", DbType.Int64);

                                    command.CommandText = "UPDATE T_TARGETS SET NAME = ? WHERE rowid = ?;";
                                    command.Parameters.Add(pName);
                                    command.Parameters.Add(pIID);

                                    pName.Value = form.ObjectName;
                                    pIID.Value = targetIID;

                                    try
                                    {
                                        command.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        MessageBox.Show("Error: The Target could " +
                                            "not be updated in the job file." +
                                            Environment.NewLine +
                                            "Please make sure that a Target " +
                                            "with the new name does not already exist.",
                                            "Error Updating Target",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);

                                        t.Rollback();
                                        return;
                                    }


                                    command.CommandText = "SELECT rowid FROM T_TARGETS WHERE NAME = ? AND rowid = ?;";

                                    using(IDataReader reader = command.ExecuteReader()) {
                                        if (reader.Read())
                                        {
                                            TargetTreeNode node = (TargetTreeNode)this.treeSequence.SelectedNode;
                                            target.Name = form.ObjectName;
                                            node.Text = form.ObjectName;

                                            this.treeSequence.Invalidate();
                                            this.treeSequence.Update();
                                        }
                                        else
                                        {
                                            t.Rollback();
                                            throw new Exception();
                                        }
                                    }

                                    t.Commit();

                                    this.savedTip.Show("The target was successfully " +
                                        "updated in the job file.",
                                        this.lblSequenceData,
                                        this.lblSequenceData.Width, 0, 2000);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Error: An error occurred while updating " +
                                "the Target in the job file. The Target was not updated.",
                                "Error Updating Target",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the rows for a target, or for a location and everything under it, on the
        /// caller's connection inside the transaction btnDelete_Click began. It returns false at
        /// the first thing it cannot delete, after telling the user why, and the caller then rolls
        /// back so partial deletes are undone. Example: for a location holding an unused target A
        /// and a target B with sequences, A is deleted and B is refused; false is returned and the
        /// rollback restores A.
        /// </summary>
        private bool deleteNode(TreeNode node, SQLiteConnection conn)
        {
            if (node as TargetTreeNode != null)
            {
                Target target = ((TargetTreeNode)(node)).Target;
                long targetIID = target.iid;

                // A target that already has sequences is never deleted here.
                if (target.Sequences.Count > 0)
                {
                    MessageBox.Show("The Target \"" +
                        target.Name + "\" already contains sequences" +
                        " and may not be deleted.", "Cannot Delete Target",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                try
                {
                    // The command is created on the caller's connection, so the delete runs inside
                    // the caller's transaction and can still be rolled back.
                    IDbCommand command = conn.CreateCommand();

                    SQLiteParameter pIID = new SQLiteParameter("rowid", DbType.Int64);

                    command.CommandText = "DELETE FROM T_TARGETS WHERE rowid = ?;";
                    command.Parameters.Add(pIID);

                    pIID.Value = targetIID;

                    command.ExecuteNonQuery();

                    // The rowid parameter is reused to check that the row is gone; a row still
                    // present counts as failure.
                    command.CommandText = "SELECT rowid FROM T_TARGETS WHERE rowid = ?;";

                    using(IDataReader reader = command.ExecuteReader()) {
                        if (reader.Read())
                        {
                            // The row survived the DELETE, so the deletion is treated as failed.
                            throw new Exception();
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                    MessageBox.Show("Error: An error occurred while deleting " +
                        "the Target \"" + target.Name + "\" in the job file. " +
                        "The Target was not deleted.", "Error Deleting Target",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
            }
            else if (node as LocationTreeNode != null)
            {
                Location location = ((LocationTreeNode)(node)).Location;
                long locationIID = location.IID;

                // Children are deleted first, depth first, so a location row is deleted only after
                // the nodes under it. The first child that fails stops the walk.
                foreach (TreeNode child in node.Nodes)
                {
                    if (deleteNode(child, conn) == false)
                    {
                        return false;
                    }
                }

                try
                {
                    IDbCommand command = conn.CreateCommand();

                    SQLiteParameter pIID = new SQLiteParameter("rowid", DbType.Int64);

                    command.CommandText = "DELETE FROM T_LOCATIONS WHERE rowid = ?;";
                    command.Parameters.Add(pIID);

                    pIID.Value = locationIID;

                    command.ExecuteNonQuery();

                    command.CommandText = "SELECT rowid FROM T_LOCATIONS WHERE rowid = ?;";

                    using(IDataReader reader = command.ExecuteReader()) {
                        if (reader.Read())
                        {
                            throw new Exception();
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                    MessageBox.Show("Error: An error occurred while deleting " +
                        "the Location \"" + location.Name + "\" in the job file. " +
                        "The Location was not deleted.", "Error Deleting Location",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                // Any other kind of node cannot be deleted.
                MessageBox.Show("Only Locations and Targets " +
                    "can be removed.", "Error Deleting Node",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Deletes the selected node after the user answers Yes. deleteNode does the database work
        /// in one transaction. On success the transaction commits, the model object is cleared, and
        /// the node's whole subtree is emptied before the node leaves the tree. On failure the
        /// transaction is rolled back and the tree is left as it was.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.treeSequence.SelectedNode == null)
            {
                return;
            }

            // The question quotes the node's text, e.g. Are you sure you want to delete "North"?
            DialogResult res = MessageBox.Show("Are you sure you want to delete \"" +
                this.treeSequence.SelectedNode.Text + "\"?", "Delete?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (res != DialogResult.Yes)
            {
                return;
            }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                {
                    conn.Open();

                    using (SQLiteTransaction t = conn.BeginTransaction())
                    {
                        if (deleteNode(this.treeSequence.SelectedNode, conn))
                        {
                            // Committed first; the model and the tree are updated only once the
                            // rows are gone.
                            t.Commit();

                            LocationTreeNode locationNode = this.treeSequence.SelectedNode as LocationTreeNode;
                            TargetTreeNode targetNode = this.treeSequence.SelectedNode as TargetTreeNode;

                            if (locationNode != null)
                            {
                                // Clear is called on the model object of the deleted location; the
                                // tree nodes are handled separately below.
                                locationNode.Location.Clear();

                                this.savedTip.Show("The location was successfully " +
                                "deleted from the job file.",
                                this.lblSequenceData,
                                this.lblSequenceData.Width, 0, 2000);
                            }
                            else
                            {
                                if (targetNode != null)
                                {
                                    targetNode.Target.Clear();
                                }

                                this.savedTip.Show("The target was successfully " +
                                    "deleted from the job file.",
                                    this.lblSequenceData,
                                    this.lblSequenceData.Width, 0, 2000);
                            }

                            // BeginUpdate holds off repaints until EndUpdate while many nodes are
                            // removed.
                            this.treeSequence.BeginUpdate();
                            // Breadth-first walk: each node's children are queued before its Nodes
                            // are cleared, so every level of the subtree is emptied, not only the
                            // top one.
                            Queue<TreeNode> queue = new Queue<TreeNode>();
                            queue.Enqueue(this.treeSequence.SelectedNode);

                            while (queue.Count > 0)
                            {
                                TreeNode parentNode = queue.Dequeue();
                                foreach (TreeNode node in parentNode.Nodes)
                                {
                                    queue.Enqueue(node);
                                }

                                parentNode.Nodes.Clear();
                            }

                            // Finally the emptied node is removed from its parent's collection.
                            this.treeSequence.SelectedNode.Parent.Nodes.Remove(this.treeSequence.SelectedNode);
                            this.treeSequence.EndUpdate();
                        }
                        else
                        {
                            // deleteNode has already shown its message, so only the rollback
                            // happens here.
                            t.Rollback();
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error: An error occurred while deleting " +
                    "the selected node in the job file. The node was not deleted.",
                    "Error Deleting Node",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
        #endregion // Tree Control/Button Events


        #region Context Menu Events
        /// <summary>
        /// Selects the tab whose index tabsData_MouseClick stored in the menu's Tag.
        /// </summary>
        private void cmnuShowTab_Click(object sender, EventArgs e)
        {
            // Tag holds an int only when a right-click landed on a tab header.
            if (this.cmnuTabContextMenu.Tag != null && 
                this.cmnuTabContextMenu.Tag is int)
            {
                this.tabsData.SelectedTab = this.tabsData.TabPages[(int)this.cmnuTabContextMenu.Tag];
            }

            this.tabsData.Invalidate();
            this.tabsData.Update();
        }

        /// <summary>
        /// Closes the tab whose index tabsData_MouseClick stored; the index is read when the item
        /// is clicked.
        /// </summary>
        private void cmnuCloseTab_Click(object sender, EventArgs e)
        {
            if (this.cmnuTabContextMenu.Tag != null &&
                this.cmnuTabContextMenu.Tag is int)
            {
                closeTabPage(this.tabsData.TabPages[(int)cmnuTabContextMenu.Tag]);
            }

            this.tabsData.Invalidate();
            this.tabsData.Update();
        }
        #endregion // Context Menu Events



        #region Notes Label Events
        /// <summary>
        /// Edits the job note in a dialog and writes it back to the file. A failed write shows an
        /// error and opens the same dialog again. The loop runs until a save succeeds or the dialog
        /// closes with a result other than OK or Retry.
        /// </summary>
        private void lnkEditNotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmNotes form = new frmNotes();
            form.Notes = txtJobNotes.Text;
            form.Text = "Job Notes";

            // Starting at Retry makes the loop show the dialog at least once.
            DialogResult result = DialogResult.Retry;

            while (result == DialogResult.Retry)
            {
                result = form.ShowDialog();

                if (result == DialogResult.OK)
                {
                    try
                    {
                        using (SQLiteConnection conn = new SQLiteConnection(dbConnString))
                        {
                            conn.Open();

                            // A false return from SetJobNote becomes an exception, so both kinds
                            // of failure take the same retry path.
                            if (!DBJobNote.SetJobNote(conn, form.Notes))
                            {
                                throw new Exception();
                            }

                            // The notes box is refilled from the file, not from the dialog, so it
                            // shows what was actually stored.
                            txtJobNotes.Text = DBJobNote.GetJobNote(conn);
                        }

                        // The balloon points at the Edit link.
                        this.savedTip.Show("The job notes were successfully" +
                            Environment.NewLine + "saved to the job file.",
                            this.lnkEditNotes, this.lnkEditNotes.Width, 0, 2000);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Error: An unknown error occurred " +
                            "while updating the Job Note.", "Error Updating Job Note",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        // Setting Retry keeps the loop going and shows the dialog again.
                        result = DialogResult.Retry;
                        continue;
                    }
                }
            }

            // The dialog is disposed once, after the loop ends.
            form.Dispose();
        }
        #endregion // Notes Label Events



        /// <summary>
        /// Tears down the pane. While the window handle exists, both trees are cleared and every
        /// tab is closed through closeTabPage. When called from Dispose, it then disposes the
        /// designer components, the badge image and both tooltips.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The image reference is taken before anything else is torn down, so it can still be
            // disposed below.
            Image tempBackground = this.picDalterexAppBadge.Image;

            // A pane whose handle was never created skips clearing the trees and closing the tabs.
            if(this.IsHandleCreated)
            {
                this.treeSequence.Clear();
                this.treeManual.Clear();

                // Each open tab goes through closeTabPage, which also disposes the sequence or
                // manual test pane inside it.
                foreach (TabPage page in this.tabsData.TabPages)
                {
                    closeTabPage(page);
                }
            }

            // Set to null after disposal, so a second call skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }

            // Only on Dispose: from the finalizer these objects may already be finalized.
            if (disposing)
            {
                tempBackground.Dispose();
                toolTip.Dispose();
                savedTip.Dispose();
            }

            // base.Dispose runs last, after the cleanup above, and disposes the child controls.
            base.Dispose(disposing);
        }

        #region Designer-generated Code
        /// <summary>
        /// Container passed to both context menus and to the ManualTree constructor; disposing it
        /// in Dispose disposes them as well.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splMainSplitter;
        private System.Windows.Forms.SplitContainer splTreeSplitter;
        private VALRADOR.Dalterex.DalterexDataViewer.LocationTree treeSequence;
        private VALRADOR.Dalterex.DalterexDataViewer.ManualTree treeManual;
        private System.Windows.Forms.Label lblSequenceData;
        private System.Windows.Forms.Label lblManualData;
        private System.Windows.Forms.TableLayoutPanel tblSequenceTree;
        private System.Windows.Forms.TableLayoutPanel tblManualTree;
        private System.Windows.Forms.TabControl tabsData;
        private System.Windows.Forms.SplitContainer splTopSplitter;
        private System.Windows.Forms.TableLayoutPanel tblNotes;
        private System.Windows.Forms.Label lblJobNotes;
        private System.Windows.Forms.RichTextBox txtJobNotes;
        private System.Windows.Forms.FlowLayoutPanel flowSequenceTreeButtons;
        private System.Windows.Forms.Button btnAddLocation;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnAddTarget;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ContextMenuStrip cmnuTabContextMenu;
        private System.Windows.Forms.ToolStripMenuItem cmnuCloseTab;
        private System.Windows.Forms.ToolStripMenuItem cmnuShowTab;
        private System.Windows.Forms.LinkLabel lnkEditNotes;
        private System.Windows.Forms.ContextMenuStrip cmnuTreeContextMenu;
        private System.Windows.Forms.ToolStripMenuItem cmnuTreeExpand;
        private System.Windows.Forms.ToolStripMenuItem cmnuTreeCollapse;
        private System.Windows.Forms.ToolStripMenuItem cmnuTreeOpen;
        private System.Windows.Forms.PictureBox picDalterexAppBadge;

        /// <summary>
        /// Builds the layout: a horizontal main splitter with the notes and both trees on top and
        /// the tab control below. The top part splits into the notes table and a second splitter
        /// that holds the sequence tree and its button column beside the manual tree. It also
        /// builds both context menus and wires the event handlers this class uses, with layout
        /// suspended during the build and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splMainSplitter = new System.Windows.Forms.SplitContainer();
            this.splTopSplitter = new System.Windows.Forms.SplitContainer();
            this.tblNotes = new System.Windows.Forms.TableLayoutPanel();
            this.lblJobNotes = new System.Windows.Forms.Label();
            this.txtJobNotes = new System.Windows.Forms.RichTextBox();
            this.lnkEditNotes = new System.Windows.Forms.LinkLabel();
            this.picDalterexAppBadge = new System.Windows.Forms.PictureBox();
            this.splTreeSplitter = new System.Windows.Forms.SplitContainer();
            this.tblSequenceTree = new System.Windows.Forms.TableLayoutPanel();
            this.lblSequenceData = new System.Windows.Forms.Label();
            this.flowSequenceTreeButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddLocation = new System.Windows.Forms.Button();
            this.btnAddTarget = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tblManualTree = new System.Windows.Forms.TableLayoutPanel();
            this.lblManualData = new System.Windows.Forms.Label();
            this.tabsData = new System.Windows.Forms.TabControl();
            this.cmnuTabContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuShowTab = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuCloseTab = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuTreeExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTreeCollapse = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTreeOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSequence = new VALRADOR.Dalterex.DalterexDataViewer.LocationTree();
            this.treeManual = new VALRADOR.Dalterex.DalterexDataViewer.ManualTree(this.components);
            this.splMainSplitter.Panel1.SuspendLayout();
            this.splMainSplitter.Panel2.SuspendLayout();
            this.splMainSplitter.SuspendLayout();
            this.splTopSplitter.Panel1.SuspendLayout();
            this.splTopSplitter.Panel2.SuspendLayout();
            this.splTopSplitter.SuspendLayout();
            this.tblNotes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDalterexAppBadge)).BeginInit();
            this.splTreeSplitter.Panel1.SuspendLayout();
            this.splTreeSplitter.Panel2.SuspendLayout();
            this.splTreeSplitter.SuspendLayout();
            this.tblSequenceTree.SuspendLayout();
            this.flowSequenceTreeButtons.SuspendLayout();
            this.tblManualTree.SuspendLayout();
            this.cmnuTabContextMenu.SuspendLayout();
            this.cmnuTreeContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splMainSplitter
            // 
            this.splMainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splMainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splMainSplitter.Location = new System.Drawing.Point(0, 0);
            this.splMainSplitter.Name = "splMainSplitter";
            this.splMainSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splMainSplitter.Panel1
            // 
            this.splMainSplitter.Panel1.Controls.Add(this.splTopSplitter);
            // 
            // splMainSplitter.Panel2
            // 
            this.splMainSplitter.Panel2.Controls.Add(this.tabsData);
            this.splMainSplitter.Size = new System.Drawing.Size(809, 567);
            this.splMainSplitter.SplitterDistance = 137;
            this.splMainSplitter.TabIndex = 1;
            // 
            // splTopSplitter
            // 
            this.splTopSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splTopSplitter.Location = new System.Drawing.Point(0, 0);
            this.splTopSplitter.Name = "splTopSplitter";
            // 
            // splTopSplitter.Panel1
            // 
            this.splTopSplitter.Panel1.Controls.Add(this.tblNotes);
            // 
            // splTopSplitter.Panel2
            // 
            this.splTopSplitter.Panel2.Controls.Add(this.splTreeSplitter);
            this.splTopSplitter.Size = new System.Drawing.Size(809, 137);
            this.splTopSplitter.SplitterDistance = 202;
            this.splTopSplitter.TabIndex = 1;
            // 
            // tblNotes
            // 
            this.tblNotes.ColumnCount = 2;
            this.tblNotes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNotes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblNotes.Controls.Add(this.lblJobNotes, 0, 0);
            this.tblNotes.Controls.Add(this.txtJobNotes, 0, 1);
            this.tblNotes.Controls.Add(this.lnkEditNotes, 1, 0);
            this.tblNotes.Controls.Add(this.picDalterexAppBadge, 0, 2);
            this.tblNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblNotes.Location = new System.Drawing.Point(0, 0);
            this.tblNotes.Name = "tblNotes";
            this.tblNotes.RowCount = 3;
            this.tblNotes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tblNotes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblNotes.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tblNotes.Size = new System.Drawing.Size(202, 137);
            this.tblNotes.TabIndex = 0;
            // 
            // lblJobNotes
            // 
            this.lblJobNotes.AutoSize = true;
            this.lblJobNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblJobNotes.Location = new System.Drawing.Point(3, 0);
            this.lblJobNotes.Name = "lblJobNotes";
            this.lblJobNotes.Size = new System.Drawing.Size(95, 23);
            this.lblJobNotes.TabIndex = 0;
            this.lblJobNotes.Text = "Job Notes:";
            this.lblJobNotes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtJobNotes
            // 
            this.tblNotes.SetColumnSpan(this.txtJobNotes, 2);
            this.txtJobNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtJobNotes.Location = new System.Drawing.Point(3, 26);
            this.txtJobNotes.Name = "txtJobNotes";
            this.txtJobNotes.ReadOnly = true;
            this.txtJobNotes.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtJobNotes.Size = new System.Drawing.Size(196, 78);
            this.txtJobNotes.TabIndex = 1;
            this.txtJobNotes.Text = "";
            // 
            // lnkEditNotes
            // 
            this.lnkEditNotes.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(113)))), ((int)(((byte)(101)))));
            this.lnkEditNotes.AutoSize = true;
            this.lnkEditNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lnkEditNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkEditNotes.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkEditNotes.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(113)))), ((int)(((byte)(101)))));
            this.lnkEditNotes.Location = new System.Drawing.Point(104, 0);
            this.lnkEditNotes.Name = "lnkEditNotes";
            this.lnkEditNotes.Size = new System.Drawing.Size(95, 23);
            this.lnkEditNotes.TabIndex = 3;
            this.lnkEditNotes.TabStop = true;
            this.lnkEditNotes.Text = "Edit";
            this.lnkEditNotes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkEditNotes.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(113)))), ((int)(((byte)(101)))));
            this.lnkEditNotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEditNotes_LinkClicked);
            // 
            // picDalterexAppBadge
            // 
            this.tblNotes.SetColumnSpan(this.picDalterexAppBadge, 2);
            this.picDalterexAppBadge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picDalterexAppBadge.Image = global::VALRADOR.Dalterex.Properties.Resources.Dalterex_App_Badge;
            this.picDalterexAppBadge.Location = new System.Drawing.Point(3, 107);
            this.picDalterexAppBadge.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.picDalterexAppBadge.Name = "picDalterexAppBadge";
            this.picDalterexAppBadge.Size = new System.Drawing.Size(196, 27);
            this.picDalterexAppBadge.TabIndex = 4;
            this.picDalterexAppBadge.TabStop = false;
            // 
            // splTreeSplitter
            // 
            this.splTreeSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splTreeSplitter.Location = new System.Drawing.Point(0, 0);
            this.splTreeSplitter.Name = "splTreeSplitter";
            // 
            // splTreeSplitter.Panel1
            // 
            this.splTreeSplitter.Panel1.Controls.Add(this.tblSequenceTree);
            // 
            // splTreeSplitter.Panel2
            // 
            this.splTreeSplitter.Panel2.Controls.Add(this.tblManualTree);
            this.splTreeSplitter.Size = new System.Drawing.Size(603, 137);
            this.splTreeSplitter.SplitterDistance = 348;
            this.splTreeSplitter.TabIndex = 0;
            // 
            // tblSequenceTree
            // 
            this.tblSequenceTree.ColumnCount = 2;
            this.tblSequenceTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSequenceTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSequenceTree.Controls.Add(this.lblSequenceData, 0, 0);
            this.tblSequenceTree.Controls.Add(this.treeSequence, 0, 1);
            this.tblSequenceTree.Controls.Add(this.flowSequenceTreeButtons, 1, 1);
            this.tblSequenceTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblSequenceTree.Location = new System.Drawing.Point(0, 0);
            this.tblSequenceTree.Name = "tblSequenceTree";
            this.tblSequenceTree.RowCount = 2;
            this.tblSequenceTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tblSequenceTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSequenceTree.Size = new System.Drawing.Size(348, 137);
            this.tblSequenceTree.TabIndex = 2;
            // 
            // lblSequenceData
            // 
            this.tblSequenceTree.SetColumnSpan(this.lblSequenceData, 2);
            this.lblSequenceData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSequenceData.Location = new System.Drawing.Point(3, 0);
            this.lblSequenceData.Name = "lblSequenceData";
            this.lblSequenceData.Size = new System.Drawing.Size(342, 23);
            this.lblSequenceData.TabIndex = 1;
            this.lblSequenceData.Text = "Sequence Data:";
            this.lblSequenceData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowSequenceTreeButtons
            // 
            this.flowSequenceTreeButtons.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.flowSequenceTreeButtons.AutoSize = true;
            this.flowSequenceTreeButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowSequenceTreeButtons.Controls.Add(this.btnAddLocation);
            this.flowSequenceTreeButtons.Controls.Add(this.btnAddTarget);
            this.flowSequenceTreeButtons.Controls.Add(this.btnEdit);
            this.flowSequenceTreeButtons.Controls.Add(this.btnDelete);
            this.flowSequenceTreeButtons.Location = new System.Drawing.Point(264, 23);
            this.flowSequenceTreeButtons.Margin = new System.Windows.Forms.Padding(0);
            this.flowSequenceTreeButtons.Name = "flowSequenceTreeButtons";
            this.flowSequenceTreeButtons.Size = new System.Drawing.Size(84, 114);
            this.flowSequenceTreeButtons.TabIndex = 2;
            // 
            // btnAddLocation
            // 
            this.btnAddLocation.Enabled = false;
            this.btnAddLocation.Location = new System.Drawing.Point(3, 3);
            this.btnAddLocation.Name = "btnAddLocation";
            this.btnAddLocation.Size = new System.Drawing.Size(78, 23);
            this.btnAddLocation.TabIndex = 0;
            this.btnAddLocation.Text = "Add Location";
            this.btnAddLocation.UseVisualStyleBackColor = true;
            this.btnAddLocation.Click += new System.EventHandler(this.btnAddLocation_Click);
            // 
            // btnAddTarget
            // 
            this.btnAddTarget.Enabled = false;
            this.btnAddTarget.Location = new System.Drawing.Point(3, 32);
            this.btnAddTarget.Name = "btnAddTarget";
            this.btnAddTarget.Size = new System.Drawing.Size(78, 23);
            this.btnAddTarget.TabIndex = 1;
            this.btnAddTarget.Text = "Add Target";
            this.btnAddTarget.UseVisualStyleBackColor = true;
            this.btnAddTarget.Click += new System.EventHandler(this.btnAddTarget_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(3, 61);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(78, 23);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(3, 90);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(78, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tblManualTree
            // 
            this.tblManualTree.ColumnCount = 1;
            this.tblManualTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblManualTree.Controls.Add(this.lblManualData, 0, 0);
            this.tblManualTree.Controls.Add(this.treeManual, 0, 1);
            this.tblManualTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblManualTree.Location = new System.Drawing.Point(0, 0);
            this.tblManualTree.Name = "tblManualTree";
            this.tblManualTree.RowCount = 2;
            this.tblManualTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tblManualTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblManualTree.Size = new System.Drawing.Size(251, 137);
            this.tblManualTree.TabIndex = 2;
            // 
            // lblManualData
            // 
            this.lblManualData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblManualData.Location = new System.Drawing.Point(3, 0);
            this.lblManualData.Name = "lblManualData";
            this.lblManualData.Size = new System.Drawing.Size(245, 23);
            this.lblManualData.TabIndex = 1;
            this.lblManualData.Text = "Manual Data:";
            this.lblManualData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tabsData
            // 
            this.tabsData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabsData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabsData.Location = new System.Drawing.Point(0, 0);
            this.tabsData.Name = "tabsData";
            this.tabsData.SelectedIndex = 0;
            this.tabsData.Size = new System.Drawing.Size(809, 426);
            this.tabsData.TabIndex = 0;
            this.tabsData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabsData_MouseClick);
            // 
            // cmnuTabContextMenu
            // 
            this.cmnuTabContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuShowTab,
            this.cmnuCloseTab});
            this.cmnuTabContextMenu.Name = "cmnuTabContextMenu";
            this.cmnuTabContextMenu.ShowImageMargin = false;
            this.cmnuTabContextMenu.Size = new System.Drawing.Size(130, 48);
            // 
            // cmnuShowTab
            // 
            this.cmnuShowTab.Name = "cmnuShowTab";
            this.cmnuShowTab.Size = new System.Drawing.Size(129, 22);
            this.cmnuShowTab.Text = "Show This Tab";
            this.cmnuShowTab.Click += new System.EventHandler(this.cmnuShowTab_Click);
            // 
            // cmnuCloseTab
            // 
            this.cmnuCloseTab.Name = "cmnuCloseTab";
            this.cmnuCloseTab.Size = new System.Drawing.Size(129, 22);
            this.cmnuCloseTab.Text = "Close This Tab";
            this.cmnuCloseTab.Click += new System.EventHandler(this.cmnuCloseTab_Click);
            // 
            // cmnuTreeContextMenu
            // 
            this.cmnuTreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnuTreeExpand,
            this.cmnuTreeCollapse,
            this.cmnuTreeOpen});
            this.cmnuTreeContextMenu.Name = "cmnuTreeContextMenu";
            this.cmnuTreeContextMenu.ShowImageMargin = false;
            this.cmnuTreeContextMenu.Size = new System.Drawing.Size(101, 70);
            // 
            // cmnuTreeExpand
            // 
            this.cmnuTreeExpand.Name = "cmnuTreeExpand";
            this.cmnuTreeExpand.Size = new System.Drawing.Size(100, 22);
            this.cmnuTreeExpand.Text = "&Expand";
            this.cmnuTreeExpand.Click += new System.EventHandler(this.cmnuTreeExpand_Click);
            // 
            // cmnuTreeCollapse
            // 
            this.cmnuTreeCollapse.Name = "cmnuTreeCollapse";
            this.cmnuTreeCollapse.Size = new System.Drawing.Size(100, 22);
            this.cmnuTreeCollapse.Text = "&Collapse";
            this.cmnuTreeCollapse.Click += new System.EventHandler(this.cmnuTreeCollapse_Click);
            // 
            // cmnuTreeOpen
            // 
            this.cmnuTreeOpen.Name = "cmnuTreeOpen";
            this.cmnuTreeOpen.Size = new System.Drawing.Size(100, 22);
            this.cmnuTreeOpen.Text = "&Open";
            this.cmnuTreeOpen.Click += new System.EventHandler(this.cmnuTreeOpen_Click);
            // 
            // treeSequence
            // 
            this.treeSequence.AllowDrop = true;
            this.treeSequence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSequence.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeSequence.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeSequence.HideSelection = false;
            this.treeSequence.ImageIndex = 0;
            this.treeSequence.ItemHeight = 18;
            this.treeSequence.Location = new System.Drawing.Point(3, 26);
            this.treeSequence.MaximumSize = new System.Drawing.Size(1600, 1200);
            this.treeSequence.Name = "treeSequence";
            this.treeSequence.SelectedImageIndex = 0;
            this.treeSequence.Size = new System.Drawing.Size(258, 108);
            this.treeSequence.TabIndex = 0;
            this.treeSequence.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeSequence_NodeMouseDoubleClick);
            this.treeSequence.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeSequence_AfterSelect);
            this.treeSequence.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeSequence_NodeMouseClick);
            // 
            // treeManual
            // 
            this.treeManual.AllowDrop = true;
            this.treeManual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeManual.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeManual.HideSelection = false;
            this.treeManual.ImageIndex = 0;
            this.treeManual.ItemHeight = 18;
            this.treeManual.Location = new System.Drawing.Point(3, 26);
            this.treeManual.Name = "treeManual";
            this.treeManual.SelectedImageIndex = 0;
            this.treeManual.Size = new System.Drawing.Size(245, 108);
            this.treeManual.TabIndex = 0;
            this.treeManual.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeManual_NodeMouseDoubleClick);
            this.treeManual.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeManual_NodeMouseClick);
            // 
            // DalterexJobPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splMainSplitter);
            this.Name = "DalterexJobPane";
            this.Size = new System.Drawing.Size(809, 567);
            this.Load += new System.EventHandler(this.DalterexJobPane_Load);
            this.splMainSplitter.Panel1.ResumeLayout(false);
            this.splMainSplitter.Panel2.ResumeLayout(false);
            this.splMainSplitter.ResumeLayout(false);
            this.splTopSplitter.Panel1.ResumeLayout(false);
            this.splTopSplitter.Panel2.ResumeLayout(false);
            this.splTopSplitter.ResumeLayout(false);
            this.tblNotes.ResumeLayout(false);
            this.tblNotes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDalterexAppBadge)).EndInit();
            this.splTreeSplitter.Panel1.ResumeLayout(false);
            this.splTreeSplitter.Panel2.ResumeLayout(false);
            this.splTreeSplitter.ResumeLayout(false);
            this.tblSequenceTree.ResumeLayout(false);
            this.tblSequenceTree.PerformLayout();
            this.flowSequenceTreeButtons.ResumeLayout(false);
            this.tblManualTree.ResumeLayout(false);
            this.cmnuTabContextMenu.ResumeLayout(false);
            this.cmnuTreeContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion // Designer-generated Code

        /// <summary>
        /// <para>Gets a hook to this job's <c>LocationTree</c>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This hook allows outside classes access to all functions implemented
        /// in this job's <c>LocationTree</c>.</para>
        /// </remarks>
        public LocationTree SequenceTree
        {
            // Returns the sequence tree control this pane holds, the same instance it populates
            // and handles events for.
            get
            {
                return this.treeSequence;
            }
        }

        /// <summary>
        /// <para>Gets a hook to this job's <c>ManualTree</c>.</para>
        /// </summary>
        /// <remarks>
        /// <para>This hook allows outside classes access to all functions implemented
        /// in this job's <c>ManualTree</c>.</para>
        /// </remarks>
        public ManualTree ManualTree
        {
            // Returns the same ManualTree instance that this pane populated and handles events
            // for.
            get
            {
                return this.treeManual;
            }
        }
        /// <summary>
        /// <para>Gets the connection string to the database managed by this job.</para>
        /// </summary>
        /// <remarks>
        /// <para>This hook allows outside classes access to the database connected to this job.</para>
        /// </remarks>
        public string DBConnString
        {
            // Returns the string given to the constructor, unchanged.
            get
            {
                return this.dbConnString;
            }
        }


    }
}
