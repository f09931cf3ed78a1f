/*
 * Checks that StringTableEdit.fillTable turns string-table text into its grid and table-name box:
 * one row per item, with the item name in column 0 and one column per language named on the #ENUM
 * line. Each test builds a fresh editor and fills it once.
 */
using Xunit;

namespace GTOMP.Tests
{
    public class StringTableEditTests
    {
        /// <summary>
        /// Each item is followed by one quoted string per language, in #ENUM order, on CRLF lines.
        /// </summary>
        const string table =
            "//String Table\r\n" +
            "TableName = Greetings\r\n" +
            "HELLO = \r\n    \"Hello\", \r\n    \"Konnichiwa\"\r\n" +
            "BYE = \r\n    \"Bye, bye\", \r\n    \"Sayonara\"\r\n" +
            "\r\n#ENUM  = \r\n      English, Japanese\r\n\r\n";

        [Fact]
        public void FillTableGivesARowPerItemAndAColumnPerLanguage()
        {
            var stEd = new StringTableEdit();
            Assert.True(stEd.fillTable(table));
            // as the packer reads it: the grid's last row is the new-row line
            Assert.Equal(2, stEd.dataGridViewList.Rows.Count - 1);
            // Cells.Count is 3, the name cell plus two languages, so subtracting 1 leaves the
            // language count.
            Assert.Equal(2, stEd.dataGridViewList.Rows[0].Cells.Count - 1);
            Assert.Equal("Greetings", stEd.textBoxTableName.Text);
            Assert.Equal("English", stEd.dataGridViewList.Columns[1].HeaderText);
            Assert.Equal("Japanese", stEd.dataGridViewList.Columns[2].HeaderText);
            Assert.Equal("HELLO", stEd.dataGridViewList.Rows[0].Cells[0].Value);
            Assert.Equal("Konnichiwa", stEd.dataGridViewList.Rows[0].Cells[2].Value);
            // The comma inside the quotes stays in the value rather than splitting it into two
            // strings.
            Assert.Equal("Bye, bye", stEd.dataGridViewList.Rows[1].Cells[1].Value);
        }

        [Fact]
        public void FillTableKeepsSlashesInNamesAndDropsComments()
        {
            var stEd = new StringTableEdit();
            Assert.True(stEd.fillTable(table.Replace("TableName = Greetings", "TableName = Greet/en // the greetings")));
            Assert.Equal("Greet/en", stEd.textBoxTableName.Text);
            Assert.Equal("HELLO", stEd.dataGridViewList.Rows[0].Cells[0].Value);
            // a table without its name line: the first row's name as it stands
            stEd = new StringTableEdit();
            // Starting the text at HELLO drops both the comment line and the TableName line.
            Assert.True(stEd.fillTable(table.Substring(table.IndexOf("HELLO"))));
            Assert.Equal("HELLO", stEd.dataGridViewList.Rows[0].Cells[0].Value);
        }

        [Fact]
        public void FillTableFailsOnAnUnclosedString()
        {
            var stEd = new StringTableEdit();
            // Removing only the closing quote of the last string is enough to make fillTable
            // return false.
            Assert.False(stEd.fillTable(table.Replace("\"Sayonara\"", "\"Sayonara")));
        }
    }
}
