using System.IO;
using System.Text;
using Xunit;

namespace ConvRegToInf.Tests
{
  public class StreamReaderXTests
  {
    /// <summary>
    /// Each line hits one branch of ReadLine: CRLF, an empty CRLF line, trailing blanks, LF, a lone
    /// '\n', a one-character line, a whitespace-only line and a last line with no newline.
    /// </summary>
    [Fact]
    public void ReadLineSplitsEndingsSoTheFileRebuildsUnchanged()
    {
      string[] lines = { "Windows Registry Editor Version 5.00", "", "[HKEY_CURRENT_USER\\Demo]", "\"Name\"=\"\u00e9\"", "", "x", "", "last" };
      string[] endings = { "\r\n", "\r\n", " \t\r\n", "\n", "\n", "\n", "  \t\r\n", "" };
      string path = Path.GetTempFileName();
      try
      {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < lines.Length; i++)
          text.Append(lines[i]).Append(endings[i]);
        // The BOM says UTF-8, so the reader must not decode with the ASCII it is given.
        File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
        StreamReaderX reader = new StreamReaderX(path, Encoding.ASCII, true);
        for (int i = 0; i < lines.Length; i++)
        {
          Assert.Equal(lines[i], reader.ReadLine());
          Assert.Equal(endings[i], reader.EndingString);
        }
        Assert.Null(reader.ReadLine());
        reader.Close();
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
