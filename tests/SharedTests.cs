/*
 * Tests Shared's XML tag store on temporary files: a saved value must load back, a repeated save
 * must replace the element rather than add one, and loads from a missing file or tag must fail
 * with a message. Each test uses its own random path, so tests share no state.
 */
using System.IO;
using Doc2Pdf;
using Xunit;

public class SharedTests
{
    /// <summary>
    /// Random names keep each test's file separate, and such a path normally does not exist yet.
    /// </summary>
    private static string NewXmlPath()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
    }

    [Fact]
    public void SavedValueComesBackAndASecondSaveUpdatesTheSameTag()
    {
        string file = NewXmlPath();
        string value, msg;

        Assert.True(Shared.SaveTagXml(file, "Cesta", "první", out msg));
        Assert.Equal(file, msg);
        Assert.True(Shared.LoadTagXml(file, "Cesta", out value, out msg));
        Assert.Equal("první", value);

        Assert.True(Shared.SaveTagXml(file, "Cesta", "druhá", out msg));
        Assert.True(Shared.LoadTagXml(file, "Cesta", out value, out msg));
        Assert.Equal("druhá", value);
        // Counting opening tags shows that the second save rewrote the existing element.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file), "<Cesta>"));
    }

    [Fact]
    public void MissingTagOrFileReturnsFalseWithItsMessage()
    {
        string file = NewXmlPath();
        string value, msg;

        Assert.False(Shared.LoadTagXml(file, "Cesta", out value, out msg));
        Assert.NotEqual("", msg);

        Shared.SaveTagXml(file, "Cesta", "hodnota", out msg);
        // The file exists but lacks this tag, so the tag-not-found message is expected and value
        // is reset to empty.
        Assert.False(Shared.LoadTagXml(file, "Heslo", out value, out msg));
        Assert.Equal("", value);
        Assert.Equal("V XML souboru se nepodařilo nalézt zadaný tag.", msg);
    }

    [Fact]
    public void FileThatIsNotXmlIsWrittenAnew()
    {
        string file = NewXmlPath();
        // Content that cannot parse as XML must be replaced by a fresh document, not make the save
        // fail.
        File.WriteAllText(file, "toto není XML");
        string value, msg;

        Assert.True(Shared.SaveTagXml(file, "Cesta", "hodnota", out msg));
        Assert.StartsWith("<?xml", File.ReadAllText(file));
        Assert.True(Shared.LoadTagXml(file, "Cesta", out value, out msg));
        Assert.Equal("hodnota", value);
    }
}
