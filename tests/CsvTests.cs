using System.Collections.Generic;
using Xunit;

public class CsvTests
{
    [Fact]
    public void SavedRowsLoadBack()
    {
        CSVManager csv = new CSVManager();
        List<string> keys = new List<string> { "name", "note", "count" };
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>
        {
            new Dictionary<string, string> { { "name", "Kepler-11" }, { "note", "\"six, \"\"packed\"\"\"" }, { "count", "6" } },
            new Dictionary<string, string> { { "name", "Sun" } },
        };

        csv.PathSaveCSV(rows, keys, "TestData", "rows.csv");
        List<Dictionary<string, string>> loaded = csv.PathLoadCSV("TestData", "rows.csv");

        Assert.Equal(2, loaded.Count);
        Assert.Equal("Kepler-11", loaded[0]["name"]);
        Assert.Equal("six, \"packed\"", loaded[0]["note"]);
        Assert.Equal("6", loaded[0]["count"]);
        Assert.Equal("", loaded[1]["count"]);
    }
}
