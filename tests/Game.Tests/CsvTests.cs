using System.IO;
using Xunit;

// Reading data: every table of the game loads through CSVReader, a file on disk through UnityHelper.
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

    [Fact]
    public void AReadOnlyFileIsReadWhole()
    {
        // A file that no one, root included, may open for writing.
        string path = "/sys/devices/system/cpu/online";
        Assert.Equal(File.ReadAllText(path), UnityHelper.GetTextForFullPath(path));
    }
}
