using System.Data.SQLite;
using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // Opening a database source: DefaultSettingsProvider.CreateAnchor asks the data file engine
    // first and hands what it refuses to SqliteDataStore. A SQLite database (made here with the
    // program's System.Data.SQLite and its native e_sqlite3) must be refused by the file engine.
    // SqliteDataStore itself cannot be made here: its formatter comes from AppHost, whose start
    // loads WPF, and its connection string and SQL are hidden text.
    public class DatabaseProbeTests
    {
        [Fact]
        public void SqliteDatabaseIsLeftToTheSqliteStore()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "list.db");
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("CREATE TABLE points (id INTEGER PRIMARY KEY, x REAL); INSERT INTO points (x) VALUES (@x);", connection))
                {
                    command.Parameters.AddWithValue("@x", 100.5);
                    command.ExecuteNonQuery();
                }
                using (SQLiteCommand query = new SQLiteCommand("SELECT x FROM points", connection))
                {
                    Assert.Equal(100.5, (double)query.ExecuteScalar());
                }
            }

            DataSourceContext context = new DataSourceContext();
            Assert.False(new DataSourceFileWriter().TryQuery(new FileHandle(path), context, IDataSourceAccess.Progress.Silent));
            Assert.Null(context.Processor);
        }
    }
}
