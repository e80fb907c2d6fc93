/*
 * Copies the shipped database to a temporary file and runs an insert and an update like
 * MainWindow's. It then reads the table back to check the column order, the update count and the
 * stored row.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace DNote_1_1.Tests
{
    public class NoteDatabaseTests
    {
        /// <summary>
        /// The shipped note.sqlite holds the Note table in the shape that MainWindow's commands need.
        /// </summary>
        [Fact]
        public void ShippedDatabaseServesTheNoteCommands()
        {
            // A GUID name gives each run its own copy, so note.sqlite itself is never written to.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
            File.Copy("note.sqlite", path);
            SQLiteConnection con = new SQLiteConnection("Data Source=" + path + ";Version=3");

            SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Note(Content) VALUES(@Content)", con);
            cmd.Parameters.AddWithValue("@Content", "first");
            con.Open();
            cmd.ExecuteNonQuery();
            // The question marks bind by position, so Content must be added before ID. ID 1
            // expects the insert to have made the table's first row.
            cmd = new SQLiteCommand("UPDATE Note SET Content=? WHERE ID=?", con);
            cmd.Parameters.AddWithValue("@Content", "changed");
            cmd.Parameters.AddWithValue("@ID", 1L);
            int updated = cmd.ExecuteNonQuery();
            con.Close();

            DataTable dt = new DataTable();
            // Fill opens the closed connection and closes it again afterwards.
            new SQLiteDataAdapter("SELECT * FROM Note", con).Fill(dt);
            Assert.Equal("ID", dt.Columns[0].ColumnName);
            Assert.Equal("Content", dt.Columns[1].ColumnName);
            Assert.Equal(1, updated);
            Assert.Equal(1L, dt.Rows[0]["ID"]);
            Assert.Equal("changed", dt.Rows[0][1]);
            File.Delete(path);
        }
    }
}
