/*
 * Each test makes MessageBoxDlg return a result through a real Show call, then checks the layout
 * in pixels. Press hooks Shown once and posts a button click, so Show returns that button's
 * result. Width checks follow fixed numbers: 13-pixel margins around the label, a 32-pixel icon
 * plus a 10-pixel gap, and 20 or 40-pixel margins around a row of 75-pixel buttons. The icon check
 * compares pixels against a SystemIcons icon drawn on the same back color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ConvRegToInf.Tests
{
  /// <summary>
  /// Shows MessageBoxDlg on the display and presses its buttons as a user would. xunit runs the tests
  /// of one class one after another, so no two dialogs are up at once.
  /// </summary>
  public class MessageBoxDlgTests
  {
    /// <summary>
    /// Must be wider than any button row, so that the width checks reduce to 13 + label + 13.
    /// </summary>
    private const string LongText = "A line long enough that the text, not the buttons, sets the width of the dialog";

    /// <summary>
    /// Runs show, and once the dialog is up clicks the button that pick returns.
    /// </summary>
    private static DialogResult Press(MessageBoxDlg dlg, Func<IButtonControl> pick, Func<DialogResult> show)
    {
      // Declared as null first so the lambda can remove itself. Otherwise a later Press on the
      // same dialog would also fire this handler and click a second button.
      EventHandler shown = null;
      shown = (sender, e) =>
      {
        dlg.Shown -= shown;
        // Queued rather than clicked at once, so the click runs from the dialog's message loop
        // after the Shown handling returns.
        dlg.BeginInvoke((Action)(() => ((Button)pick()).PerformClick()));
      };
      dlg.Shown += shown;
      return show();
    }

    /// <summary>
    /// A dialog past its first Show, which Mono scales once from AutoScaleBaseSize.
    /// </summary>
    private static MessageBoxDlg ShownDialog()
    {
      MessageBoxDlg dlg = new MessageBoxDlg();
      // The first call shows only OK, which is the AcceptButton. Tests that check widths start
      // from this dialog.
      Assert.Equal(DialogResult.OK, Press(dlg, () => dlg.AcceptButton, () => dlg.Show("first")));
      return dlg;
    }

    private static Button[] Buttons(Form dlg)
    {
      // Sorting by Left makes index 0 the leftmost button, matching the order of the names in
      // InlineData.
      return dlg.Controls.OfType<Button>().OrderBy(b => b.Left).ToArray();
    }

    private static Label Label(Form dlg)
    {
      // Single throws if the dialog holds no Label or more than one.
      return dlg.Controls.OfType<Label>().Single();
    }

    /// <summary>
    /// The 32x32 pixels at (13,13) of bmp, where the dialog paints its icon.
    /// </summary>
    private static List<int> IconArea(Bitmap bmp)
    {
      List<int> pixels = new List<int>();
      // Covers x and y from 13 to 44: 1024 pixels, taken row by row. Two lists are equal only if
      // every pixel matches at the same place.
      for (int y = 13; y < 45; y++)
        for (int x = 13; x < 45; x++)
          pixels.Add(bmp.GetPixel(x, y).ToArgb());
      return pixels;
    }

    private static List<int> IconArea(Form dlg)
    {
      using (Bitmap bmp = new Bitmap(dlg.ClientSize.Width, dlg.ClientSize.Height))
      {
        dlg.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
        return IconArea(bmp);
      }
    }

    [Fact]
    public void TextOnlyShowsOneOkButtonAndFitsTheText()
    {
      MessageBoxDlg dlg = ShownDialog();
      using (Form owner = new Form())
        Assert.Equal(DialogResult.OK, Press(dlg, () => dlg.AcceptButton, () => dlg.Show(owner, LongText, "Caption")));

      Assert.Equal("Caption", dlg.Text);
      Assert.Equal(new[] { "OK" }, Buttons(dlg).Select(b => b.Text));
      Assert.Equal(13, Label(dlg).Left);
      // With one OK button, the long text decides the width.
      Assert.Equal(13 + Label(dlg).Width + 13, dlg.ClientSize.Width);
    }

    [Theory]
    [InlineData(MessageBoxButtons.OK, "OK", 0, 0)]
    [InlineData(MessageBoxButtons.OKCancel, "OK Cancel", 0, 1)]
    [InlineData(MessageBoxButtons.YesNo, "Yes No", 0, 1)]
    [InlineData(MessageBoxButtons.YesNoCancel, "Yes No Cancel", 0, 2)]
    [InlineData(MessageBoxButtons.RetryCancel, "Retry Cancel", 0, 1)]
    [InlineData(MessageBoxButtons.AbortRetryIgnore, "Abort Retry Ignore", 1, 0)]
    public void ButtonSetReturnsTheResultOfTheButtonPressed(MessageBoxButtons buttons, string names, int accept, int cancel)
    {
      // Each pass clicks button i in a fresh Show. Enum.Parse maps the button text, for example
      // "Retry", to DialogResult.Retry.
      string[] expected = names.Split(' ');
      MessageBoxDlg dlg = new MessageBoxDlg();
      for (int i = 0; i < expected.Length; i++)
      {
        int pressed = i;
        Assert.Equal((DialogResult)Enum.Parse(typeof(DialogResult), expected[i]),
          Press(dlg, () => Buttons(dlg)[pressed], () => dlg.Show("Pick one", "Buttons", buttons)));
      }

      Assert.Equal(expected, Buttons(dlg).Select(b => b.Text));
      // For AbortRetryIgnore, Retry at index 1 is the accept button and Abort at index 0 is the
      // cancel button. In the other sets, the first button accepts and the last one cancels.
      Assert.Same(Buttons(dlg)[accept], dlg.AcceptButton);
      Assert.Same(Buttons(dlg)[cancel], dlg.CancelButton);
    }

    /// <summary>
    /// Information, Error and Warning share the values of Asterisk, Hand (and Stop) and Exclamation.
    /// </summary>
    [Theory]
    [InlineData(MessageBoxIcon.Information, "Asterisk")]
    [InlineData(MessageBoxIcon.Error, "Error")]
    [InlineData(MessageBoxIcon.Warning, "Exclamation")]
    [InlineData(MessageBoxIcon.Question, "Question")]
    public void IconIsPaintedAndWidensTheDialogUntilNoneClearsIt(MessageBoxIcon icon, string systemIcon)
    {
      MessageBoxDlg dlg = ShownDialog();
      Press(dlg, () => dlg.AcceptButton, () => dlg.Show("Icon", "Icons", MessageBoxButtons.OKCancel));
      List<int> plain = IconArea(dlg);
      Assert.Equal(13, Label(dlg).Left);
      // Short text lets the buttons set the width: 20 + 75 + 4 + 75 + 20 = 194.
      Assert.Equal(20 + 2 * 75 + 4 + 20, dlg.ClientSize.Width);

      Press(dlg, () => dlg.AcceptButton, () => dlg.Show("Icon", "Icons", MessageBoxButtons.OKCancel, icon));
      using (Bitmap painted = new Bitmap(45, 45))
      {
        using (Graphics g = Graphics.FromImage(painted))
        {
          g.Clear(dlg.BackColor);
          // The reference image draws the named SystemIcons icon at (13,13), so equal lists mean
          // the dialog painted that exact icon.
          g.DrawIcon((Icon)typeof(SystemIcons).GetProperty(systemIcon).GetValue(null), 13, 13);
        }
        Assert.Equal(IconArea(painted), IconArea(dlg));
      }
      // 55 = 13 margin + 32 icon + 10 gap.
      Assert.Equal(55, Label(dlg).Left);
      // With an icon, the button margins grow from 20 to 40: 40 + 150 + 4 + 40 = 234.
      Assert.Equal(40 + 2 * 75 + 4 + 40, dlg.ClientSize.Width);

      Press(dlg, () => dlg.AcceptButton, () => dlg.Show(LongText, "Icons", MessageBoxButtons.OKCancel, icon));
      Assert.Equal(13 + 32 + 10 + Label(dlg).Width + 13, dlg.ClientSize.Width);

      Press(dlg, () => dlg.AcceptButton, () => dlg.Show("Icon", "Icons", MessageBoxButtons.OKCancel, MessageBoxIcon.None));
      // plain was taken before any icon was shown, so a match shows that None clears the painted
      // icon.
      Assert.Equal(plain, IconArea(dlg));
      Assert.Equal(13, Label(dlg).Left);
      Assert.Equal(20 + 2 * 75 + 4 + 20, dlg.ClientSize.Width);
    }

    [Fact]
    public void ReusedDialogShowsOnlyTheCurrentButtonsAndWidth()
    {
      MessageBoxDlg dlg = ShownDialog();
      Assert.Equal(DialogResult.Cancel, Press(dlg, () => dlg.CancelButton, () => dlg.Show(LongText, "Reused", MessageBoxButtons.YesNoCancel)));
      Assert.Equal(13 + Label(dlg).Width + 13, dlg.ClientSize.Width);

      Assert.Equal(DialogResult.OK, Press(dlg, () => dlg.AcceptButton, () => dlg.Show("Short", "Reused")));
      Assert.Equal(new[] { "OK" }, Buttons(dlg).Select(b => b.Text));
      // 20 + 75 + 20 = 115, so neither the earlier three-button row nor the long-text width
      // carries over.
      Assert.Equal(20 + 75 + 20, dlg.ClientSize.Width);
    }
  }
}
