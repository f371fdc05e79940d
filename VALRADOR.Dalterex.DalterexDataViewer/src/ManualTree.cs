/*
 * The tree of a job's manual tests: one root node per kind of manual test that the job holds, with
 * one node per test of that kind beneath it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VALRADOR.Dalterex;

namespace VALRADOR.Dalterex.DalterexDataViewer
{
    public class ManualTree : TreeView
    {
        public ManualTree(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Shows the manual tests read from the open connection.
        /// </summary>
        public void Populate(IDbConnection conn)
        {
            this.BeginUpdate();
            this.Nodes.Clear();
            addKind(typeof(ManualDMMTest), "DMM", ManualDMMTest.GetList(conn));
            addKind(typeof(ManualAudioTest), "Audio", ManualAudioTest.GetList(conn));
            addKind(typeof(ManualFDRTest), "FDR", ManualFDRTest.GetList(conn));
            addKind(typeof(ManualNLJDTest), "NLJD", ManualNLJDTest.GetList(conn));
            addKind(typeof(ManualRFLevelTest), "RF Level", ManualRFLevelTest.GetList(conn));
            addKind(typeof(ManualRFSpectrumTest), "RF Spectrum", ManualRFSpectrumTest.GetList(conn));
            this.EndUpdate();
        }

        private void addKind(Type type, string name, IList tests)
        {
            if (tests.Count == 0)
                return;

            RootTreeNode root = new RootTreeNode(name);
            root.Tag = type;
            foreach (ManualTest test in tests)
            {
                root.Nodes.Add(new ManualTestTreeNode(test));
            }
            this.Nodes.Add(root);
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
            LocationTree.DrawNode(this, e);
            base.OnDrawNode(e);
        }

        /// <summary>
        /// A kind of manual test; its Tag is the test class's Type.
        /// </summary>
        public class RootTreeNode : TreeNode
        {
            public RootTreeNode(string text)
                : base(text)
            {
            }
        }

        public class ManualTestTreeNode : TreeNode
        {
            private ManualTest test;

            public ManualTestTreeNode(ManualTest test)
                : base(test.ToString() + " - " + test.Date.ToShortDateString() + " " + test.Date.ToLongTimeString())
            {
                this.test = test;
            }

            public ManualTest Test
            {
                get { return this.test; }
            }
        }
    }
}
