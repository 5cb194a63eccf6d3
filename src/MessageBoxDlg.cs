/*
 * Shows a modal dialog that stands in for the standard message box: each Show overload sets the
 * label text and caption, sets or clears the icon, builds the buttons, sizes the window and then
 * shows it modally. The state shared across calls is the icon, Count, BtnOffset and col. The order
 * of calls matters: the icon is chosen first because both layout steps widen for it, and
 * PositionButtons runs before SizeDialog because SizeDialog reads the Count and BtnOffset it
 * leaves behind. The label's width after the text is set drives the whole layout.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConvRegToInf
{
  public class MessageBoxDlg : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.ComponentModel.Container components;
    /// <summary>
    /// Number of buttons the last PositionButtons call built. The next call uses it to know how
    /// many col entries to remove, and it is zero before the first call.
    /// </summary>
    private int Count;
    /// <summary>
    /// X of the first button. PositionButtons sets it, and SizeDialog reuses it as the margin on
    /// both sides of the button row.
    /// </summary>
    private int BtnOffset = 20;
    private Icon icon;
    /// <summary>
    /// Room for three buttons, the largest set the switch below builds.
    /// </summary>
    private Control[] col = new Control[3];

    public MessageBoxDlg()
    {
      InitializeComponent();
    }
   
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if ( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }
		
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(56, 24);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(0, 16);
      this.label1.TabIndex = 1;
      // 
      // MessageBoxDlg
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
      this.ClientSize = new System.Drawing.Size(292, 96);
      this.Controls.Add( this.label1 );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MessageBoxDlg";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.TopMost = true;
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.dialog_Paint);
      this.ResumeLayout( false );
    }

    private void dialog_Paint( object sender, PaintEventArgs e )
    {
      // The icon is drawn at 13,13, matching the 13-pixel left margin the width sums below use.
      if( icon != null )
        e.Graphics.DrawIcon( icon, 13, 13 );
    }

    // position and size optional buttons
    private void PositionButtons( MessageBoxButtons buttons )
    {
      string[] text = new string[3];
      DialogResult[] res = new DialogResult[3];
      // Index of the button bound to Enter (AcceptButton) and of the one bound to Esc
      // (CancelButton); -1 binds none.
      int defNdx = -1;
      int cancelNdx = -1;
      int width;
      int buttonsWidth;
      
      // Drops and disposes the previous call's buttons so showing the same dialog again neither
      // stacks them nor keeps their handles.
      for( int i = 0; i < Count; i++ )
      {
        Controls.Remove( col[i] );
        col[i].Dispose();
        col[i] = null;
      }
      
      switch( buttons )
      {
        case MessageBoxButtons.AbortRetryIgnore:
          text[0] = "Abort";
          text[1] = "Retry";
          text[2] = "Ignore";
          res[0] = DialogResult.Abort;
          res[1] = DialogResult.Retry;
          res[2] = DialogResult.Ignore;
          Count = 3;
          defNdx = 1;
          // For AbortRetryIgnore, Retry is the default and Abort answers Esc.
          cancelNdx = 0;
          break;
        
        case MessageBoxButtons.OK:
          text[0] = "OK";
          res[0] = DialogResult.OK;
          Count = 1;
          defNdx = 0;
          cancelNdx = 0;
          break;
        
        case MessageBoxButtons.OKCancel:
          text[0] = "OK";
          text[1] = "Cancel";
          res[0] = DialogResult.OK;
          res[1] = DialogResult.Cancel;
          Count = 2;
          defNdx = 0;
          cancelNdx = 1;
          break;
        
        case MessageBoxButtons.RetryCancel:
          text[0] = "Retry";
          text[1] = "Cancel";
          res[0] = DialogResult.Retry;
          res[1] = DialogResult.Cancel;
          Count = 2;
          defNdx = 0;
          cancelNdx = 1;
          break;
        
        case MessageBoxButtons.YesNo:
          text[0] = "Yes";
          text[1] = "No";
          res[0] = DialogResult.Yes;
          res[1] = DialogResult.No;
          Count = 2;
          defNdx = 0;
          cancelNdx = 1;
          break;
        
        case MessageBoxButtons.YesNoCancel:
          text[0] = "Yes";
          text[1] = "No";
          text[2] = "Cancel";
          res[0] = DialogResult.Yes;
          res[1] = DialogResult.No;
          res[2] = DialogResult.Cancel;
          Count = 3;
          defNdx = 0;
          cancelNdx = 2;
          break;
      }

      // Needed text width is 13 on each side plus the label, with 32 for the icon and a 10 gap
      // when there is one.
      width = 13 + label1.Size.Width + 13;
      if( icon != null )
        width += 32 + 10;
      buttonsWidth = Count * 75 + (Count - 1) * 4;
      BtnOffset = 20;
      if( icon != null )
        BtnOffset = 40;

      // Example: three buttons give 3*75+2*4 = 233, plus 2*20 = 273; against a width of 300,
      // BtnOffset grows by (300-273)/2 = 13 to 33, centring the row under the text.
      buttonsWidth += 2 * BtnOffset;
      if( buttonsWidth < width )
        BtnOffset += (width - buttonsWidth) / 2;
      
      // create the buttons
      for( int i = 0; i < Count; i++ )
      {
        Button b = new Button();
        // All buttons sit on one row at y 60, stepping 80 pixels per button.
        b.Location = new Point( BtnOffset + 80 * i, 60 );
        b.Size = new Size( 75, 23 );
        b.Name = text[i];
        b.TabIndex = i;
        b.Text = text[i];
        // Setting DialogResult makes a click close the modal dialog and become ShowDialog's return
        // value.
        b.DialogResult = res[i];
        Controls.Add( b );
        if( i == defNdx )
          AcceptButton = b;
        if( i == cancelNdx )
          CancelButton = b;
        
        col[i] = b;
      }
    }

    // set the dialog's size
    private void SizeDialog()
    {
      // BtnOffset may already be widened for centring: in the example above, 33+233+33 = 299
      // beside a text width of 300, so the text width wins.
      int buttonsWidth = BtnOffset + Count * 75 + (Count - 1) * 4 + BtnOffset;
      int textWidth = 13 + label1.Size.Width + 13;
      int xOffset = 13;
      if( icon != null )
      {
        textWidth += 32 + 10;
        // 55 is 13 + 32 + 10, placing the label to the right of the icon.
        xOffset = 55;
      }

      int maxWidth = buttonsWidth;
      if( textWidth > buttonsWidth )
        maxWidth = textWidth;
      // Only the width changes; the height stays at the 96 set in InitializeComponent.
      ClientSize = new Size( maxWidth, ClientSize.Height );

      // shift the label
      label1.Location = new Point( xOffset, 24 );
    }

    // get the icon for this case
    private void SelectIcon( MessageBoxIcon ic )
    {
      // Error and Stop share Hand's value, Information shares Asterisk's and Warning shares
      // Exclamation's, so these cases cover them too. None and any other value show no icon.
      icon = null;
      switch( ic )
      {
        case MessageBoxIcon.Asterisk:
          icon = SystemIcons.Asterisk;
          break;
        
        case MessageBoxIcon.Hand:
          icon = SystemIcons.Error;
          break;

        case MessageBoxIcon.Exclamation:
          icon = SystemIcons.Exclamation;
          break;
        
        case MessageBoxIcon.Question:
          icon = SystemIcons.Question;
          break;
      }
    }

    // eight versions of Show
    public DialogResult Show( string text )
    {
      // Clearing the icon keeps one from an earlier call on this same instance from showing again.
      label1.Text = text;
      icon = null;
      PositionButtons( MessageBoxButtons.OK );
      SizeDialog();
      return ShowDialog();
    }

    /// <summary>
    /// The owner overloads pass the owner to ShowDialog; the others call it without one.
    /// </summary>
    public DialogResult Show( IWin32Window owner, string text )
    {
      label1.Text = text;
      icon = null;
      PositionButtons( MessageBoxButtons.OK );
      SizeDialog();
      return ShowDialog( owner );
    }

    /// <summary>
    /// Overloads without a caption leave the form's Text as an earlier call set it.
    /// </summary>
    public DialogResult Show( string text, string caption )
    {
      label1.Text = text;
      this.Text = caption;
      icon = null;
      PositionButtons( MessageBoxButtons.OK );
      SizeDialog();
      return ShowDialog();
    }

    public DialogResult Show( IWin32Window owner, string text, string caption )
    {
      label1.Text = text;
      this.Text = caption;
      icon = null;
      PositionButtons( MessageBoxButtons.OK );
      SizeDialog();
      return ShowDialog( owner );
    }

    public DialogResult Show( string text, string caption, MessageBoxButtons buttons )
    {
      label1.Text = text;
      this.Text = caption;
      icon = null;
      PositionButtons( buttons );
      SizeDialog();
      return ShowDialog();
    }

    public DialogResult Show( IWin32Window owner, string text, string caption, MessageBoxButtons buttons )
    {
      label1.Text = text;
      this.Text = caption;
      icon = null;
      PositionButtons( buttons );
      SizeDialog();
      return ShowDialog( owner );
    }

    /// <summary>
    /// The icon parameter hides the field of the same name; SelectIcon writes the field that Paint
    /// and the sizing code read.
    /// </summary>
    public DialogResult Show( string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
    {
      label1.Text = text;
      this.Text = caption;
      SelectIcon( icon );
      PositionButtons( buttons );
      SizeDialog();
      return ShowDialog();
    }

    public DialogResult Show( IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
    {
      label1.Text = text;
      this.Text = caption;
      SelectIcon( icon );
      PositionButtons( buttons );
      SizeDialog();
      return ShowDialog( owner );
    }
  }
}
