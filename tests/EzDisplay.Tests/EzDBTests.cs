/*
 * Opens an EzDB in a new temporary folder and checks that Set, keyed by a field name and value,
 * replaces the matching record rather than adding a second one. The database is closed before the
 * folder is deleted.
 */
using System;
using System.IO;
using System.Linq;
using tons.ezLiteDB;
using Xunit;

namespace EzDisplay.Tests
{
    // tons.ezLiteDB.EzDB, which no job of FormMain reaches.
    public class EzDBTests
    {
        [Fact]
        public void SetUpdatesTheNamedRecord()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ezdb-" + Guid.NewGuid())).FullName;
            var db = new EzDB();
            // Open reports failure through its return value and out exception; the exception's
            // message, if any, becomes the assert text.
            Assert.True(db.Open(dir, "test.db", "", out Exception ex), ex?.Message);
            try
            {
                var table = db.OpenTable<EzNameObjectPair>("pairs");
                table.Set("Name", "speed", new EzNameObjectPair { Name = "speed", Value = 1 });
                // A second Set with the same key must overwrite: the count stays 1, and Find
                // returns the new Value 2.
                table.Set("Name", "speed", new EzNameObjectPair { Name = "speed", Value = 2 });
                Assert.Equal(1, table.Count);
                Assert.Equal(2, Convert.ToInt32(table.Find("Name", "speed").Single().Value));
            }
            finally
            {
                // Close runs before Directory.Delete, so the folder is removed only after the
                // database is shut.
                db.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
