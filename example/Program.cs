/*
 * Takes exactly one file path and prints each line read from it to the console, with its ending
 * escaped and the button pressed. It returns 2 on a wrong argument count and 0 otherwise.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ConvRegToInf;

namespace Example
{
  /// <summary>
  /// Reads a file with StreamReaderX and shows each line in one reused MessageBoxDlg: OK goes on,
  /// Cancel stops.
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 1)
      {
        Console.Error.WriteLine("usage: Example.exe FILE");
        // Exit code 2 marks bad usage, kept apart from the 0 of a normal run.
        return 2;
      }

      StreamReaderX reader = new StreamReaderX(args[0], Encoding.Default, true);
      MessageBoxDlg dlg = new MessageBoxDlg();
      string caption = Path.GetFileName(args[0]);
      string line;
      while ((line = reader.ReadLine()) != null)
      {
        DialogResult result = dlg.Show(line, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
        // Escaping makes an ending such as " \t\r\n" print as visible text on one console line.
        string ending = reader.EndingString.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        Console.WriteLine("line \"{0}\" ending \"{1}\" -> {2}", line, ending, result);
        if (result == DialogResult.Cancel)
          break;
      }
      // This also runs after a Cancel break.
      reader.Close();
      return 0;
    }
  }
}
