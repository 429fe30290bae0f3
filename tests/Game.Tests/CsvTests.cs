using Xunit;

// Every table of the game loads through CSVReader.
public class CsvTests
{
    [Fact]
    public void ReadsRowsAfterTheSkippedSecondLineAndDropsRowsOfTheWrongWidth()
    {
        var reader = new CSVReader();
        Assert.True(reader.LoadCSVFile("ID,Name\r\nint,string\r\n1,one\r\n2,two,extra\r\n3,three\r\n"));

        Assert.Equal(2, reader.GetRowCount());
        Assert.Equal("one", reader.GetRow(0)["Name"]);
        Assert.Equal("3", reader.GetRow(1)["ID"]);
    }
}
