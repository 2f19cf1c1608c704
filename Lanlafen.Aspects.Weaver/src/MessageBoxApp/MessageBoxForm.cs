/*
 * Shows a small always-on-top dialog with a bold caption, a message body and one button that
 * closes it, all over a custom gradient-filled panel. The paired public properties are aliases:
 * each pair reads and writes the same label text or the same panel color, so setting one changes
 * what the other returns. The panel's setters store a value and call Invalidate, and OnPaint later
 * reads all the stored fields together to pick colors, direction and blend before filling the
 * panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MessageBoxApp
{
  internal partial class MessageBoxForm : Form
  {
    private IContainer components;
    private GradientPanel panel1;
    private Button button1;
    private Label label1;
    private Label label2;

    /// <summary>
    /// Shares label1's text with MessageBoxCaption.
    /// </summary>
    public string Snag_Caption
    {
      get { return label1.Text; }
      set { label1.Text = value; }
    }

    public string MessageBoxCaption
    {
      get { return label1.Text; }
      set { label1.Text = value; }
    }

    /// <summary>
    /// Shares label2's text with MessageBoxText.
    /// </summary>
    public string Snag_Text
    {
      get { return label2.Text; }
      set { label2.Text = value; }
    }

    public string MessageBoxText
    {
      get { return label2.Text; }
      set { label2.Text = value; }
    }

    /// <summary>
    /// Shares the panel's start color with MessageBoxGradientBegin.
    /// </summary>
    public Color Gradient_Begin
    {
      get { return panel1.GetStartColor(); }
      set { panel1.SetStartColor(value); }
    }

    public Color MessageBoxGradientBegin
    {
      get { return panel1.GetStartColor(); }
      set { panel1.SetStartColor(value); }
    }

    /// <summary>
    /// Shares the panel's end color with Gradient_End.
    /// </summary>
    public Color MessageBoxGradientEnd
    {
      get { return panel1.GetEndColor(); }
      set { panel1.SetEndColor(value); }
    }

    public Color Gradient_End
    {
      get { return panel1.GetEndColor(); }
      set { panel1.SetEndColor(value); }
    }

    /// <summary>
    /// The labels and panel exist only after InitializeComponent runs, so every property on this
    /// form depends on the constructor having finished.
    /// </summary>
    public MessageBoxForm()
    {
      PrepareForm(this);
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a 282 by 154 client area that the docked panel fills completely. The caption sits
    /// at the top and the message body stretches with the form. The button is anchored to the
    /// bottom-right corner.
    /// </summary>
    private void InitializeComponent()
    {
      panel1 = new GradientPanel();
      label2 = new Label();
      label1 = new Label();
      button1 = new Button();
      panel1.SuspendLayout();
      SuspendLayout();

      panel1.SetStartColor(Color.White);
      panel1.Controls.Add(label2);
      panel1.Controls.Add(label1);
      panel1.Controls.Add(button1);
      panel1.SetReverseGradient(false);
      panel1.SetDiagonalGradient(true);
      panel1.Dock = DockStyle.Fill;
      panel1.SetEndColor(Color.FromArgb(157, 211, 252));
      panel1.SetVerticalGradient(true);
      panel1.SetUseGradient(true);
      panel1.Location = new Point(0, 0);
      panel1.Name = StringTable.Messages.gx1Jhg4vKT(40252);
      panel1.SetBellShape(false);
      panel1.Size = new Size(282, 154);
      panel1.TabIndex = 0;

      label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      label2.BackColor = Color.Transparent;
      label2.Location = new Point(8, 32);
      label2.Name = StringTable.Messages.gx1Jhg4vKT(40268);
      label2.Size = new Size(268, 88);
      label2.TabIndex = 2;
      label2.Text = StringTable.Messages.gx1Jhg4vKT(40284);

      label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      label1.BackColor = Color.Transparent;
      label1.Font = new Font(StringTable.Messages.gx1Jhg4vKT(40450), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      label1.Location = new Point(0, 8);
      label1.Name = StringTable.Messages.gx1Jhg4vKT(40494);
      label1.Size = new Size(280, 16);
      label1.TabIndex = 1;
      label1.Text = StringTable.Messages.gx1Jhg4vKT(40510);
      label1.TextAlign = ContentAlignment.TopCenter;

      button1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
      button1.BackColor = SystemColors.Control;
      button1.Location = new Point(200, 127);
      button1.Name = StringTable.Messages.gx1Jhg4vKT(40556);
      button1.Size = new Size(75, 20);
      button1.TabIndex = 0;
      button1.Text = StringTable.Messages.gx1Jhg4vKT(40574);
      button1.UseVisualStyleBackColor = false;
      button1.Click += new EventHandler(button1_Click);

      AutoScaleBaseSize = new Size(5, 13);
      ClientSize = new Size(282, 154);
      Controls.Add(panel1);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      Name = StringTable.Messages.gx1Jhg4vKT(40582);
      ShowIcon = false;
      StartPosition = FormStartPosition.CenterScreen;
      TopMost = true;
      panel1.ResumeLayout(false);
      ResumeLayout(false);
    }

    private void button1_Click(object sender, EventArgs e)
    {
      Close();
    }

    internal partial class GradientPanel : Panel
    {
      /// <summary>
      /// The panel has no external storage for these fields. OnPaint reads them on every repaint.
      /// </summary>
      private Color startColor;
      private Color endColor;
      private bool verticalGradient;
      private bool useGradient;
      private bool reverseGradient;
      private bool diagonalGradient;
      private bool bellShape;

      public Color GetStartColor()
      {
        return startColor;
      }

      /// <summary>
      /// Each setter calls Invalidate so the new value shows on the next paint.
      /// </summary>
      public void SetStartColor(Color value)
      {
        startColor = value;
        Invalidate();
      }

      public bool GetBellShape()
      {
        return bellShape;
      }

      public void SetBellShape(bool value)
      {
        bellShape = value;
        Invalidate();
      }

      public bool GetVerticalGradient()
      {
        return verticalGradient;
      }

      public void SetVerticalGradient(bool value)
      {
        verticalGradient = value;
        Invalidate();
      }

      public bool GetReverseGradient()
      {
        return reverseGradient;
      }

      public void SetReverseGradient(bool value)
      {
        reverseGradient = value;
        Invalidate();
      }

      public bool GetDiagonalGradient()
      {
        return diagonalGradient;
      }

      public void SetDiagonalGradient(bool value)
      {
        diagonalGradient = value;
        Invalidate();
      }

      public bool GetUseGradient()
      {
        return useGradient;
      }

      public void SetUseGradient(bool value)
      {
        useGradient = value;
        Invalidate();
      }

      public Color GetEndColor()
      {
        return endColor;
      }

      public void SetEndColor(Color value)
      {
        endColor = value;
        Invalidate();
      }

      /// <summary>
      /// ResizeRedraw repaints the whole panel when its size changes, because the gradient is
      /// stretched over the current bounds. Double buffering with all painting in WM_PAINT avoids
      /// flicker.
      /// </summary>
      public GradientPanel()
      {
        PreparePanel(this);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.ContainerControl, true);
        startColor = SystemColors.ActiveCaption;
        endColor = SystemColors.Control;
        verticalGradient = true;
        useGradient = true;
        reverseGradient = false;
        bellShape = false;
        diagonalGradient = true;
      }

      /// <summary>
      /// When verticalGradient is true, the mode is Horizontal, and otherwise it is Vertical. When
      /// useGradient is false, the colors are swapped but a gradient is still drawn. When
      /// reverseGradient is true, it overrides the mode with a diagonal: ForwardDiagonal if
      /// diagonalGradient is set, and BackwardDiagonal if not.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
        Color first = startColor;
        Color second = endColor;
        LinearGradientMode mode;
        if (verticalGradient)
          mode = LinearGradientMode.Horizontal;
        else
          mode = LinearGradientMode.Vertical;

        if (!useGradient)
        {
          first = endColor;
          second = startColor;
        }

        if (reverseGradient)
        {
          if (diagonalGradient)
            mode = LinearGradientMode.ForwardDiagonal;
          else
            mode = LinearGradientMode.BackwardDiagonal;
        }

        // LinearGradientBrush rejects an empty rectangle, so a panel with zero size, such as a
        // minimized one, skips painting.
        if (Width <= 0 || Height <= 0)
          return;

        Rectangle bounds = new Rectangle(0, 0, Width, Height);
        using (LinearGradientBrush brush = new LinearGradientBrush(bounds, first, second, mode))
        {
          // This places the blend's peak at 70% of the way along the gradient, so the end color is
          // strongest there rather than at the edge.
          if (bellShape)
            brush.SetSigmaBellShape(0.7f);
          e.Graphics.FillRectangle(brush, bounds);
        }
      }
    }
  }
}
