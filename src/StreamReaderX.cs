/*
 * Reads a text file one character at a time and returns lines with their trailing spaces, tabs,
 * carriage returns and the newline cut off. What was cut is stored in EndingString, so a caller
 * can write the line back with its original ending. Each ReadLine call overwrites EndingString,
 * null means end of file, and Close releases the underlying reader.
 */
using System.IO;
using System.Text;

namespace ConvRegToInf
{
  public class StreamReaderX
  {
    public string EndingString;
    private StreamReader sr;
    private StringBuilder sb;
    private char[] c;

    public StreamReaderX(string path, Encoding encoding, bool detectEncodingFromByteOrderMarks)
    {
      sr = new StreamReader(path, encoding, detectEncodingFromByteOrderMarks);
      sb = new StringBuilder();
      // Preallocates room for typical lines; Length is reused and reset on each ReadLine.
      sb.Capacity = 1024;
      sb.Length = 0;
      c = new char[1];
    }

    public void Close()
    {
      sr.Close();
    }

    public string ReadLine()
    {
      int i;
      char x;

      sb.Length = 0;
      do
      {
        i = sr.Read(c, 0, 1);
        if (i == 0)
        {
          if (sb.Length > 0)
          {
            // A last line with no '\n' comes back as it is, with nothing after it.
            EndingString = "";
            return sb.ToString();
          }

          return null;
        }
        sb.Append(c[0]);
      }
      while (c[0] != '\n');

      // Example: "ab \r\n" starts at index 3 ('\r'), steps back to 1 ('b') and stops, so
      // EndingString becomes " \r\n" and "ab" is returned.
      i = sb.Length - 2;
      // find last non-whitespace character
      if (i < 0)
      {
        EndingString = "\n";
        return "";
      }
      
      while (i > 0)  // don't remove last character anyway (has to be there)
      {
        x = sb[i];
        if (x == '\r' || x == '\t' || x == ' ')
          i--;
        else
          break;
      }

      x = sb[i];
      // The loop stops at index 0 even when that character is whitespace. Example: " \r\n" ends at
      // index 0 on ' ', so the whole line goes to EndingString and "" is returned.
      if (x == '\r' || x == '\t' || x == ' ')
      {
        int len = sb.Length - i;
        EndingString = sb.ToString(i, len);
        sb.Remove(i, len);
      }
      else if (i + 1 != sb.Length)
      {
        int len = sb.Length - i - 1;
        EndingString = sb.ToString(i + 1, len);
        sb.Remove(i + 1, len);
      }
      else
      {
        EndingString = "\n";
      }

      return sb.ToString();
    }
  }
}
