/*
 * Drives the viewer's main window and job panes end to end. Files are opened through
 * NewProcessStarted or the next-instance handler, and private event handlers are called by
 * reflection. Each job file is then read back over a separate SQLite connection with Scalar.
 * DialogAnswerer plays the user: every modal dialog a step opens is answered while it is open and
 * its caption is recorded, so a test can check which errors or questions appeared. MainWindow
 * builds the window in a throwaway folder, and one test starts the built executable under mono as
 * two real processes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using VALRADOR.Dalterex;
using VALRADOR.Dalterex.DalterexDataViewer;
using Xunit;
using static Dalterex.Tests.ViewTests;

namespace Dalterex.Tests
{
    /// <summary>
    /// Answers each modal dialog as a user would, through the dialog's own controls, while it is open.
    /// By default it clicks OK, Yes or Save; an answer function may handle a dialog itself.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread's message loop, which a modal dialog keeps
        /// running, so it polls every 50 ms even while a dialog blocks the code that showed it.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        /// <summary>
        /// Dialogs already handed to an answer. Each one is dropped once it is hidden, so the same
        /// form shown a second time is answered again.
        /// </summary>
        private readonly HashSet<Form> answered = new HashSet<Form>();
        /// <summary>
        /// The caption of every dialog that was answered, in the order the dialogs were seen.
        /// </summary>
        public readonly List<string> Captions = new List<string>();

        /// <summary>
        /// answer sees each dialog first. Returning false lets the default click follow, so an
        /// answer can fill in fields and still confirm the dialog.
        /// </summary>
        public DialogAnswerer(Func<Form, bool> answer = null)
        {
            timer.Tick += delegate
            {
                answered.RemoveWhere(f => !f.Visible);
                // Add returns false for a dialog already in the set, so each visible modal form is
                // taken once per showing. ToArray runs the filter, and with it the Add calls, once
                // before the loop starts.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && answered.Add(f)).ToArray())
                {
                    Captions.Add(f.Text);
                    // Answered after this tick returns: a dialog that the answer opens must see ticks too.
                    f.BeginInvoke((Action)delegate
                    {
                        // First throws if the dialog has no button labelled OK, Yes or Save.
                        if (answer == null || !answer(f))
                            All<Button>(f).First(b => b.Text == "OK" || b.Text == "Yes" || b.Text == "Save").PerformClick();
                    });
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    public class JobPaneTests
    {
        /// <summary>
        /// Opens its own connection on each call, binds the values to the ? marks in order and
        /// returns the first column of the first row. SQLite integers come back as long, which is
        /// why the asserts compare with 2002L and 1L.
        /// </summary>
        private static object Scalar(string path, string sql, params object[] values)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + path))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                foreach (object v in values)
                    cmd.Parameters.Add(new SQLiteParameter { Value = v });
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The main window, built in a scratch folder: it takes the test runner's own arguments for
        /// job files, refuses each, and leaves what SQLite made of them there.
        /// </summary>
        private static frmDalterexDataViewer MainWindow()
        {
            // The current folder is swapped for a fresh one. It is restored before the fresh
            // folder is deleted with everything in it.
            string cwd = Directory.GetCurrentDirectory();
            string scratch = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(scratch);
            Directory.SetCurrentDirectory(scratch);
            try
            {
                // Answers the error dialogs that the refused arguments raise while the window is
                // built. The answerer is disposed as soon as construction returns.
                using (new DialogAnswerer())
                    return new frmDalterexDataViewer();
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(scratch, true);
            }
        }

        /// <summary>
        /// The first TabControl that All finds holds the job tabs, and each tab's text is its
        /// file's path.
        /// </summary>
        private static TabPage[] Tabs(frmDalterexDataViewer form)
        {
            return All<TabControl>(form).First().TabPages.Cast<TabPage>().ToArray();
        }

        [Fact]
        public void OpeningFiles_MakesATabEachAndRefusesAnInvalidOne()
        {
            using (SampleJobFile a = new SampleJobFile())
            using (SampleJobFile b = new SampleJobFile())
            using (frmDalterexDataViewer form = MainWindow())
            using (DialogAnswerer answerer = new DialogAnswerer())
            {
                // GetTempFileName creates an empty file. The text overwrites it, so the path
                // exists but holds no job.
                string bad = Path.GetTempFileName();
                File.WriteAllText(bad, "not a job file");
                // One call with the bad file between two good ones: the bad file gives a single
                // error and the other two still open, in order.
                form.NewProcessStarted(new[] { a.Path, bad, b.Path });
                File.Delete(bad);

                Assert.Equal(new[] { a.Path, b.Path }, Tabs(form).Select(t => t.Text));
                Assert.All(Tabs(form), t => Assert.IsType<DalterexJobPane>(t.Controls[0]));
                Assert.Equal(new[] { "Error Opening Dalterex Database" }, answerer.Captions);
            }
        }

        [Fact]
        public void FilesHandedOverWhileALoadShowsAnError_OpenAndTheLoadCarriesOn()
        {
            using (SampleJobFile a = new SampleJobFile())
            using (SampleJobFile b = new SampleJobFile())
            using (frmDalterexDataViewer form = MainWindow())
            {
                string bad = Path.GetTempFileName();
                File.WriteAllText(bad, "not a job file");
                // A second launch's files arrive while the error for the bad file is shown.
                Func<Form, bool> handOver = f =>
                {
                    // Runs inside the error dialog for the bad file, before the first call has
                    // reached a. Returning false then lets the dialog be confirmed.
                    form.NewProcessStarted(new[] { b.Path });
                    return false;
                };
                using (new DialogAnswerer(handOver))
                    form.NewProcessStarted(new[] { bad, a.Path });
                File.Delete(bad);

                // b's tab comes first because it opened during the error, ahead of a.
                Assert.Equal(new[] { b.Path, a.Path }, Tabs(form).Select(t => t.Text));
                // The window must end up enabled once the nested call and the error are both
                // finished.
                Assert.True(form.Enabled);
            }
        }

        [Fact]
        public void Start_OpensTheFilesNamed_AndASecondLaunchHandsItsFilesOverAndExits()
        {
            using (SampleJobFile a = new SampleJobFile())
            using (SampleJobFile b = new SampleJobFile())
            {
                // The built executable sits next to the test assembly and is run under mono.
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DalterexDataViewer.exe");
                using (System.Diagnostics.Process first = System.Diagnostics.Process.Start("mono", "\"" + exe + "\" \"" + a.Path + "\""))
                {
                    try
                    {
                        // Gives the first process time to start before the second is launched. If
                        // it has already exited, the test fails here.
                        System.Threading.Thread.Sleep(5000);
                        Assert.False(first.HasExited);
                        using (System.Diagnostics.Process second = System.Diagnostics.Process.Start("mono", "\"" + exe + "\" \"" + b.Path + "\""))
                        {
                            // The second launch must end on its own within 30 s with exit code 0,
                            // while the first keeps running.
                            Assert.True(second.WaitForExit(30000));
                            Assert.Equal(0, second.ExitCode);
                        }
                        Assert.False(first.HasExited);
                    }
                    finally
                    {
                        // Killed in finally so that a failed assert leaves no viewer process
                        // running.
                        first.Kill();
                        first.WaitForExit();
                    }
                }
            }
        }

        [Fact]
        public void NextInstance_HandsItsFilesButNotItsSwitchToTheRunningWindow()
        {
            using (SampleJobFile a = new SampleJobFile())
            using (SampleJobFile b = new SampleJobFile())
            using (SampleJobFile c = new SampleJobFile())
            using (frmDalterexDataViewer form = MainWindow())
            using (DialogAnswerer answerer = new DialogAnswerer())
            {
                // Points Program's static mainForm at this window, so the handler, called by
                // reflection on a new Program, adds its tabs here.
                typeof(Program).GetField("mainForm", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, form);
                MethodInfo next = typeof(Program).GetMethod("OnStartupNextInstance", BindingFlags.Instance | BindingFlags.NonPublic);
                // The first argument is the executable and /debug is a switch, so only a.Path may
                // become a tab.
                next.Invoke(new Program(), new object[] { new StartupNextInstanceEventArgs(new ReadOnlyCollection<string>(new[] { "DalterexDataViewer.exe", "/debug", a.Path }), false) });
                // A missing file between two others is refused on its own.
                string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "missing.tal");
                // The folder in missing has a fresh random name and is never created, so the file
                // cannot exist while b and c on either side of it do.
                next.Invoke(new Program(), new object[] { new StartupNextInstanceEventArgs(new ReadOnlyCollection<string>(new[] { "DalterexDataViewer.exe", b.Path, missing, c.Path }), false) });

                Assert.Equal(new[] { a.Path, b.Path, c.Path }, Tabs(form).Select(t => t.Text));
                Assert.Equal(new[] { "Error Opening Dalterex Database" }, answerer.Captions);
            }
        }

        [Fact]
        public void MiddleClickNearALongTabsRightEdge_ClosesOnlyThatTab()
        {
            using (SampleJobFile a = new SampleJobFile())
            using (SampleJobFile c = new SampleJobFile())
            using (frmDalterexDataViewer form = MainWindow())
            {
                // The copy of a gets a four-character name, so its tab is short next to the first
                // tab's long temp path.
                string shortPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").Substring(0, 4) + ".tal");
                File.Copy(a.Path, shortPath);
                form.NewProcessStarted(new[] { a.Path, shortPath, c.Path });
                // Shown and pumped once so the tabs are laid out and GetTabRect returns their real
                // bounds.
                form.Show();
                Application.DoEvents();

                TabControl tabs = All<TabControl>(form).First();
                System.Drawing.Rectangle first = tabs.GetTabRect(0);
                // Calls the private click handler directly with a middle click 3 px inside the
                // first tab's right edge, halfway down its height.
                typeof(frmDalterexDataViewer).GetMethod("tabsJobs_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { tabs, new MouseEventArgs(MouseButtons.Middle, 1, first.Right - 3, first.Top + first.Height / 2, 0) });
                File.Delete(shortPath);

                Assert.Equal(new[] { shortPath, c.Path }, Tabs(form).Select(t => t.Text));
            }
        }

        [Fact]
        public void NewJobFile_CreatesAVersion2002JobThatOpensAgain_AndRefusesAnExistingOne()
        {
            // A random path that does not exist yet, for the new job file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tal");
            // Fills in only the dialog titled Create Job file, putting the path in its one
            // editable combo box. Returning false lets the default button confirm it, and every
            // other dialog just gets the default click.
            Func<Form, bool> saveAs = f =>
            {
                if (f.Text != "Create Job file") return false;
                All<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                return false;
            };
            using (frmDalterexDataViewer form = MainWindow())
            {
                using (new DialogAnswerer(saveAs))
                    form.CreateTALFile();
                // The created file holds version 2002, the same value the SampleJob writer stores
                // in T_VERSION.
                Assert.Equal(2002L, Scalar(path, "SELECT VERSION FROM T_VERSION;"));
                form.NewProcessStarted(new[] { path });
                Assert.Equal(2, Tabs(form).Length);

                using (DialogAnswerer answerer = new DialogAnswerer(saveAs))
                {
                    // Creating a file again at the same path must fail with an open error. It must
                    // add no tab and leave the single version row as it was.
                    form.CreateTALFile();
                    Assert.Contains("Error Opening Dalterex Database", answerer.Captions);
                }
                Assert.Equal(2, Tabs(form).Length);
                Assert.Equal(1L, Scalar(path, "SELECT COUNT(*) FROM T_VERSION;"));
            }
            File.Delete(path);
        }

        [Fact]
        public void Trees_ShowTheJobsLocationsTargetsSequencesAndManualTests()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (DalterexJobPane pane = new DalterexJobPane("Data Source=" + job.Path))
            {
                TreeNode root = pane.SequenceTree.Nodes[0];
                // Top-level locations are sorted before comparing, so the test checks which
                // locations there are, not their order in the tree. The names are those the
                // SampleJob writer stores.
                Assert.Equal(new[] { "Branch Office", "Head Office" }, root.Nodes.Cast<LocationTreeNode>().Select(n => n.Location.Name).OrderBy(n => n));
                // Head Office's first child is Floor 2, which holds one location, Room 204, and
                // one target, Reception.
                TreeNode floor = root.Nodes.Cast<LocationTreeNode>().Single(n => n.Text == "Head Office").Nodes[0];
                LocationTreeNode room = floor.Nodes.OfType<LocationTreeNode>().Single();
                Assert.Equal("Reception", floor.Nodes.OfType<TargetTreeNode>().Single().Target.Name);
                TargetTreeNode desk = (TargetTreeNode)room.Nodes[0];
                Assert.Equal("Desk 1", desk.Text);
                Assert.Equal(new[] { "Sequence 1", "Sequence 2" }, desk.Nodes.Cast<SequenceTreeNode>().Select(n => n.Sequence.Name));

                // One root per manual test kind, in this fixed order. Each root carries its test
                // type in Tag and holds two tests named from the kind's text, as the SampleJob
                // writer names them.
                ManualTree.RootTreeNode[] kinds = pane.ManualTree.Nodes.Cast<ManualTree.RootTreeNode>().ToArray();
                Assert.Equal(new[] { "DMM", "Audio", "FDR", "NLJD", "RF Level", "RF Spectrum" }, kinds.Select(k => k.Text));
                Assert.Equal(new[] { typeof(ManualDMMTest), typeof(ManualAudioTest), typeof(ManualFDRTest), typeof(ManualNLJDTest), typeof(ManualRFLevelTest), typeof(ManualRFSpectrumTest) }, kinds.Select(k => k.Tag));
                Assert.All(kinds, k => Assert.Equal(new[] { "Manual " + k.Text + " 1", "Manual " + k.Text + " 2" },
                    k.Nodes.Cast<ManualTree.ManualTestTreeNode>().Select(n => n.Test.Name)));
            }
        }

        [Fact]
        public void DoubleClickingTreeNodes_OpensASequenceOrManualTestPaneOnce()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (DalterexJobPane pane = new DalterexJobPane("Data Source=" + job.Path))
            {
                // Calls a private double-click handler with the node's own TreeView as sender and
                // a two-click left-button event.
                Action<string, TreeNode> doubleClick = (handler, node) => pane.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pane, new object[] { node.TreeView, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 1, 1) });
                // Follows root, Head Office, Floor 2, Room 204, Desk 1 and finally Sequence 1.
                TreeNode sequence = pane.SequenceTree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Head Office").Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                TreeNode dmm = pane.ManualTree.Nodes[0];

                doubleClick("treeSequence_NodeMouseDoubleClick", sequence);
                doubleClick("treeSequence_NodeMouseDoubleClick", sequence);
                // The second DMM manual test, then the DMM root node itself.
                doubleClick("treeManual_NodeMouseDoubleClick", dmm.Nodes[1]);
                doubleClick("treeManual_NodeMouseDoubleClick", dmm);

                TabControl tabs = Field<TabControl>(pane, "tabsData");
                // The repeated sequence and the DMM root add no tab of their own, and the manual
                // tab is named after the kind, not the test.
                Assert.Equal(new[] { "Seq [Sequence 1]", "Man [DMM]" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.IsType<DalterexSequencePane>(tabs.TabPages[0].Controls[0]);
                Assert.IsType<ManualTestPane>(tabs.TabPages[1].Controls[0]);
            }
        }

        [Fact]
        public void TreeButtons_AddEditAndDeleteLocationsAndTargets_ButNotATargetWithSequences()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (Form form = new Form())
            {
                // The pane sits in a shown form so that its buttons can be clicked.
                DalterexJobPane pane = new DalterexJobPane("Data Source=" + job.Path);
                pane.Dock = DockStyle.Fill;
                form.Controls.Add(pane);
                form.Show();
                LocationTree tree = pane.SequenceTree;
                string name = null;
                // Fills the name dialog with whatever click last stored in name. Other dialogs,
                // such as the delete question, get the default Yes or OK.
                Func<Form, bool> typeName = f =>
                {
                    frmEdit edit = f as frmEdit;
                    if (edit != null) edit.ObjectName = name;
                    return false;
                };
                // Each click gets its own answerer, which is disposed when the click returns.
                Action<string, string> click = (button, typed) =>
                {
                    name = typed;
                    using (new DialogAnswerer(typeName))
                        Field<Button>(pane, button).PerformClick();
                };

                // With the root selected, the new location is stored at top level with P_LOCATION
                // 0, and it becomes the selected node.
                tree.SelectedNode = tree.Nodes[0];
                click("btnAddLocation", "Annex");
                long annex = (long)Scalar(job.Path, "SELECT rowid FROM T_LOCATIONS WHERE P_LOCATION = 0 AND NAME = ?;", "Annex");
                Assert.Equal(annex, ((LocationTreeNode)tree.SelectedNode).Location.IID);

                // The new target is selected after it is added, so Edit renames it both in the
                // file and in the tree.
                click("btnAddTarget", "Cabinet");
                click("btnEdit", "Cabinet 2");
                Assert.Equal("Cabinet 2", Scalar(job.Path, "SELECT NAME FROM T_TARGETS WHERE P_LOCATION = ?;", annex));
                Assert.Equal("Cabinet 2", tree.SelectedNode.Text);

                // Deleting the Annex location also removes the target stored under it.
                tree.SelectedNode = tree.SelectedNode.Parent;
                click("btnDelete", null);
                Assert.Equal(0L, Scalar(job.Path, "SELECT COUNT(*) FROM T_LOCATIONS WHERE NAME = ?;", "Annex"));
                Assert.Equal(0L, Scalar(job.Path, "SELECT COUNT(*) FROM T_TARGETS WHERE P_LOCATION = ?;", annex));

                TreeNode desk = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Head Office").Nodes[0].Nodes[0].Nodes[0];
                tree.SelectedNode = desk;
                // Desk 1 has sequences, so the delete question is answered Yes and a refusal
                // follows. The row and the selection both stay.
                using (DialogAnswerer answerer = new DialogAnswerer())
                {
                    Field<Button>(pane, "btnDelete").PerformClick();
                    Assert.Equal(new[] { "Delete?", "Cannot Delete Target" }, answerer.Captions);
                }
                Assert.Equal(1L, Scalar(job.Path, "SELECT COUNT(*) FROM T_TARGETS WHERE NAME = ?;", "Desk 1"));
                Assert.Same(desk, tree.SelectedNode);
            }
        }

        [Fact]
        public void EditingJobNotes_SavesTheNote()
        {
            using (SampleJobFile job = new SampleJobFile())
            using (Form form = new Form())
            {
                DalterexJobPane pane = new DalterexJobPane("Data Source=" + job.Path);
                form.Controls.Add(pane);
                form.Show();
                Func<Form, bool> write = f =>
                {
                    frmNotes notes = f as frmNotes;
                    if (notes != null) notes.Notes = "Riser cupboard checked.";
                    return false;
                };
                // The link handler is called with a null sender and null event arguments.
                using (new DialogAnswerer(write))
                    pane.GetType().GetMethod("lnkEditNotes_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, new object[] { null, null });

                // The new note is read back from the file through DBJobNote and is also shown in
                // the pane's notes box.
                Assert.Equal("Riser cupboard checked.", DBJobNote.GetJobNote(job.Conn));
                Assert.Equal("Riser cupboard checked.", Field<RichTextBox>(pane, "txtJobNotes").Text);
            }
        }
    }
}
