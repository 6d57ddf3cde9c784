using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Data
{
    // The query's SQL words are hidden text: the test compares two built queries, not their words.
    public class OdbcDatabaseTests
    {
        // A database with a current project and a point table of the given columns.
        private static (OdbcDatabase, ProjectManager, DateValue) PointTable(params string[] labels)
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
            Zalsatra.Tests.Core.QuietReporter.Install();
            OdbcDatabase database = new OdbcDatabase();
            ProjectManager manager = new ProjectManager(database);
            ProjectReference project = new ProjectReference();
            project.SetSource(new MeasurementSet());
            manager.SetCurrentProject(project);
            DateValue table = new DateValue();
            table.SetTableName("PNTS");
            foreach (string label in labels)
            {
                ConfigEntry field = new ConfigEntry(table);
                field.SetName(label);
                table.GetFields().Add(field);
            }
            return (database, manager, table);
        }

        [Fact]
        public void BlankAliasReadsTheMainTableAsNoAliasDoes()
        {
            (OdbcDatabase database, ProjectManager manager, DateValue table) = PointTable(UiLabels.label01, UiLabels.label10);
            string Sql(string alias)
            {
                IDataReader reader = database.OpenPointReader(manager, null, new GDbId("7"), table, table, alias, null);
                return ((OdbcRecordReader)reader).GetSqlBuilder().ToString();
            }
            Assert.Equal(Sql(null), Sql(" "));
        }

        private sealed class RowReader : IDataReader
        {
            public string[] Row;
            public string GetString(int column) => column < 0 ? null : Row[column];
            public int? GetInt(int column) => null;
            public double? GetDouble(int column) => null;
            public System.DateTime? GetDate(int column) => null;
            public bool IsDirty() => false;
            public bool IsActive() => true;
            public bool MoveNext() => false;
            public bool IsEof() => true;
            public ElementSet GetElements(QueryOptions options) => null;
            public void Dispose() { }
        }

        [Fact]
        public void PointWithoutIdTakesItsIdFromItsCode()
        {
            (OdbcDatabase database, ProjectManager manager, DateValue table) = PointTable(UiLabels.label01, UiLabels.label02, UiLabels.label14);
            database.OpenPointReader(manager, null, new GDbId("7"), table, table, null, null);
            GPoint point = database.ReadPoint(new RowReader { Row = new[] { "7", "", "K12" } });
            Assert.Equal("K12", point.PntId().GetText());
        }
    }
}
