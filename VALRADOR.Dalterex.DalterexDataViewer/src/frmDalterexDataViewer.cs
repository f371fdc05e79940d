/*
 * Implements the main window: it opens job databases into tabs, creates new empty job databases
 * and closes tabs. Files come from the command line at startup, from an open dialog, or from
 * another process through NewProcessStarted. Every load path calls showWaitDlg first and then
 * openTALFiles or the creation code, which must end in closeWaitDlg; that pair shares the waitDlg
 * field and disables the form in between. Each database is checked by reading at least one row
 * from T_VERSION before a DalterexJobPane is built on its connection string. Resize begin and end are
 * published through a static flag and static events that any code can read or subscribe to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using ZedGraph;

namespace VALRADOR.Dalterex.DalterexDataViewer
{


    /// <summary>
    /// Hosts one TabPage per open job, each holding a single docked DalterexJobPane, and owns the
    /// progress dialog shown during loads.
    /// </summary>
    public class frmDalterexDataViewer : Form
    {
        #region Constructor

        public frmDalterexDataViewer()
        {
            // Clears the static flag, which is shared by every instance, before any resize can
            // happen.
            resizing = false;
            InitializeComponent();
            this.DoubleBuffered = true;
            waitDlg = null;

            // Element 0 is the program path, so only the later elements are files; for example
            // {"viewer.exe", "/debug", "a.tal"} yields {"a.tal"}, and {"viewer.exe", "a.tal",
            // "b.tal"} yields both files.
            string[] cmdline = Environment.GetCommandLineArgs();

            if (cmdline.Length > 1)
            {
                string[] files;

                // A leading "/debug" is dropped as well; if it is the only argument, files is
                // empty and openTALFiles just closes the dialog again.
                if (cmdline[1].Equals("/debug")) //allow debugging
                {
                    files = new string[cmdline.Length - 2];

                    for (int i = 2; i < cmdline.Length; ++i)
                    {
                        files[i - 2] = cmdline[i];
                    }
                }
                else
                {
                    files = new string[cmdline.Length - 1];

                    for (int i = 1; i < cmdline.Length; ++i)
                    {
                        files[i - 1] = cmdline[i];
                    }
                }

                showWaitDlg();

                openTALFiles(files);
            }
            else
            {
                // With no arguments, the open dialog is deferred until the form is first
                // displayed, so it has a visible owner window; Shown fires only once per form.
                Shown += new EventHandler(mnuFileOpen_Click);
            }
        }


        #endregion

        #region Event Handlers

        #region Local

        #region Local Event Handlers


        #region Inter-thread Event Handlers

        /// <summary>
        /// Signature used to marshal NewProcessStarted onto the UI thread.
        /// </summary>
        public delegate void NewProcessStartedDel(string[] args);

        public void NewProcessStarted(string[] args)
        {
            // The user tried to start another instance, but we will just
            // open the files in the new instance in a new tab in the already-
            // running instance.
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run this method again
                // with the same args, so the files load on the thread that owns the controls.
                Invoke(new NewProcessStartedDel(NewProcessStarted), new object[] { args });
                return;
            }
            
            showWaitDlg();

            openTALFiles(args);
        }

        #endregion
        

        #region Main Form Event Handlers


        #region Overrides
        /// <summary>
        /// Raises StaticResizeBegin after setting the flag, so subscribers that read Resizing from
        /// the handler already see true.
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            resizing = true;
            base.OnResizeBegin(e);
            EventHandler evt = StaticResizeBegin;
            if (evt != null)
            {
                evt(this, new EventArgs());
            }
        }
        /// <summary>
        /// Mirrors OnResizeBegin: the flag is cleared before StaticResizeEnd fires so handlers see
        /// false.
        /// </summary>
        protected override void OnResizeEnd(EventArgs e)
        {
            resizing = false;
            base.OnResizeEnd(e);
            EventHandler evt = StaticResizeEnd;
            if (evt != null)
            {
                evt(this, new EventArgs());
            }

        }
        #endregion Overrides
        #endregion Main Form Event Handlers



        #region Menu Event Handlers


        #region File Menu Event Handlers


        /// <summary>
        /// Lets the user pick several .tal files and loads them all into new tabs through
        /// openTALFiles.
        /// </summary>
        private void mnuFileOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog jobFile = new OpenFileDialog();
            // The dialog can change the process working directory, so it is saved here and
            // restored after the dialog closes.
            string currDir = System.IO.Directory.GetCurrentDirectory();

            jobFile.Title = "Select Job file";
            jobFile.Filter = "DALTEREX Database files (*.tal)|*.tal|All files (*.*)|*.*";
            jobFile.Multiselect = true;


            if (jobFile.ShowDialog(this) == DialogResult.OK)
            {
                if (jobFile.FileName.Length > 0)
                {
                    // Shown before openTALFiles, which writes waitDlg.Value and closes the dialog,
                    // so that dialog must already exist.
                    showWaitDlg();
                    waitDlg.Value = 0;
                }
                
                System.IO.Directory.SetCurrentDirectory(currDir);

                openTALFiles(jobFile.FileNames);
            }
        }

        /// <summary>
        /// Public entry that runs the same creation path as the New menu item, with no event
        /// arguments.
        /// </summary>
        public void CreateTALFile()
        {
            mnuFileNew_Click(this, null);
        }

        /// <summary>
        /// Creates a new job database at the chosen path, builds the four tables, writes the
        /// version row and then opens the file in a new tab. Any failure during creation shows a
        /// message, closes the progress dialog and adds no tab.
        /// </summary>
        private void mnuFileNew_Click(object sender, EventArgs e)
        {
            SaveFileDialog jobFile = new SaveFileDialog();
            string currDir = System.IO.Directory.GetCurrentDirectory();

            jobFile.Title = "Create Job file";
            jobFile.Filter = "DALTEREX Database files (*.tal)|*.tal|All files (*.*)|*.*";
            

            if (jobFile.ShowDialog(this) == DialogResult.OK)
            {
                if (jobFile.FileName.Length > 0)
                {
                    showWaitDlg();
                    waitDlg.Value = 0;
                }

                System.IO.Directory.SetCurrentDirectory(currDir);
                if (!jobFile.FileName.Equals(""))
                {
                    waitDlg.Value = 20;
                    // The tab title is the last backslash-separated part, e.g. "C:\jobs\site.tal"
                    // gives "site.tal"; a path without backslashes is used whole.
                    string[] name = jobFile.FileName.Split('\\');

                    try
                    {
                        // Opening the connection creates the file if it does not exist yet, so the
                        // existence check below works on a real, possibly empty, database.
                        using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + jobFile.FileName))
                        {
                            conn.Open();

                            // Any successful read of T_VERSION, with or without rows, counts as an
                            // existing database and aborts creation; only a failing query, such as
                            // a missing table, lets creation continue.
                            using (SQLiteCommand select = new SQLiteCommand("SELECT * FROM T_VERSION;", conn))
                            {
                                try
                                {
                                    using (SQLiteDataReader read = select.ExecuteReader())
                                    {
                                        if (read.Read())
                                        {
                                            throw new DatabaseCreationException("The database already exists.");
                                        }
                                    }
                                    throw new DatabaseCreationException("The database already exists.");
                                }
                                catch (DatabaseCreationException dbce)
                                {
                                    // Rethrown so the "already exists" case reaches the outer
                                    // handler instead of being swallowed by the general catch
                                    // below.
                                    throw dbce;
                                }
                                catch (Exception)
                                {
                                    //The version table was not found, which is what we want/expect!
                                }

                                // The tables are created in order, each in its own try, and any
                                // failure is turned into one "Error creating tables." message;
                                // tables created earlier in the file stay in place.
                                select.CommandText = "CREATE TABLE T_VERSION (VERSION INTEGER NOT NULL, UNIQUE(VERSION));";

                                try
                                {
                                    select.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseCreationException("Error creating tables.");
                                }

                                select.CommandText = "CREATE TABLE T_LOCATIONS (P_LOCATION INTEGER NOT NULL, NAME TEXT NOT NULL, UNIQUE(P_LOCATION, NAME));";

                                try
                                {
                                    select.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseCreationException("Error creating tables.");
                                }

                                select.CommandText = "CREATE TABLE T_TARGETS (P_LOCATION INTEGER NOT NULL, NAME TEXT NOT NULL, TYPE INTEGER NOT NULL, AVAIL_WIRES INTEGER NOT NULL, UNIQUE(P_LOCATION, NAME));";

                                try
                                {
                                    select.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseCreationException("Error creating tables.");
                                }

                                select.CommandText = "CREATE TABLE T_WIRES (P_TARGET INTEGER NOT NULL, NAME TEXT NOT NULL, DESCRIPTION TEXT, UNIQUE(P_TARGET, NAME));";

                                try
                                {
                                    select.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseCreationException("Error creating tables.");
                                }

                                // The version row is what openTALFiles later requires, so without
                                // it the new file would be rejected as invalid when reopened.
                                select.CommandText = "INSERT INTO T_VERSION (VERSION) VALUES (2002);";

                                try
                                {
                                    select.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseCreationException("Error initializing database.");
                                }
                            }
                        }
                    }
                    catch (DatabaseCreationException dbce)
                    {
                        // Known creation errors show their own message; the wait dialog is closed
                        // here because the method returns before the final closeWaitDlg.
                        MessageBox.Show(this, "An error occurred while creating the database \"" + jobFile.FileName + "\":" + Environment.NewLine + dbce.Message, "Error Opening Dalterex Database");
                        closeWaitDlg();
                        return;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(this, "An error occurred while creating the database \"" + jobFile.FileName + "\":" + Environment.NewLine + "Unknown Error", "Error Opening Dalterex Database");
                        closeWaitDlg();
                        return;
                    }
                    // Creation has finished and the connection is disposed, so the pane opens its
                    // own connection to the same file.
                    try
                    {
                        TabPage newTab = new TabPage(name[name.Length - 1]);

                        DalterexJobPane newJobPane = new DalterexJobPane("Data Source=" + jobFile.FileName);
                        newJobPane.Dock = DockStyle.Fill;
                        newJobPane.Name = "DalterexJobPane";

                        newTab.Controls.Add(newJobPane);

                        tabsJobs.Controls.Add(newTab);

                        tabsJobs.SelectedTab = newTab;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(this, "An error occurred while trying to open the new Dalterex database \"" + jobFile.FileName + "\".", "Error Opening Dalterex Database");
                    }
                }

                // Reached both after a successful open and after a failed pane creation, so the
                // dialog is always closed on these paths.
                waitDlg.Value = 100;
                
                closeWaitDlg();
            }
        }

        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes the selected tab and releases its job pane; nothing happens when no tab exists.
        /// </summary>
        private void mnuFileClose_Click(object sender, EventArgs e)
        {
            if (tabsJobs.SelectedTab != null)
            {
                TabPage tempTab = tabsJobs.SelectedTab;
                // The tab is removed and the control is repainted first, so the strip updates
                // before the slower disposal.
                tabsJobs.TabPages.Remove(tempTab);
                tabsJobs.Invalidate();
                tabsJobs.Update();
                // Children are copied into a list because Clear changes tempTab.Controls, which
                // cannot be changed while it is being enumerated.
                List<Control> controls = new List<Control>();
                foreach (Control ctrl in tempTab.Controls)
                {
                    controls.Add(ctrl);
                }
                tempTab.Controls.Clear();
                foreach (Control ctrl in controls)
                {
                    // Disposing each detached child lets the job pane release its resources; Clear
                    // alone only detaches the controls.
                    ctrl.Dispose(); 
                }
                tempTab.Dispose();
                // The second collection reclaims objects whose finalizers ran during the first.
                GC.Collect();
                GC.Collect();
            }
        }


        #endregion


        #region Job Tab Event Handlers
        /// <summary>
        /// A right click records the index of the tab under the cursor and opens the context menu;
        /// a middle click closes that tab directly. A click beside all tabs does neither.
        /// </summary>
        private void tabsJobs_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                System.Drawing.Point mouse = tabsJobs.PointToScreen(e.Location);
                // Moves the menu 5 pixels right of the cursor in screen coordinates.
                mouse.X += 5;
                // Cleared first so a click that misses every tab leaves Tag null and the menu
                // stays hidden.
                cmnuTabContextMenu.Tag = null;
                for (int cnt = 0; cnt < tabsJobs.TabPages.Count; ++cnt)
                {
                    System.Drawing.Rectangle tabRect = tabsJobs.GetTabRect(cnt);
                    if (tabRect.Contains(e.Location))
                    {
                        // The index is stored as a boxed int, which is what the context menu
                        // handlers check for.
                        cmnuTabContextMenu.Tag = cnt;
                    }
                }
                if (cmnuTabContextMenu.Tag != null)
                {
                    cmnuTabContextMenu.Show(mouse);
                }
            }
            else if (e.Button == MouseButtons.Middle)
            {
                for (int cnt = 0; cnt < tabsJobs.TabPages.Count; ++cnt)
                {
                    System.Drawing.Rectangle tabRect = tabsJobs.GetTabRect(cnt);
                    if (tabRect.Contains(e.Location))
                    {
                        // Disposal follows the same order as mnuFileClose: remove, repaint, detach
                        // children, dispose them, dispose the tab, collect.
                        TabPage tempTab = tabsJobs.TabPages[cnt];
                        tabsJobs.TabPages.Remove(tempTab);
                        tabsJobs.Invalidate();
                        tabsJobs.Update();
                        List<Control> controls = new List<Control>();
                        foreach (Control ctrl in tempTab.Controls)
                        {
                            controls.Add(ctrl);
                        }
                        tempTab.Controls.Clear();
                        foreach (Control ctrl in controls)
                        {
                            ctrl.Dispose();
                        }
                        tempTab.Dispose();
                        GC.Collect();
                        GC.Collect();
                        // The tabs after it have moved left; one of them may now hold the point.
                        break;
                    }
                }
            }
        }


        #region Context Menu Event Handlers


        /// <summary>
        /// Selects the tab whose index the right click stored; the `is int` test also rejects null.
        /// </summary>
        private void cmnuShowTab_Click(object sender, EventArgs e)
        {
            if (cmnuTabContextMenu.Tag != null && cmnuTabContextMenu.Tag is int)
            {
                tabsJobs.SelectedTab = tabsJobs.TabPages[(int)cmnuTabContextMenu.Tag];
            }
            tabsJobs.Invalidate();
            tabsJobs.Update();
        }
        /// <summary>
        /// Closes the tab at the stored index, using the same disposal order as mnuFileClose.
        /// </summary>
        private void cmnuCloseTab_Click(object sender, EventArgs e)
        {
            if (cmnuTabContextMenu.Tag != null && cmnuTabContextMenu.Tag is int)
            {
                TabPage tempTab = tabsJobs.TabPages[(int)cmnuTabContextMenu.Tag];
                tabsJobs.TabPages.Remove(tempTab);
                tabsJobs.Invalidate();
                tabsJobs.Update();
                List<Control> controls = new List<Control>();
                foreach (Control ctrl in tempTab.Controls)
                {
                    controls.Add(ctrl);
                }
                tempTab.Controls.Clear();
                foreach (Control ctrl in controls)
                {
                    ctrl.Dispose();
                }
                tempTab.Dispose();
                GC.Collect();
                GC.Collect();
            }
        }


        #endregion


        #endregion

        #endregion

        #endregion

        #endregion

        #region Other

        #region File I/O

        /// <summary>
        /// Creates the progress dialog once and reuses it while waitDlg is set. It disables the
        /// main form so no menu or tab can be used during a load. Every call must be matched by
        /// closeWaitDlg; a load started inside another (from a message box's loop) shares its dialog.
        /// </summary>
        private void showWaitDlg()
        {
            waitDlgUsers++;
            if (waitDlg == null)
            {
                waitDlg = new frmWaiting();
            }
            this.Enabled = false;
            waitDlg.ControlBox = false;
            waitDlg.ShowInTaskbar = false;
            waitDlg.ShowIcon = false;
            waitDlg.StartPosition = FormStartPosition.Manual;
            // Centers the dialog over the form; for a form at (100,100) sized 1208x710 and a
            // 300x100 dialog, the dialog goes to (554,405).
            waitDlg.Location = new System.Drawing.Point(this.Location.X + this.Width / 2 - waitDlg.Width / 2, this.Location.Y + this.Height / 2 - waitDlg.Height / 2);
            waitDlg.TopMost = true;
            // Shown modeless and owned by this form, because the loading continues on the UI
            // thread after this call.
            waitDlg.Show(this);
            // Painted at once because the loading that follows keeps the UI thread busy and no
            // paint messages are handled until it ends.
            waitDlg.Invalidate();
            waitDlg.Update();
        }
        /// <summary>
        /// Requires waitDlg to be set by showWaitDlg. The last open load disposes the dialog and
        /// clears the field, so the next showWaitDlg builds a fresh one, and it re-enables and
        /// refocuses the form.
        /// </summary>
        private void closeWaitDlg()
        {
            if (--waitDlgUsers > 0)
            {
                return;
            }
            waitDlg.CloseDialog();
            waitDlg.Dispose();
            waitDlg = null;
            this.Enabled = true;
            this.Invalidate();
            this.Update();
            this.Focus();
        }
        /// <summary>
        /// Loads each path in order. Each file is validated and then given its own tab, and the
        /// last opened tab ends up selected. The progress dialog is always closed at the end, even
        /// for an empty array.
        /// </summary>
        private void openTALFiles(string[] files)
        {
            for (int i = 0; i < files.Length; ++i)
            {
                // Progress before each file is its share of the whole; with 4 files the values are
                // 0, 25, 50 and 75, then 100 after the loop.
                waitDlg.Value = i * 100 / files.Length;
                string[] name = files[i].Split('\\');

                #region Attempt to open the database
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + files[i] + ";FailIfMissing=True"))
                    {
                        conn.Open();
                        using (SQLiteCommand select = new SQLiteCommand("SELECT * FROM T_VERSION;", conn))
                        {
                            using (SQLiteDataReader read = select.ExecuteReader())
                            {
                                // A file counts as valid only if T_VERSION exists and has at least
                                // one row; an empty table is rejected like a missing one.
                                if (!read.Read())
                                {
                                    throw new Exception();
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(this, "The file \"" + files[i] + "\" does not contain a valid Dalterex database.", "Error Opening Dalterex Database");
                    // A bad file is reported and skipped, and the remaining files still load.
                    continue;
                }
                #endregion

                try
                {
                    TabPage newTab = new TabPage(name[name.Length - 1]);

                    // The pane gets only the connection string and opens the database itself; the
                    // validation connection above is already disposed.
                    DalterexJobPane newJobPane = new DalterexJobPane("Data Source=" + files[i]);
                    newJobPane.Dock = DockStyle.Fill;
                    newJobPane.Name = "DalterexJobPane";

                    newTab.Controls.Add(newJobPane);

                    tabsJobs.Controls.Add(newTab);

                    tabsJobs.SelectedTab = newTab;
                }

                catch (Exception)
                {
                    MessageBox.Show(this, "An error occurred while trying to open the Dalterex database \"" + files[i] + "\".", "Error Opening Dalterex Database");
                }
            }

            waitDlg.Value = 100;
            closeWaitDlg();
        }
        #endregion

        #region Resize/Double Buffering Accessors

        /// <summary>
        /// Static, so it reports the last resize begin or end of any instance of this form.
        /// </summary>
        public static bool Resizing
        {
            get
            {
                return resizing;
            }
        }

        #endregion

        #region Static Resize Events

        /// <summary>
        /// Static events that let code without a reference to the form follow its resizes; they are
        /// raised from OnResizeBegin and OnResizeEnd.
        /// </summary>
        public static event EventHandler StaticResizeBegin;
        public static event EventHandler StaticResizeEnd;

        #endregion

        #region Boilerplate
        #region Initialization

        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.TabControl tabsJobs;
        private System.Windows.Forms.MenuStrip mnuMenuBar;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private ToolStripMenuItem mnuFileClose;
        private ToolStripSeparator mnuFileSeparator;
        private ToolStripMenuItem mnuFileNew;
        private ContextMenuStrip cmnuTabContextMenu;
        private ToolStripMenuItem cmnuShowTab;
        private ToolStripMenuItem cmnuCloseTab;

        /// <summary>
        /// Disposes the component container, which owns the tab context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu bar, the tab control and the tab context menu, and wires their click
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDalterexDataViewer));
            this.tabsJobs = new System.Windows.Forms.TabControl();
            this.mnuMenuBar = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTabContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnuShowTab = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuCloseTab = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMenuBar.SuspendLayout();
            this.cmnuTabContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabsJobs
            // 
            this.tabsJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabsJobs.Location = new System.Drawing.Point(0, 25);
            this.tabsJobs.Name = "tabsJobs";
            this.tabsJobs.SelectedIndex = 0;
            this.tabsJobs.Size = new System.Drawing.Size(1208, 685);
            this.tabsJobs.TabIndex = 0;
            this.tabsJobs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabsJobs_MouseClick);
            // 
            // mnuMenuBar
            // 
            this.mnuMenuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile});
            this.mnuMenuBar.Location = new System.Drawing.Point(0, 0);
            this.mnuMenuBar.Name = "mnuMenuBar";
            this.mnuMenuBar.Size = new System.Drawing.Size(1208, 25);
            this.mnuMenuBar.TabIndex = 1;
            this.mnuMenuBar.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileNew,
            this.mnuFileOpen,
            this.mnuFileClose,
            this.mnuFileSeparator,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(38, 21);
            this.mnuFile.Text = "&File";
            // 
            // mnuFileNew
            // 
            this.mnuFileNew.Name = "mnuFileNew";
            this.mnuFileNew.Size = new System.Drawing.Size(183, 22);
            this.mnuFileNew.Text = "&New Job File...";
            this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.Size = new System.Drawing.Size(183, 22);
            this.mnuFileOpen.Text = "&Open Job File...";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.Name = "mnuFileClose";
            this.mnuFileClose.Size = new System.Drawing.Size(183, 22);
            this.mnuFileClose.Text = "&Close Job File";
            this.mnuFileClose.Click += new System.EventHandler(this.mnuFileClose_Click);
            // 
            // mnuFileSeparator
            // 
            this.mnuFileSeparator.Name = "mnuFileSeparator";
            this.mnuFileSeparator.Size = new System.Drawing.Size(180, 6);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(183, 22);
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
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
            // frmDalterexDataViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1208, 710);
            this.Controls.Add(this.tabsJobs);
            this.Controls.Add(this.mnuMenuBar);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMenuBar;
            this.MinimumSize = new System.Drawing.Size(820, 600);
            this.Name = "frmDalterexDataViewer";
            this.Text = "DALTEREX Data Viewer";
            this.mnuMenuBar.ResumeLayout(false);
            this.mnuMenuBar.PerformLayout();
            this.cmnuTabContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
        #endregion

        #endregion

        #region Private Data



        /// <summary>
        /// Null except between showWaitDlg and closeWaitDlg.
        /// </summary>
        private frmWaiting waitDlg;

        /// <summary>
        /// The loads between showWaitDlg and closeWaitDlg that share waitDlg.
        /// </summary>
        private int waitDlgUsers;
        
        /// <summary>
        /// Backing field for Resizing, shared by all instances.
        /// </summary>
        private static bool resizing;


        #endregion

    }
}
