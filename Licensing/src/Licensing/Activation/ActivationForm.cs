/*
 * Shows the state of the installed licence and its hardware key in a dialog, and lets the user
 * paste a licence, paste a hardware key, or request a hardware key over the network. On load and
 * after each change, ShowLicense rewrites both labels and chooses which buttons are enabled, using
 * a licence record built by the LicenseChecker passed to the constructor. Pasted text comes from a
 * TextViewerDialog and passes a length check. It is then turned into a record and written to file
 * only when that record passes. The network request runs on a BackgroundWorker, and its completion
 * handler either sends the returned text through SetHardwareKey or shows the entry's error text.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Dialogs;
using App.Licensing;
using v;
using Host;
using Messages;
using Lanlafen.Licensing.Manager.Properties;

namespace Licensing.Activation
{
  public partial class ActivationForm : Form
  {
    /// <summary>
    /// Every read and write of licence data goes through this checker: finding the record, building
    /// records from text, reading the licence file and key, and writing the licence and key files.
    /// </summary>
    private readonly LicenseChecker licenseChecker;
    /// <summary>
    /// SetControlState copies button states into these flags and back. One flag covers both key
    /// buttons, so a restore always gives them the same state.
    /// </summary>
    private bool activateButtonEnabled;
    private bool keyButtonsEnabled;
    private IContainer components;
    private Button activateButton;
    private GroupBox hardwareKeyGroupBox;
    private Button activateFromFileButton;
    private Button internetActivationButton;
    private Label licenseInfoLabel;
    private Label hardwareKeyInfoLabel;
    private Button closeButton;
    private ProgressBar progressBar;
    private GroupBox licenseGroupBox;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // ShowLicense reads the record's properties directly, so FindLicense must return a
      // LicenseDetails instance here.
      this.ShowLicense((LicenseModels.LicenseDetails)this.licenseChecker.FindLicense());
    }

    private void ShowLicense(LicenseModels.LicenseDetails license)
    {
      // Both groups are enabled first so that every early return below only has to disable what it
      // rules out.
      this.SetActivateEnabled(true);
      this.SetKeyButtonsEnabled(true);
      // A record failing IsEvaluation, or one whose type is 0, disables only the key buttons. The
      // activate button stays enabled, so a new licence can still be pasted.
      if (!license.IsEvaluation) {
        this.licenseInfoLabel.Text = Resources.InvalidLicense;
        this.SetKeyButtonsEnabled(false);
        return;
      }
      if (license.LicenseType == 0) {
        this.licenseInfoLabel.Text = Resources.LicenseNotInstalled;
        this.SetKeyButtonsEnabled(false);
        return;
      }
      // The button stays enabled only when expiry is under 45 days away. A licence 30 days from
      // expiry enables it, one 60 days out disables it, and an expired one gives negative days and
      // keeps it enabled.
      this.SetActivateEnabled(license.ExpiryDate.Subtract(DateTime.Now).TotalDays < 45d);
      this.licenseInfoLabel.Text = string.Format(Resources.LicenseIsValidTillX, license.ExpiryDate.Date.ToShortDateString());
      // From here the key buttons stay enabled unless the record is both a network licence and
      // authorized. Only that case shows Activated and disables them.
      if (!license.IsNetworkLicense) {
        this.hardwareKeyInfoLabel.Text = Resources.HardwareKeyNotActivated;
        return;
      }
      if (!license.IsAuthorized) {
        this.hardwareKeyInfoLabel.Text = Resources.HardwareKeyIsInvalid;
        return;
      }
      this.hardwareKeyInfoLabel.Text = Resources.Activated;
      this.SetKeyButtonsEnabled(false);
    }
    
    private void OnActivate(object sender, EventArgs e)
    {
      // The dialog is opened with false here and with true in OnActivateFromFile. A cancelled
      // dialog ends the handler with no change.
      string key = GetOtherActivationType(false);
      if (key == null)
        return;
      if (!CheckCompanyLicense(key))
        return;
      SetActivationKey(key);
    }

    private void OnInternetActivate(object sender, EventArgs e)
    {
      // The licence file and key are read on the UI thread, so the worker receives only the
      // MachineLicense argument.
      this.SetControlState(false);
      string license = (string)this.licenseChecker.ReadLicenseFile();
      string key = (string)this.licenseChecker.LicenseKey;
      MachineLicense request = new MachineLicense(license, key);
      BackgroundWorker activationHelper = new BackgroundWorker();

      activationHelper.DoWork += new DoWorkEventHandler(BackgroundWorkerDoWork);
      activationHelper.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorkerRunWorkerCompleted);

      // RunWorkerAsync returns at once, and the completion handler is raised on the context
      // captured here, normally the UI thread.
      activationHelper.RunWorkerAsync(request);
    }
    
    private void OnActivateFromFile(object sender, EventArgs e)
    {
      string key = GetOtherActivationType(true);
      if (key == null)
        return;
      // For example, a 2500-character key stops here with an error, while a 1500-character key
      // goes on to SetHardwareKey.
      if (!CheckHardwareLicense(key, this.licenseChecker.LicenseKey))
        return;
      SetHardwareKey(key);
    }
    
    private void OnClose(object sender, EventArgs e)
    {
      this.Close();
    }
    
    /// <summary>
    /// Returns null when the text dialog is not confirmed with OK. Callers treat null as "do
    /// nothing".
    /// </summary>
    private string GetOtherActivationType(bool statisctics)
    {
      TextViewerDialog info = new TextViewerDialog(statisctics);
      DialogResult dialogResult = info.ShowDialog(this);
      if (dialogResult == DialogResult.OK)
        return (string)info.ContentText;
			return null;
    }

    private void SetActivationKey(string key)
    {
      // With a null hardware key, the record is built from the licence text alone. The file is
      // written only when both checks pass, but ShowLicense runs either way so the labels match
      // the record just built.
      LicenseModels.LicenseDetails license = (LicenseModels.LicenseDetails)this.licenseChecker.BuildLicenseRecord(key, null);
      // A record failing IsEvaluation shows its Tag as the error. A passing record of type 0 is
      // neither written nor reported, and ShowLicense then shows it as not installed.
      if (!license.IsEvaluation)
        ShowError(license.Tag);
      else if (license.LicenseType != 0)
        this.licenseChecker.WriteLicenseFile(key);
      this.ShowLicense(license);
    }

    private void SetHardwareKey(string hardwareKey)
    {
      // The hardware key is checked against the licence currently on disk, not against text
      // entered in this dialog.
      string licenseText = (string)this.licenseChecker.ReadLicenseFile();
      LicenseModels.LicenseDetails license = (LicenseModels.LicenseDetails)this.licenseChecker.BuildLicenseRecord(licenseText, hardwareKey);
      // Only IsAuthorized decides the outcome here, and the key file receives the raw key text
      // rather than anything from the record.
      if (!license.IsAuthorized)
        ShowError(license.Tag);
      else
        this.licenseChecker.WriteKeyLicenseFile(hardwareKey);
      this.ShowLicense(license);
    }

    /// <summary>
    /// Text under 2000 characters is rejected before it is parsed, so a 1999-character paste only
    /// shows an error. Text of exactly 2000 characters passes both this check and
    /// CheckHardwareLicense.
    /// </summary>
    private static bool CheckCompanyLicense(string text)
    {
      if (text.Length >= 2000)
        return true;
      ShowError(Resources.LooksLikeNotCompanyLicense);
      return false;
    }

    /// <summary>
    /// This is the opposite bound: hardware key text of up to 2000 characters is accepted and 2001
    /// is rejected. The message names the installed licence key.
    /// </summary>
    private static bool CheckHardwareLicense(string text, object licenseKey)
    {
      if (text.Length <= 2000)
        return true;
      ShowError(string.Format(Resources.LooksLikeNotHardwareLicense, licenseKey));
      return false;
    }

    /// <summary>
    /// With true, the current button states are saved into the fields. With false, the close button
    /// is disabled, the marquee bar is shown, and the three buttons are set from the saved fields.
    /// </summary>
    private void SetControlState(bool value)
    {
      this.closeButton.Enabled = value;
      this.progressBar.Visible = !value;
      if (!value) {
        this.activateButton.Enabled = this.activateButtonEnabled;
        this.internetActivationButton.Enabled = this.keyButtonsEnabled;
        this.activateFromFileButton.Enabled = this.keyButtonsEnabled;
      }
      else {
        this.activateButtonEnabled = this.activateButton.Enabled;
        // If only activateFromFileButton is enabled, this saves true, and a later call with false
        // enables both key buttons.
        this.keyButtonsEnabled = this.internetActivationButton.Enabled || this.activateFromFileButton.Enabled;
      }
    }

    private void SetActivateEnabled(bool value)
    {
      this.activateButton.Enabled = value;
    }

    private void SetKeyButtonsEnabled(bool value)
    {
      this.internetActivationButton.Enabled = value;
      this.activateFromFileButton.Enabled = value;
    }

    private static void ShowError(string text)
    {
      // The box is modal, so the calling handler waits until the user presses OK.
      MessageBox.Show(text, Resources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    
    /// <summary>
    /// This runs on the worker thread and touches no controls. If the request throws, the exception
    /// surfaces when e.Result is read in the completion handler.
    /// </summary>
    private static void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
    {
      MachineLicense request = (MachineLicense)e.Argument;
      e.Result = LicenseValidation.LicenseServiceBridge.RequestHardwareLicense(request);
    }

    private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Controls are restored before the result is inspected, so the dialog is usable again
      // whatever the outcome.
      this.SetControlState(true);
      ValidatedEntry r = (ValidatedEntry)e.Result;
      // When IsValid2 is false, the entry's title text is used as the hardware key and follows the
      // same check-and-write path as a pasted key. Otherwise ErrorText is shown under the internet
      // activation caption.
      if (!r.IsValid2()) {
        this.SetHardwareKey((string)r.GetTitle());
      }
      else {
        MessageBox.Show(r.ErrorText, Resources.InternetActivationError, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    
    public ActivationForm(LicenseChecker licenseChecker)
    {
      // PrepareForm runs before the checker is stored and before InitializeComponent creates any
      // controls.
      PrepareForm(this);
      this.licenseChecker = licenseChecker;
      this.InitializeComponent();
    }
    
    private static void PrepareForm(object form)
    {
      App.Bootstrap.Bootstrapper.EmptyHook();
    }

    protected override void Dispose(bool disposing)
    {
      // The components container is released only on explicit disposal, not from the finalizer
      // path.
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Both key buttons start disabled and the progress bar starts hidden until ShowLicense or
    /// SetControlState changes them. Control names, captions and the icon resource name all come
    /// from ResourceKeys.abj lookups.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ActivationForm));
      this.activateButton = new System.Windows.Forms.Button();
      this.hardwareKeyGroupBox = new System.Windows.Forms.GroupBox();
      this.hardwareKeyInfoLabel = new System.Windows.Forms.Label();
      this.activateFromFileButton = new System.Windows.Forms.Button();
      this.internetActivationButton = new System.Windows.Forms.Button();
      this.licenseInfoLabel = new System.Windows.Forms.Label();
      this.closeButton = new System.Windows.Forms.Button();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.licenseGroupBox = new System.Windows.Forms.GroupBox();
      this.hardwareKeyGroupBox.SuspendLayout();
      this.licenseGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // activateButton
      // 
      this.activateButton.Location = new System.Drawing.Point(13, 27);
      this.activateButton.Margin = new System.Windows.Forms.Padding(10);
      this.activateButton.Name = ResourceKeys.abj(198);
      this.activateButton.Size = new System.Drawing.Size(125, 35);
      this.activateButton.TabIndex = 0;
      this.activateButton.Text = ResourceKeys.abj(250);
      this.activateButton.UseVisualStyleBackColor = true;
      this.activateButton.Click += new System.EventHandler(this.OnActivate);
      // 
      // hardwareKeyGroupBox
      // 
      this.hardwareKeyGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.hardwareKeyGroupBox.Controls.Add(this.hardwareKeyInfoLabel);
      this.hardwareKeyGroupBox.Controls.Add(this.activateFromFileButton);
      this.hardwareKeyGroupBox.Controls.Add(this.internetActivationButton);
      this.hardwareKeyGroupBox.Location = new System.Drawing.Point(17, 97);
      this.hardwareKeyGroupBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.hardwareKeyGroupBox.Name = ResourceKeys.abj(268);
      this.hardwareKeyGroupBox.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.hardwareKeyGroupBox.Size = new System.Drawing.Size(478, 121);
      this.hardwareKeyGroupBox.TabIndex = 1;
      this.hardwareKeyGroupBox.TabStop = false;
      this.hardwareKeyGroupBox.Text = ResourceKeys.abj(290);
      // 
      // hardwareKeyInfoLabel
      // 
      this.hardwareKeyInfoLabel.AutoSize = true;
      this.hardwareKeyInfoLabel.Location = new System.Drawing.Point(168, 35);
      this.hardwareKeyInfoLabel.Name = ResourceKeys.abj(340);
      this.hardwareKeyInfoLabel.Size = new System.Drawing.Size(143, 17);
      this.hardwareKeyInfoLabel.TabIndex = 3;
      this.hardwareKeyInfoLabel.Text = ResourceKeys.abj(378);
      // 
      // activateFromFileButton
      // 
      this.activateFromFileButton.Enabled = false;
      this.activateFromFileButton.Location = new System.Drawing.Point(13, 73);
      this.activateFromFileButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.activateFromFileButton.Name = ResourceKeys.abj(426);
      this.activateFromFileButton.Size = new System.Drawing.Size(125, 35);
      this.activateFromFileButton.TabIndex = 1;
      this.activateFromFileButton.Text = ResourceKeys.abj(468);
      this.activateFromFileButton.UseVisualStyleBackColor = true;
      this.activateFromFileButton.Click += new System.EventHandler(this.OnActivateFromFile);
      // 
      // internetActivationButton
      // 
      this.internetActivationButton.Enabled = false;
      this.internetActivationButton.Location = new System.Drawing.Point(13, 26);
      this.internetActivationButton.Margin = new System.Windows.Forms.Padding(10);
      this.internetActivationButton.Name = ResourceKeys.abj(484);
      this.internetActivationButton.Size = new System.Drawing.Size(125, 35);
      this.internetActivationButton.TabIndex = 0;
      this.internetActivationButton.Text = ResourceKeys.abj(530);
      this.internetActivationButton.UseVisualStyleBackColor = true;
      this.internetActivationButton.Click += new System.EventHandler(this.OnInternetActivate);
      // 
      // licenseInfoLabel
      // 
      this.licenseInfoLabel.AutoSize = true;
      this.licenseInfoLabel.Location = new System.Drawing.Point(168, 36);
      this.licenseInfoLabel.Name = ResourceKeys.abj(550);
      this.licenseInfoLabel.Size = new System.Drawing.Size(138, 17);
      this.licenseInfoLabel.TabIndex = 2;
      this.licenseInfoLabel.Text = ResourceKeys.abj(586);
      // 
      // closeButton
      // 
      this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.closeButton.Location = new System.Drawing.Point(370, 233);
      this.closeButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.closeButton.Name = ResourceKeys.abj(634);
      this.closeButton.Size = new System.Drawing.Size(125, 35);
      this.closeButton.TabIndex = 3;
      this.closeButton.Text = ResourceKeys.abj(654);
      this.closeButton.UseVisualStyleBackColor = true;
      this.closeButton.Click += new System.EventHandler(this.OnClose);
      // 
      // progressBar
      // 
      this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar.Location = new System.Drawing.Point(17, 237);
      this.progressBar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.progressBar.MarqueeAnimationSpeed = 50;
      this.progressBar.Name = ResourceKeys.abj(668);
      this.progressBar.Size = new System.Drawing.Size(340, 25);
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      this.progressBar.TabIndex = 4;
      this.progressBar.Visible = false;
      // 
      // licenseGroupBox
      // 
      this.licenseGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.licenseGroupBox.Controls.Add(this.licenseInfoLabel);
      this.licenseGroupBox.Controls.Add(this.activateButton);
      this.licenseGroupBox.Location = new System.Drawing.Point(17, 5);
      this.licenseGroupBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.licenseGroupBox.Name = ResourceKeys.abj(694);
      this.licenseGroupBox.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.licenseGroupBox.Size = new System.Drawing.Size(478, 78);
      this.licenseGroupBox.TabIndex = 5;
      this.licenseGroupBox.TabStop = false;
      this.licenseGroupBox.Text = ResourceKeys.abj(716);
      // 
      // ActivationForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(511, 285);
      this.Controls.Add(this.licenseGroupBox);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.closeButton);
      this.Controls.Add(this.hardwareKeyGroupBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject(ResourceKeys.abj(750))));
      this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = ResourceKeys.abj(774);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = ResourceKeys.abj(806);
      this.hardwareKeyGroupBox.ResumeLayout(false);
      this.hardwareKeyGroupBox.PerformLayout();
      this.licenseGroupBox.ResumeLayout(false);
      this.licenseGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}

#pragma warning restore 1591
