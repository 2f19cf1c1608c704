/*
 * A dialog that shows a multiline text box with scroll bars and no word wrap, above OK and Cancel
 * buttons whose DialogResult values are OK and Cancel. The constructor runs a bootstrap hook, then
 * builds the controls, then stores the busy flag. ContentText reads and writes the text box
 * directly, while IsBusy is only held in a field.
 */
using System.Windows.Forms;

namespace App.Dialogs
{
    /// <summary>
    /// Simple text dialog with OK and Cancel buttons.
    /// </summary>
    public partial class TextViewerDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox contentTextBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Backing field for IsBusy; no code in this class acts on its value.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextViewerDialog"/> class.
        /// </summary>
        /// <param name="isBusy">Initial value of <see cref="IsBusy"/>.</param>
        public TextViewerDialog(bool isBusy) 
        {
            // Runs before any control exists; AttachInstance ignores its argument and only calls
            // the bootstrapper hook.
            AttachInstance(this);
            // Must precede any use of ContentText, which dereferences contentTextBox, a field that
            // stays null until this call assigns it.
            InitializeComponent();
            IsBusy = isBusy;
        }

        private static void AttachInstance(object instance)
        {
            App.Bootstrap.Bootstrapper.EmptyHook();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Only reached when disposing is true, so managed components are released from
                // Dispose() and never from a finalizer.
                if(components!=null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy              
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
            get { return isBusy;}
            set { isBusy = value;}
        }
        /// <summary>
        /// Gets or sets the text shown in the text box.
        /// </summary>
        /// <value>The text.</value>
        public string ContentText              
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
            get { return contentTextBox.Text;}
            // Writes straight to the control, so text set before the dialog opens is shown when it
            // appears.
            set { contentTextBox.Text = value;}
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextViewerDialog));
            contentTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            // 
            // contentTextBox
            // 
            contentTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right;
            contentTextBox.Font = new System.Drawing.Font(v.ResourceKeys.abj(0), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 
            ((byte)(204)));
            contentTextBox.Location = new System.Drawing.Point(10, 10);
            contentTextBox.Margin = new Padding(2, 2, 2, 2);
            contentTextBox.Multiline = true;
            contentTextBox.Name = v.ResourceKeys.abj(20);
            contentTextBox.ScrollBars = ScrollBars.Both;
            contentTextBox.Size = new System.Drawing.Size(519, 309);
            contentTextBox.TabIndex = 0;
            contentTextBox.WordWrap = false;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(440, 330);
            okButton.Margin = new Padding(2, 2, 2, 2);
            okButton.Name = v.ResourceKeys.abj(44);
            okButton.Size = new System.Drawing.Size(89, 25);
            okButton.TabIndex = 1;
            okButton.Text = v.ResourceKeys.abj(68);
            okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(344, 330);
            cancelButton.Margin = new Padding(2, 2, 2, 2);
            cancelButton.Name = v.ResourceKeys.abj(86);
            cancelButton.Size = new System.Drawing.Size(89, 25);
            cancelButton.TabIndex = 2;
            cancelButton.Text = v.ResourceKeys.abj(104);
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // TextViewerDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(539, 366);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(contentTextBox);
            Icon = ((System.Drawing.Icon)(resources.GetObject(v.ResourceKeys.abj(118))));
            Margin = new Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = v.ResourceKeys.abj(142);
            StartPosition = FormStartPosition.CenterParent;
            Text = v.ResourceKeys.abj(168);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
