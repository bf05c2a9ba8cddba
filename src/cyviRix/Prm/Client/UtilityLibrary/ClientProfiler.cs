/*
 * Samples the client process's resources and shows them in a tree and a chart. Both refresh
 * methods call TakeSample, which appends a timestamped sample to a static list that is never
 * cleared, so the chart covers every sample taken so far. The tree shows only the newest sample,
 * plus live figures from the process, the thread pool and the open forms. DisplayStack then shows
 * a selected node's path and the value stored in its tool tip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using cyviRix.Prm.Client.UI.BaseControls;
using ZedGraph;

namespace cyviRix.Prm.Client.UtilityLibrary
{
    /// <summary>
    /// Measures what this client holds (memory, handles, threads, forms) for the About box: as a
    /// tree, and as a graph of the measurements taken so far.
    /// </summary>
    public static class ClientProfiler
    {
        /// <summary>
        /// Shared by both refresh methods; TakeSample adds to it under a lock on the list itself.
        /// </summary>
        private static readonly List<Sample> samples = new List<Sample>();

        /// <summary>Fills the tree with the resources held now; each node's tool tip holds its details.</summary>
        public static void RefreshResourceTreeView(PrmTreeView tree)
        {
            Sample sample = TakeSample();
            tree.BeginUpdate();
            tree.Nodes.Clear();
            TreeNode memory = tree.Nodes.Add("Memory");
            Add(memory, "Working set", sample.WorkingSetKB + " KB");
            Add(memory, "Managed heap", sample.ManagedKB + " KB");
            // GC.MaxGeneration is inclusive, so a runtime with generations 0 to 2 gets three
            // lines.
            for (int generation = 0; generation <= GC.MaxGeneration; generation++)
            {
                Add(memory, "Collections, generation " + generation, GC.CollectionCount(generation).ToString());
            }
            Process process = Process.GetCurrentProcess();
            Add(tree.Nodes.Add("Handles"), "Open handles", process.HandleCount.ToString());
            TreeNode threads = tree.Nodes.Add("Threads");
            Add(threads, "Process threads", process.Threads.Count.ToString());
            int workers, ports, maxWorkers, maxPorts;
            System.Threading.ThreadPool.GetAvailableThreads(out workers, out ports);
            System.Threading.ThreadPool.GetMaxThreads(out maxWorkers, out maxPorts);
            // Busy workers are the maximum minus those available; for example, a maximum of 1023
            // with 1020 available reads "3 of 1023".
            Add(threads, "Thread pool workers busy", (maxWorkers - workers) + " of " + maxWorkers);
            // The heading's count comes from PrmForm.ResourceTracker, while the child nodes group
            // Application.OpenForms by type name, so the two figures can differ.
            TreeNode forms = tree.Nodes.Add("Forms (" + sample.Forms + " alive)");
            foreach (IGrouping<string, Form> group in Application.OpenForms.Cast<Form>().GroupBy(f => f.GetType().FullName))
            {
                // The titles of all forms of one type are quoted and joined with commas into a
                // single node.
                Add(forms, group.Key, string.Join(", ", group.Select(f => "\"" + f.Text + "\"")));
            }
            tree.ExpandAll();
            tree.EndUpdate();
        }

        /// <summary>Adds a measurement and draws all of them: working set and managed heap (MB) and forms alive, over time.</summary>
        public static void RefreshResourceGraphView(PrmChartControl chart)
        {
            TakeSample();
            GraphPane pane = chart.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = "Client resources";
            pane.XAxis.Title.Text = "Seconds since the first measurement";
            pane.YAxis.Title.Text = "MB / forms";
            // samples[0] always exists here, because TakeSample has just added a sample.
            DateTime first = samples[0].Time;
            var workingSet = new PointPairList();
            var managed = new PointPairList();
            var forms = new PointPairList();
            foreach (Sample sample in samples)
            {
                double x = (sample.Time - first).TotalSeconds;
                // KB becomes MB by dividing by 1024.0; for example, 2048 KB plots as 2.0.
                workingSet.Add(x, sample.WorkingSetKB / 1024.0);
                managed.Add(x, sample.ManagedKB / 1024.0);
                forms.Add(x, sample.Forms);
            }
            pane.AddCurve("Working set (MB)", workingSet, System.Drawing.Color.Blue, SymbolType.Circle);
            pane.AddCurve("Managed heap (MB)", managed, System.Drawing.Color.Green, SymbolType.Square);
            pane.AddCurve("Forms", forms, System.Drawing.Color.Red, SymbolType.Triangle);
            // AxisChange recomputes the axis scales for the new curves, and Invalidate makes the
            // chart repaint.
            chart.AxisChange();
            chart.Invalidate();
        }

        /// <summary>Shows the details of the selected resource.</summary>
        public static void DisplayStack(Form owner, PrmTreeView tree)
        {
            TreeNode node = tree.SelectedNode;
            if (node != null)
            {
                // FullPath joins the node texts from the root with the tree's PathSeparator, and
                // the tool tip adds the bare value that Add stored.
                MessageBox.Show(owner, node.FullPath + Environment.NewLine + node.ToolTipText, "Resource");
            }
        }

        private static void Add(TreeNode parent, string name, string value)
        {
            TreeNode node = parent.Nodes.Add(name + ": " + value);
            // The value is kept on its own in the tool tip so that DisplayStack can show it apart
            // from the "name: value" label.
            node.ToolTipText = value;
        }

        private static Sample TakeSample()
        {
            Process process = Process.GetCurrentProcess();
            // GetTotalMemory(false) reads the managed heap size without forcing a collection.
            // Integer division truncates both sizes to whole KB.
            var sample = new Sample
            {
                Time = DateTime.Now,
                WorkingSetKB = process.WorkingSet64 / 1024,
                ManagedKB = GC.GetTotalMemory(false) / 1024,
                Forms = PrmForm.ResourceTracker.ResourceCount
            };
            lock (samples)
            {
                samples.Add(sample);
            }
            return sample;
        }

        private class Sample
        {
            public DateTime Time;
            public long WorkingSetKB;
            public long ManagedKB;
            public int Forms;
        }
    }
}
