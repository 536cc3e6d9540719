using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace USB_link.Tests
{
    public class GraphAndTableTests
    {
        private static main_window Filled()
        {
            Ui.FreshSettings();
            main_window window = Ui.Start();
            Ui.Fill(window, Ui.Log(1, AliasAndTextExportTests.Id1, 3, AliasAndTextExportTests.Id3));
            return window;
        }

        private static CurveItem Curve(main_window window, string label)
        {
            return Ui.Get<ZedGraphControl>(window, "Graph").GraphPane.CurveList.Single(c => c.Label.Text == label);
        }

        private static double[] Ys(CurveItem curve)
        {
            return Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y).ToArray();
        }

        /// <summary>
        /// What a click on an item of a check box list does: select it and turn its check.
        /// </summary>
        private static void Toggle(CheckedListBox list, string item, bool check)
        {
            int index = list.Items.IndexOf(item);
            list.SelectedIndex = index;
            list.SetItemChecked(index, check);
        }

        private static string[] VisibleColumns(main_window window)
        {
            return Ui.Get<DataGridView>(window, "TheDataTable").Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).Select(c => c.Name).ToArray();
        }

        [Fact]
        public void TheValueBoxChoosesWhichValueIsPlotted()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                Assert.Equal(new[] { 96.5, 95.0 }, Ys(Curve(window, "ID1")));
                Ui.Get<ComboBox>(window, "ValuesInLog").SelectedIndex = 1;
                Assert.Equal(new[] { 14.25, 14.5 }, Ys(Curve(window, "ID1")));
                ZedGraphControl graph = Ui.Get<ZedGraphControl>(window, "Graph");
                Assert.Equal("Temperature", graph.GraphPane.YAxis.Title.Text);
                ZedGraphControl.PointValueHandler tooltip = (ZedGraphControl.PointValueHandler)typeof(ZedGraphControl)
                    .GetField("PointValueEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(graph);
                Assert.Equal("ID1\n05/04/2026 08:10:00\n14.5", tooltip(graph, graph.GraphPane, Curve(window, "ID1"), 1));
                window.Close();
            });
        }

        [Fact]
        public void AWheelZoomRecomputesTheStartDateOncePerGesture()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                ZedGraphControl graph = Ui.Get<ZedGraphControl>(window, "Graph");
                System.Windows.Forms.Label start = Ui.Get<System.Windows.Forms.Label>(window, "label_startDate");
                System.Drawing.RectangleF chart = graph.GraphPane.Chart.Rect;
                double before = graph.GraphPane.XAxis.Scale.Min;

                Ui.Call(graph, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, (int)(chart.Left + chart.Width / 2), (int)(chart.Top + chart.Height / 2), 120));
                double zoomed = graph.GraphPane.XAxis.Scale.Min;
                Assert.NotEqual(before, zoomed);
                Assert.Equal(DateTime.FromOADate(zoomed).ToString(), start.Text);

                // The next move belongs to no gesture: the zoom flag was read, so nothing is recomputed.
                graph.GraphPane.XAxis.Scale.Min = zoomed - 1;
                Ui.Call(graph, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                Assert.Equal(DateTime.FromOADate(zoomed).ToString(), start.Text);
                window.Close();
            });
        }

        [Fact]
        public void TheIdListHidesAndShowsAnIdsCurves()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                CheckedListBox ids = Ui.Get<CheckedListBox>(window, "IDViewList");
                Toggle(ids, "ID3", false);
                Assert.False(Curve(window, "ID3").IsVisible);
                Assert.True(Curve(window, "ID1").IsVisible);
                Toggle(ids, "ID3", true);
                Assert.True(Curve(window, "ID3").IsVisible);
                window.Close();
            });
        }

        [Fact]
        public void TheOrderGroupSortsTheLoggersColumnGroups()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                Assert.Equal("ID1 Log Date", VisibleColumns(window)[0]);
                Ui.Get<RadioButton>(window, "radioButtonDescending").Checked = true;
                Assert.Equal("ID3 Log Date", VisibleColumns(window)[0]);
                Assert.Equal("ID1 Log Date", VisibleColumns(window)[9]);
                window.Close();
            });
        }

        [Fact]
        public void TheColumnListHidesAColumn()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                Toggle(Ui.Get<CheckedListBox>(window, "TableCheckedListBox"), "ID1 Temperature", false);
                Assert.DoesNotContain("ID1 Temperature", VisibleColumns(window));
                Assert.Equal(17, VisibleColumns(window).Length);
                Assert.True(Curve(window, "ID1").IsVisible && Curve(window, "ID3").IsVisible);
                window.Close();
            });
        }

        [Fact]
        public void AValueThatIsNoNumberLeavesItsCellEmpty()
        {
            Ui.Run(() =>
            {
                Ui.FreshSettings();
                main_window window = Ui.Start();
                Ui.Fill(window, Ui.Log(2, new[] { Ui.Reading("2026-05-04 08:00:00", 96.5, double.NaN, 101.5) }));
                DataGridViewRow row = Ui.Get<DataGridView>(window, "TheDataTable").Rows[0];
                Assert.Equal(96.5m, row.Cells["ID2 %Saturated O2"].Value);
                Assert.Null(row.Cells["ID2 Temperature"].Value);
                window.Close();
            });
        }

        [Fact]
        public void ThePerIdListHidesAnIdsColumnsAndCurve()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                Toggle(Ui.Get<CheckedListBox>(window, "CheckedListBoxMainIDs"), "ID3", false);
                Assert.Equal(9, VisibleColumns(window).Length);
                Assert.All(VisibleColumns(window), name => Assert.StartsWith("ID1 ", name));
                Assert.False(Curve(window, "ID3").IsVisible);
                Assert.True(Curve(window, "ID1").IsVisible);
                window.Close();
            });
        }

        [Fact]
        public void ClearLogEmptiesLogGraphListsAndTable()
        {
            Ui.Run(() =>
            {
                main_window window = Filled();
                foreach (Action clear in new Action[]
                {
                    () => Ui.Get<Button>(window, "buttonClearLog").PerformClick(),
                    () => Ui.Get<ToolStripMenuItem>(window, "clearLogToolStripMenuItem").PerformClick(),
                })
                {
                    Ui.Fill(window, Ui.Log(1, AliasAndTextExportTests.Id1, 3, AliasAndTextExportTests.Id3));
                    clear();
                    Assert.Empty(window.Log);
                    Assert.Empty(Ui.Get<ZedGraphControl>(window, "Graph").GraphPane.CurveList);
                    foreach (string list in new[] { "IDViewList", "TableCheckedListBox", "CheckedListBoxMainIDs" })
                        Assert.Empty(Ui.Get<CheckedListBox>(window, list).Items);
                    Assert.Equal(0, Ui.Get<DataGridView>(window, "TheDataTable").ColumnCount);
                }
                window.Close();
            });
        }
    }
}
