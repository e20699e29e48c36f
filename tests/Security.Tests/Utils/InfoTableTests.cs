/*
 * Checks that InfoTable sorts its rows by the column whose caption was clicked, using that
 * column's value kind, and that a second click on the same column reverses the order. Also checks
 * that setting a subitem through the item indexer leaves the item's text alone.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cz.ralnoria.telvator.utils.gui;
using Xunit;

namespace Security.Tests.Utils
{
    public class InfoTableTests
    {
        [Fact]
        public void CaptionClickSortsByItsColumnAndASecondClickReverses()
        {
            InfoTable table = new InfoTable();
            InfoTableColumn size = new InfoTableColumn("Size");
            // With text ordering, "1024KB" < "128KB" < "64KB" would give "cba" ascending;
            // NumberWithSuffix compares 64 < 128 < 1024, which gives "abc".
            size.SetValueKind(InfoTableSorterValueKind.NumberWithSuffix);
            table.Columns.AddRange(new[] { new InfoTableColumn("Name"), size });
            table.Items.Add(new InfoTableItem("b").AddSubItem("128KB"));
            table.Items.Add(new InfoTableItem("a").AddSubItem("64KB"));
            table.Items.Add(new InfoTableItem("c").AddSubItem("1024KB"));

            // What the header does on a click on the caption of column 1.
            MethodInfo columnClick = typeof(InfoTable).GetMethod("ColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // Calls the private ColumnClick through reflection with column index 1, the Size
            // column.
            columnClick.Invoke(table, new object[] { 1 });
            Assert.Equal("abc", string.Concat(table.Items.Cast<InfoTableItem>().Select(i => i.Text)));
            Assert.Equal(SortOrder.Ascending, table.SortOrder);

            // A second click on the same column flips the order to Descending.
            columnClick.Invoke(table, new object[] { 1 });
            Assert.Equal("cba", string.Concat(table.Items.Cast<InfoTableItem>().Select(i => i.Text)));
            Assert.Equal(SortOrder.Descending, table.SortOrder);
        }

        [Fact]
        public void SubitemSetThroughTheIndexerChangesItsOwnColumn()
        {
            // AddSubItem returns the item itself, so it can be chained; index 0 is the item's text
            // and index 1 is the first subitem.
            InfoTableItem item = new InfoTableItem("a").AddSubItem("1");
            item[1] = "2";
            Assert.Equal("a", item.Text);
            Assert.Equal("2", item[1]);
        }
    }
}
