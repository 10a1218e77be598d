/*
 * Tests that the column layout text of CustomListview round-trips between lists and tolerates
 * partial input. ColumnWidths lists each column's width, and DisplayIndexes lists each column's
 * display position, both in column order, comma-separated. Each test builds lists of four columns
 * A to D with widths 60, 120, 80 and 40.
 */
using System.Windows.Forms;
using Nornenia.UI;
using Xunit;

namespace Tests
{
    public class CustomListviewTests
    {
        private static CustomListview NewList()
        {
            CustomListview list = new CustomListview();
            list.View = View.Details;
            list.Columns.Add("A", 60);
            list.Columns.Add("B", 120);
            list.Columns.Add("C", 80);
            list.Columns.Add("D", 40);
            list.CreateControl();
            return list;
        }

        [Fact]
        public void LayoutReadAsTextIsRestoredOnAnotherList()
        {
            using (CustomListview source = NewList())
            using (CustomListview target = NewList())
            {
                source.Columns[1].Width = 150;
                // Moving D to the front shifts A, B and C to 1, 2 and 3. Moving C to position 1
                // then leaves A at 2, B at 3 and D at 0, which gives "2,3,1,0".
                source.Columns[3].DisplayIndex = 0;
                source.Columns[2].DisplayIndex = 1;
                Assert.Equal("60,150,80,40", source.ColumnWidths);
                Assert.Equal("2,3,1,0", source.DisplayIndexes);

                // The target starts at NewList's default layout, so matching text afterwards shows
                // that both strings were applied.
                target.ColumnWidths = source.ColumnWidths;
                target.DisplayIndexes = source.DisplayIndexes;

                Assert.Equal("60,150,80,40", target.ColumnWidths);
                Assert.Equal("2,3,1,0", target.DisplayIndexes);
            }
        }

        // Short entries set only the columns they reach, extra entries are ignored, and an empty
        // or non-numeric entry leaves its column as it was.
        [Theory]
        [InlineData("90", "90,120,80,40", "2", "2,0,1,3")]
        [InlineData("90,100,110,130,150", "90,100,110,130", "0,1,2,3,0", "0,1,2,3")]
        [InlineData("x,,70", "60,120,70,40", "a,b,c", "0,1,2,3")]
        [InlineData("", "60,120,80,40", "", "0,1,2,3")]
        public void ShortExtraOrBadEntriesLeaveTheOtherColumns(string widths, string expectedWidths, string indexes, string expectedIndexes)
        {
            // First row: only column A gets index 2, so B and C move forward to 0 and 1 and D
            // stays at 3, giving "2,0,1,3". Second row: the fifth width and the fifth index have
            // no column and are dropped.
            using (CustomListview list = NewList())
            {
                list.ColumnWidths = widths;
                list.DisplayIndexes = indexes;

                Assert.Equal(expectedWidths, list.ColumnWidths);
                Assert.Equal(expectedIndexes, list.DisplayIndexes);
            }
        }
    }
}
