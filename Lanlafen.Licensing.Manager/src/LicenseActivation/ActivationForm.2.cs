/*
 * Shows the current license in a Windows Forms dialog and lets the user enter a license key,
 * import an activation key, or activate online against a LicenseService. On load, and when another
 * process sends ReactivateMessage, it reads the license info, fills the controls at once and
 * starts a background validation that can reset the activation. Every change to the license ends
 * in OnLicenseInfoChanged, which rebuilds the status text and button states from one LicenseInfo.
 * Online activation runs on a BackgroundWorker. SetBusy disables the buttons while it runs and
 * restores their earlier Enabled values, which it keeps in each button's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Lanlafen.Licensing.Manager.Properties;

namespace LicenseActivation
{
  public class ActivationForm : Form
  {
    /// <summary>
    /// Private window message in the WM_USER range (0x0400 + 7 = 0x0407), handled in WndProc to
    /// restore and focus this form.
    /// </summary>
    public const int ReactivateMessage = 0x0400 + 7;
    private readonly LicenseService manager;
    /// <summary>
    /// Time of the last online check started from a ReactivateMessage. It starts at DateTime's
    /// default value, so the first message always triggers a check.
    /// </summary>
    private DateTime lastActivatedAt;
    private IContainer components = null;
    private TableLayoutPanel tblLicense;
    private Label lblEdition;
    private Label lblUsage;
    private Label lblExpirationDate;
    private Label lblLicensedTo;
    private TextBox txtLicensedTo;
    private LinkLabel lnkCompareEditions;
    private Label lblStatus;
    private Label lblHardwareId;
    private TextBox txtEdition;
    private TextBox txtExpirationDate;
    private TextBox txtUsage;
    private LinkLabel lnkManageSubscriptions;
    private TextBox txtHardwareId;
    private Panel pnlHeader;
    private PictureBox picLogo;
    private Label lblTitle;
    private Label lblKeyStatus;
    private Button btnProvideKey;
    private GroupBox grpKey;
    private Label lblActivationStatus;
    private Button btnImportKey;
    private Button btnActivate;
    private GroupBox grpActivation;
    private ProgressBar progressBar;
    private GroupBox grpLicense;

    /// <summary>
    /// The three buttons that SetBusy saves, disables and restores as a group.
    /// </summary>
    private IEnumerable<Button> Buttons
    {
      get {
        yield return btnProvideKey;
        yield return btnActivate;
        yield return btnImportKey;
      }
    }

    public ActivationForm(LicenseService manager)
    {
      this.manager = manager;
      InitializeComponent();
    }

    /// <summary>
    /// The online check finishes later and asynchronously, so the controls are filled from local
    /// info first and corrected only if validation fails.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      var info = manager.GetLicenseInfo();
      CheckLicenseOnline(info);
      OnLicenseInfoChanged(info);
    }

    /// <inheritdoc/>
    protected override void WndProc(ref Message m)
    {
      // This message is consumed here and not passed to the base handler.
      if (m.Msg==ReactivateMessage) {
        RestoreWindowsIfMinimized();
        return;
      }
      base.WndProc(ref m);
    }

    private void RestoreWindowsIfMinimized()
    {
      var now = DateTime.Now;
      var span = now - lastActivatedAt;
      // Throttles online checks: a second message 0.4 s after the last check skips validation but
      // still restores and activates the window.
      if (span.TotalSeconds >= 1d) {
        lastActivatedAt = now;
        CheckLicenseOnline(manager.GetLicenseInfo());
      }
      if (WindowState==FormWindowState.Minimized)
        WindowState = FormWindowState.Normal;
      Activate();
    }

    private void CheckLicenseOnline(LicenseInfo info)
    {
      // Licenses that are already invalid are not checked online.
      if (!info.IsValid)
        return;
      // Trial licenses send a null key, and other editions send the stored key.
      var key = info.Edition==LicenseEdition.Trial ? null : manager.GetStoredKey();
      var request = new ValidationRequest(key, info.ExpiresOn, manager.ProductId, manager.HardwareId);
      var worker = new BackgroundWorker();
      // DoWork runs off the UI thread, and its Result is read back as a LicenseValidation in the
      // completion handler.
      worker.DoWork +=
        (s, e) => {
          e.Result = ObjectSerializer.Serialize((ValidationRequest) e.Argument);
        };
      // The completion handler runs on the UI thread, because the worker was created there. That
      // is why it can update controls directly.
      worker.RunWorkerCompleted +=
        (s, e) => {
          worker.Dispose();
          var validation = (LicenseValidation) e.Result;
          // Only a failed validation changes anything: the stored activation is reset and the same
          // info object is marked invalid and redisplayed.
          if (validation.IsValid==false) {
            manager.ResetActivation();
            info.IsActivationKeyValid = false;
            OnLicenseInfoChanged(info);
          }
        };
      worker.RunWorkerAsync(request);
    }

    private static void ShowError(string message)
    {
      MessageBox.Show(message,
        Resources.ValidationError,
        MessageBoxButtons.OK,
        MessageBoxIcon.Error);
    }

    #region Update ui methods

    private void OnLicenseInfoChanged(LicenseInfo info)
    {
      UpdateLicenseInfo(info);
      UpdateCommandsState(info);
    }

    /// <summary>
    /// Buttons are enabled first and then disabled again when there is no usable commercial key, or
    /// when activation has already succeeded. Example: a valid commercial key without an activation
    /// key leaves Activate and Import enabled and shows "not activated".
    /// </summary>
    private void UpdateCommandsState(LicenseInfo info)
    {
      UpdateUIState(true);
      if (!info.IsKeyValid || info.Edition==LicenseEdition.Trial) {
        lblKeyStatus.Text = Resources.StatusNotInstalled;
        lblActivationStatus.Text = Resources.StatusNotActivated;
        UpdateUIState(false);
        return;
      }
      lblKeyStatus.Text = Resources.StatusActivated;
      if (!info.HasActivationKey)
        lblActivationStatus.Text = Resources.StatusNotActivated;
      else if (!info.IsActivationKeyValid)
        lblActivationStatus.Text = Resources.StatusKeyIsInvalid;
      else {
        lblActivationStatus.Text = Resources.StatusActivated;
        UpdateUIState(false);
      }
    }

    private void UpdateLicenseInfo(LicenseInfo info)
    {
      // Days are measured from today's UTC date and truncated toward zero. An expiry 10.5 days
      // after that date gives 10.
      var daysLeft = (int) info.ExpiresOn.Subtract(DateTime.UtcNow.Date).TotalDays;
      SetTextValue(txtEdition, info.Edition.ToString());
      SetTextValue(txtLicensedTo, info.LicensedTo);
      SetTextValue(txtExpirationDate, info.ExpiresOn.Date.ToLongDateString());
      SetTextValue(txtHardwareId, manager.HardwareId);
      lblStatus.ForeColor = Color.DarkRed;
      // Trial editions show the usage row as used/total counts. Other editions hide that row.
      if (info.Edition==LicenseEdition.Trial) {
        lblUsage.Visible = true;
        txtUsage.Visible = true;
        lblStatus.Text = string.Format(Resources.YourTrialLicenseIsAboutExpireInXDays, daysLeft);
        txtUsage.Text = string.Format(Resources.XOfY, info.UsedCount, info.TotalCount);
      }
      else {
        lblUsage.Visible = false;
        txtUsage.Visible = false;
        if (info.IsValid) {
          // With 30 or more days left the status turns blue. Below 30 days it stays dark red with
          // a countdown.
          if (daysLeft >= 30) {
            lblStatus.ForeColor = Color.RoyalBlue;
            lblStatus.Text = Resources.YourSubscriptionIsValid;
          }
          else
            lblStatus.Text = string.Format(Resources.YourSubscriptionIsAboutToExpireInXDays, daysLeft);
        }
        else if (info.HasActivationKey && info.IsActivationKeyValid)
          lblStatus.Text = Resources.YourLicenseIsInvalidPleaseContactUs;
        else if (info.HasActivationKey)
          lblStatus.Text = Resources.YourHardwareLicenseIsInvalidAcquireItOrContactUs;
        else
          lblStatus.Text = Resources.HardwareLicenseIsNotFoundAcquireItOrContactUs;
      }
      // This runs after the branches above, so an expiry overrides any earlier status text. A
      // daysLeft of 0 already counts as expired.
      if (daysLeft <= 0) {
        lblStatus.Text = info.Edition==LicenseEdition.Trial
          ? Resources.YourTrialIsExpiredPleaseAcquireCommercialLicense
          : Resources.YourSubscriptionExpired;
        return;
      }
      if (info.Edition==LicenseEdition.Trial && !info.IsKeyValid)
        lblStatus.Text = Resources.TheVersionIsOutdated;
    }

    private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      OpenUrl(Resources.CompareEditionsUrl);
    }

    private void LinkLicenseManagerClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      OpenUrl(Resources.ManageSubscriptionsUrl);
    }

    private static void OpenUrl(object url)
    {
      // The shell launch runs on a thread-pool thread so opening the browser does not block the
      // UI. The url is passed through as a string.
      ThreadPool.QueueUserWorkItem(
        state => {
          var startInfo = new ProcessStartInfo(url as string)
          {
            UseShellExecute = true
          };
          System.Diagnostics.Process.Start(startInfo);
        });
    }

    /// <summary>
    /// Touches only Activate and Import. Provide Key stays enabled in every state.
    /// </summary>
    private void UpdateUIState(bool done)
    {
      btnActivate.Enabled = done;
      btnImportKey.Enabled = done;
    }

    /// <summary>
    /// Calls must pair true then false, because the false branch casts the Tag values saved by the
    /// true call back to bool.
    /// </summary>
    private void SetBusy(bool busy)
    {
      progressBar.Visible = busy;
      if (busy) {
        foreach (var button in Buttons) {
          button.Tag = button.Enabled;
          button.Enabled = false;
        }
      }
      else {
        foreach (var button in Buttons)
          button.Enabled = (bool) button.Tag;
      }
    }

    private static void SetTextValue(TextBox textBox, string text)
    {
      textBox.Text = text;
      // Moves the caret to the start so the read-only text is not shown highlighted.
      textBox.Select(0, 0);
    }

    #endregion

    private void OnProvideKeyClick(object sender, EventArgs e)
    {
      var key = UserProvidedKey(false);
      // Cancelled dialogs return null, and keys that fail the length check stop here after showing
      // an error.
      if (key != null && LooksLikeCompanyLicense(key))
        ProvideKey(key);
    }

    private void OnImportClick(object sender, EventArgs e)
    {
      var key = UserProvidedKey(true);
      if (key != null && LooksLikeHardwareLicense(key, manager.HardwareId))
        ImportKey(key);
    }

    private void OnActivateClick(object sender, EventArgs e)
    {
      // Disables the buttons before the worker starts, so activation cannot be requested twice at
      // once.
      SetBusy(true);
      var key = manager.GetStoredKey();
      var hardwareId = manager.HardwareId;
      var request = new WorkerRequest(key, hardwareId);
      var worker = new BackgroundWorker();
      worker.DoWork +=
        (s, args) => {
          var workerRequest = (WorkerRequest) args.Argument;
          args.Result = ObjectSerializer.Deserialize(workerRequest);
        };
      worker.RunWorkerCompleted += OnActivationCompleted;
      worker.RunWorkerAsync(request);
    }

    private void OnActivationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The buttons are restored before ImportKey. That way the OnLicenseInfoChanged call inside
      // ImportKey sets the final button states, not the saved ones.
      SetBusy(false);
      var result = (WorkerResult) e.Result;
      if (!result.HasError())
        ImportKey(result.GetActivationKey());
      else
        MessageBox.Show(result.ErrorText,
          Resources.InternetActivationError,
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
    }

    private string UserProvidedKey(bool isImportDialog)
    {
      var keyEntryForm = new KeyEntryForm(isImportDialog);
      return keyEntryForm.ShowDialog(this) == DialogResult.OK ? keyEntryForm.GetKey() : null;
    }

    private void ProvideKey(string key)
    {
      // Validates without an activation key. Trial keys are displayed but not saved, and invalid
      // keys are displayed after the error.
      var license = manager.ValidateLicense(key, null);
      if (!license.IsKeyValid)
        ShowError(license.ErrorText);
      else if (license.Edition!=LicenseEdition.Trial)
        manager.SaveKey(key);
      OnLicenseInfoChanged(license);
    }

    private void ImportKey(string activationKey)
    {
      // Checks the activation key against the stored license key, stores it only if it is valid,
      // and refreshes the display either way.
      var key = manager.GetStoredKey();
      var licenseInfo = manager.ValidateLicense(key, activationKey);
      if (!licenseInfo.IsActivationKeyValid)
        ShowError(licenseInfo.ErrorText);
      else
        manager.StoreKey(activationKey);
      OnLicenseInfoChanged(licenseInfo);
    }

    private static bool LooksLikeCompanyLicense(string key)
    {
      // Company license keys are expected to be long: a 2500-character key passes, while a
      // 1500-character key shows an error and returns false.
      if (key.Length >= 2000)
        return true;

      ShowError(Resources.LooksLikeNotCompanyLicense);
      return false;
    }

    private static bool LooksLikeHardwareLicense(string key, string hardwareId)
    {
      // Activation keys must be at most 2000 characters. A key of exactly 2000 passes both this
      // check and LooksLikeCompanyLicense.
      if (key.Length <= 2000)
        return true;

      ShowError(string.Format(Resources.LooksLikeNotHardwareLicense, hardwareId));
      return false;
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes designer components only on explicit disposal, not during finalization.
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out every control between SuspendLayout and ResumeLayout. It also wires the
    /// click handlers and places the license fields in a five-row table with two columns split
    /// 40/60.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(ActivationForm));
      this.tblLicense = new TableLayoutPanel();
      this.txtExpirationDate = new TextBox();
      this.lblLicensedTo = new Label();
      this.lblExpirationDate = new Label();
      this.txtLicensedTo = new TextBox();
      this.lblEdition = new Label();
      this.txtEdition = new TextBox();
      this.lblHardwareId = new Label();
      this.lblUsage = new Label();
      this.txtUsage = new TextBox();
      this.txtHardwareId = new TextBox();
      this.lnkCompareEditions = new LinkLabel();
      this.lblStatus = new Label();
      this.lnkManageSubscriptions = new LinkLabel();
      this.pnlHeader = new Panel();
      this.lblTitle = new Label();
      this.picLogo = new PictureBox();
      this.lblKeyStatus = new Label();
      this.btnProvideKey = new Button();
      this.grpKey = new GroupBox();
      this.lblActivationStatus = new Label();
      this.btnImportKey = new Button();
      this.btnActivate = new Button();
      this.grpActivation = new GroupBox();
      this.progressBar = new ProgressBar();
      this.grpLicense = new GroupBox();
      this.tblLicense.SuspendLayout();
      this.pnlHeader.SuspendLayout();
      ((ISupportInitialize) (this.picLogo)).BeginInit();
      this.grpKey.SuspendLayout();
      this.grpActivation.SuspendLayout();
      this.grpLicense.SuspendLayout();
      this.SuspendLayout();
      // 
      // tblLicense
      // 
      this.tblLicense.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.tblLicense.ColumnCount = 2;
      this.tblLicense.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
      this.tblLicense.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
      this.tblLicense.Controls.Add(this.txtExpirationDate, 1, 2);
      this.tblLicense.Controls.Add(this.lblLicensedTo, 0, 1);
      this.tblLicense.Controls.Add(this.lblExpirationDate, 0, 2);
      this.tblLicense.Controls.Add(this.txtLicensedTo, 1, 1);
      this.tblLicense.Controls.Add(this.lblEdition, 0, 0);
      this.tblLicense.Controls.Add(this.txtEdition, 1, 0);
      this.tblLicense.Controls.Add(this.lblHardwareId, 0, 3);
      this.tblLicense.Controls.Add(this.lblUsage, 0, 4);
      this.tblLicense.Controls.Add(this.txtUsage, 1, 4);
      this.tblLicense.Controls.Add(this.txtHardwareId, 1, 3);
      this.tblLicense.Location = new Point(7, 19);
      this.tblLicense.Margin = new Padding(8);
      this.tblLicense.Name = LocalizedText.GetString(198);
      this.tblLicense.Padding = new Padding(2);
      this.tblLicense.RowCount = 5;
      this.tblLicense.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
      this.tblLicense.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
      this.tblLicense.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
      this.tblLicense.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
      this.tblLicense.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
      this.tblLicense.Size = new Size(378, 97);
      this.tblLicense.TabIndex = 0;
      // 
      // txtExpirationDate
      // 
      this.txtExpirationDate.BorderStyle = BorderStyle.None;
      this.txtExpirationDate.ForeColor = SystemColors.ControlText;
      this.txtExpirationDate.Location = new Point(151, 38);
      this.txtExpirationDate.Margin = new Padding(0);
      this.txtExpirationDate.Name = LocalizedText.GetString(236);
      this.txtExpirationDate.ReadOnly = true;
      this.txtExpirationDate.Size = new Size(225, 14);
      this.txtExpirationDate.TabIndex = 3;
      this.txtExpirationDate.Text = LocalizedText.GetString(264);
      // 
      // lblLicensedTo
      // 
      this.lblLicensedTo.AutoSize = true;
      this.lblLicensedTo.ForeColor = SystemColors.ControlText;
      this.lblLicensedTo.Location = new Point(2, 20);
      this.lblLicensedTo.Margin = new Padding(0);
      this.lblLicensedTo.Name = LocalizedText.GetString(288);
      this.lblLicensedTo.Size = new Size(52, 13);
      this.lblLicensedTo.TabIndex = 1;
      this.lblLicensedTo.Text = LocalizedText.GetString(318);
      this.lblLicensedTo.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // lblExpirationDate
      // 
      this.lblExpirationDate.AutoSize = true;
      this.lblExpirationDate.ForeColor = SystemColors.ControlText;
      this.lblExpirationDate.Location = new Point(2, 38);
      this.lblExpirationDate.Margin = new Padding(0);
      this.lblExpirationDate.Name = LocalizedText.GetString(340);
      this.lblExpirationDate.Size = new Size(122, 13);
      this.lblExpirationDate.TabIndex = 4;
      this.lblExpirationDate.Text = LocalizedText.GetString(370);
      this.lblExpirationDate.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // txtLicensedTo
      // 
      this.txtLicensedTo.BorderStyle = BorderStyle.None;
      this.txtLicensedTo.ForeColor = SystemColors.ControlText;
      this.txtLicensedTo.Location = new Point(151, 20);
      this.txtLicensedTo.Margin = new Padding(0);
      this.txtLicensedTo.Name = LocalizedText.GetString(422);
      this.txtLicensedTo.ReadOnly = true;
      this.txtLicensedTo.Size = new Size(225, 14);
      this.txtLicensedTo.TabIndex = 1;
      this.txtLicensedTo.Text = LocalizedText.GetString(450);
      // 
      // lblEdition
      // 
      this.lblEdition.AutoSize = true;
      this.lblEdition.ForeColor = SystemColors.ControlText;
      this.lblEdition.Location = new Point(2, 2);
      this.lblEdition.Margin = new Padding(0);
      this.lblEdition.Name = LocalizedText.GetString(460);
      this.lblEdition.Size = new Size(71, 13);
      this.lblEdition.TabIndex = 0;
      this.lblEdition.Text = LocalizedText.GetString(496);
      this.lblEdition.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // txtEdition
      // 
      this.txtEdition.BorderStyle = BorderStyle.None;
      this.txtEdition.ForeColor = SystemColors.ControlText;
      this.txtEdition.Location = new Point(151, 2);
      this.txtEdition.Margin = new Padding(0);
      this.txtEdition.Name = LocalizedText.GetString(526);
      this.txtEdition.ReadOnly = true;
      this.txtEdition.Size = new Size(225, 14);
      this.txtEdition.TabIndex = 0;
      this.txtEdition.Text = LocalizedText.GetString(560);
      // 
      // lblHardwareId
      // 
      this.lblHardwareId.AutoSize = true;
      this.lblHardwareId.ForeColor = SystemColors.ControlText;
      this.lblHardwareId.Location = new Point(2, 56);
      this.lblHardwareId.Margin = new Padding(0);
      this.lblHardwareId.Name = LocalizedText.GetString(574);
      this.lblHardwareId.Size = new Size(72, 13);
      this.lblHardwareId.TabIndex = 7;
      this.lblHardwareId.Text = LocalizedText.GetString(608);
      this.lblHardwareId.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // lblUsage
      // 
      this.lblUsage.AutoSize = true;
      this.lblUsage.ForeColor = SystemColors.ControlText;
      this.lblUsage.Location = new Point(2, 74);
      this.lblUsage.Margin = new Padding(0);
      this.lblUsage.Name = LocalizedText.GetString(636);
      this.lblUsage.Size = new Size(57, 13);
      this.lblUsage.TabIndex = 5;
      this.lblUsage.Text = LocalizedText.GetString(668);
      this.lblUsage.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // txtUsage
      // 
      this.txtUsage.BorderStyle = BorderStyle.None;
      this.txtUsage.ForeColor = SystemColors.ControlText;
      this.txtUsage.Location = new Point(151, 74);
      this.txtUsage.Margin = new Padding(0);
      this.txtUsage.Name = LocalizedText.GetString(694);
      this.txtUsage.ReadOnly = true;
      this.txtUsage.Size = new Size(225, 14);
      this.txtUsage.TabIndex = 5;
      this.txtUsage.Text = LocalizedText.GetString(724);
      // 
      // txtHardwareId
      // 
      this.txtHardwareId.BorderStyle = BorderStyle.None;
      this.txtHardwareId.ForeColor = SystemColors.ControlText;
      this.txtHardwareId.Location = new Point(151, 56);
      this.txtHardwareId.Margin = new Padding(0);
      this.txtHardwareId.Name = LocalizedText.GetString(744);
      this.txtHardwareId.ReadOnly = true;
      this.txtHardwareId.Size = new Size(225, 14);
      this.txtHardwareId.TabIndex = 4;
      this.txtHardwareId.Text = LocalizedText.GetString(776);
      // 
      // lnkCompareEditions
      // 
      this.lnkCompareEditions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lnkCompareEditions.AutoSize = true;
      this.lnkCompareEditions.LinkColor = Color.RoyalBlue;
      this.lnkCompareEditions.Location = new Point(106, 367);
      this.lnkCompareEditions.Margin = new Padding(2, 0, 2, 0);
      this.lnkCompareEditions.Name = LocalizedText.GetString(828);
      this.lnkCompareEditions.Size = new Size(216, 13);
      this.lnkCompareEditions.TabIndex = 3;
      this.lnkCompareEditions.TabStop = true;
      this.lnkCompareEditions.Text = LocalizedText.GetString(870);
      this.lnkCompareEditions.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // lblStatus
      // 
      this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lblStatus.ForeColor = Color.DarkRed;
      this.lblStatus.Location = new Point(15, 63);
      this.lblStatus.Margin = new Padding(2, 0, 2, 0);
      this.lblStatus.Name = LocalizedText.GetString(958);
      this.lblStatus.Size = new Size(388, 32);
      this.lblStatus.TabIndex = 6;
      this.lblStatus.Text = LocalizedText.GetString(998);
      // 
      // lnkManageSubscriptions
      // 
      this.lnkManageSubscriptions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lnkManageSubscriptions.AutoSize = true;
      this.lnkManageSubscriptions.LinkColor = Color.RoyalBlue;
      this.lnkManageSubscriptions.Location = new Point(101, 390);
      this.lnkManageSubscriptions.Margin = new Padding(2, 0, 2, 0);
      this.lnkManageSubscriptions.Name = LocalizedText.GetString(1100);
      this.lnkManageSubscriptions.Size = new Size(228, 13);
      this.lnkManageSubscriptions.TabIndex = 4;
      this.lnkManageSubscriptions.TabStop = true;
      this.lnkManageSubscriptions.Text = LocalizedText.GetString(1150);
      this.lnkManageSubscriptions.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLicenseManagerClicked);
      // 
      // pnlHeader
      // 
      this.pnlHeader.BackColor = SystemColors.ControlLightLight;
      this.pnlHeader.Controls.Add(this.lblTitle);
      this.pnlHeader.Controls.Add(this.picLogo);
      this.pnlHeader.Dock = DockStyle.Top;
      this.pnlHeader.Location = new Point(0, 0);
      this.pnlHeader.Name = LocalizedText.GetString(1242);
      this.pnlHeader.Size = new Size(416, 48);
      this.pnlHeader.TabIndex = 11;
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Font = new Font(LocalizedText.GetString(1268), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
      this.lblTitle.Location = new Point(15, 18);
      this.lblTitle.Name = LocalizedText.GetString(1284);
      this.lblTitle.Size = new Size(197, 13);
      this.lblTitle.TabIndex = 1;
      this.lblTitle.Text = LocalizedText.GetString(1306);
      // 
      // picLogo
      // 
      this.picLogo.Dock = DockStyle.Right;
      this.picLogo.Image = ((Image) (resources.GetObject(LocalizedText.GetString(1372))));
      this.picLogo.Location = new Point(368, 0);
      this.picLogo.Name = LocalizedText.GetString(1410);
      this.picLogo.Size = new Size(48, 48);
      this.picLogo.SizeMode = PictureBoxSizeMode.CenterImage;
      this.picLogo.TabIndex = 0;
      this.picLogo.TabStop = false;
      // 
      // lblKeyStatus
      // 
      this.lblKeyStatus.AutoSize = true;
      this.lblKeyStatus.Location = new Point(10, 21);
      this.lblKeyStatus.Margin = new Padding(2, 0, 2, 0);
      this.lblKeyStatus.Name = LocalizedText.GetString(1436);
      this.lblKeyStatus.Size = new Size(108, 13);
      this.lblKeyStatus.TabIndex = 2;
      this.lblKeyStatus.Text = LocalizedText.GetString(1482);
      // 
      // btnProvideKey
      // 
      this.btnProvideKey.Location = new Point(293, 13);
      this.btnProvideKey.Margin = new Padding(8);
      this.btnProvideKey.Name = LocalizedText.GetString(1530);
      this.btnProvideKey.Size = new Size(94, 28);
      this.btnProvideKey.TabIndex = 0;
      this.btnProvideKey.Text = LocalizedText.GetString(1580);
      this.btnProvideKey.UseVisualStyleBackColor = true;
      this.btnProvideKey.Click += new EventHandler(this.OnProvideKeyClick);
      // 
      // grpKey
      // 
      this.grpKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpKey.Controls.Add(this.lblKeyStatus);
      this.grpKey.Controls.Add(this.btnProvideKey);
      this.grpKey.Location = new Point(13, 224);
      this.grpKey.Margin = new Padding(2);
      this.grpKey.Name = LocalizedText.GetString(1604);
      this.grpKey.Padding = new Padding(2);
      this.grpKey.Size = new Size(392, 47);
      this.grpKey.TabIndex = 1;
      this.grpKey.TabStop = false;
      this.grpKey.Text = LocalizedText.GetString(1638);
      // 
      // lblActivationStatus
      // 
      this.lblActivationStatus.AutoSize = true;
      this.lblActivationStatus.Location = new Point(9, 23);
      this.lblActivationStatus.Margin = new Padding(2, 0, 2, 0);
      this.lblActivationStatus.Name = LocalizedText.GetString(1664);
      this.lblActivationStatus.Size = new Size(114, 13);
      this.lblActivationStatus.TabIndex = 3;
      this.lblActivationStatus.Text = LocalizedText.GetString(1714);
      // 
      // btnImportKey
      // 
      this.btnImportKey.Location = new Point(293, 48);
      this.btnImportKey.Margin = new Padding(2);
      this.btnImportKey.Name = LocalizedText.GetString(1762);
      this.btnImportKey.Size = new Size(92, 28);
      this.btnImportKey.TabIndex = 0;
      this.btnImportKey.Text = LocalizedText.GetString(1810);
      this.btnImportKey.UseVisualStyleBackColor = true;
      this.btnImportKey.Click += new EventHandler(this.OnImportClick);
      // 
      // btnActivate
      // 
      this.btnActivate.Location = new Point(293, 15);
      this.btnActivate.Margin = new Padding(8);
      this.btnActivate.Name = LocalizedText.GetString(1836);
      this.btnActivate.Size = new Size(92, 28);
      this.btnActivate.TabIndex = 1;
      this.btnActivate.Text = LocalizedText.GetString(1890);
      this.btnActivate.UseVisualStyleBackColor = true;
      this.btnActivate.Click += new EventHandler(this.OnActivateClick);
      // 
      // grpActivation
      // 
      this.grpActivation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpActivation.Controls.Add(this.progressBar);
      this.grpActivation.Controls.Add(this.lblActivationStatus);
      this.grpActivation.Controls.Add(this.btnActivate);
      this.grpActivation.Controls.Add(this.btnImportKey);
      this.grpActivation.Location = new Point(13, 275);
      this.grpActivation.Margin = new Padding(2);
      this.grpActivation.Name = LocalizedText.GetString(1918);
      this.grpActivation.Padding = new Padding(2);
      this.grpActivation.Size = new Size(392, 81);
      this.grpActivation.TabIndex = 2;
      this.grpActivation.TabStop = false;
      this.grpActivation.Text = LocalizedText.GetString(1956);
      // 
      // progressBar
      // 
      this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.progressBar.Location = new Point(7, 52);
      this.progressBar.Margin = new Padding(2);
      this.progressBar.MarqueeAnimationSpeed = 50;
      this.progressBar.Name = LocalizedText.GetString(2008);
      this.progressBar.Size = new Size(276, 20);
      this.progressBar.Style = ProgressBarStyle.Marquee;
      this.progressBar.TabIndex = 4;
      this.progressBar.Visible = false;
      // 
      // grpLicense
      // 
      this.grpLicense.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.grpLicense.Controls.Add(this.tblLicense);
      this.grpLicense.Location = new Point(13, 98);
      this.grpLicense.Name = LocalizedText.GetString(2034);
      this.grpLicense.Size = new Size(392, 121);
      this.grpLicense.TabIndex = 0;
      this.grpLicense.TabStop = false;
      this.grpLicense.Text = LocalizedText.GetString(2070);
      // 
      // ActivationForm
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(416, 415);
      this.Controls.Add(this.grpLicense);
      this.Controls.Add(this.grpKey);
      this.Controls.Add(this.pnlHeader);
      this.Controls.Add(this.grpActivation);
      this.Controls.Add(this.lnkManageSubscriptions);
      this.Controls.Add(this.lblStatus);
      this.Controls.Add(this.lnkCompareEditions);
      this.Font = new Font(LocalizedText.GetString(2112), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = ((Icon) (resources.GetObject(LocalizedText.GetString(2128))));
      this.Margin = new Padding(2);
      this.MaximizeBox = false;
      this.Name = LocalizedText.GetString(2152);
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = LocalizedText.GetString(2172);
      this.tblLicense.ResumeLayout(false);
      this.tblLicense.PerformLayout();
      this.pnlHeader.ResumeLayout(false);
      this.pnlHeader.PerformLayout();
      ((ISupportInitialize) (this.picLogo)).EndInit();
      this.grpKey.ResumeLayout(false);
      this.grpKey.PerformLayout();
      this.grpActivation.ResumeLayout(false);
      this.grpActivation.PerformLayout();
      this.grpLicense.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
