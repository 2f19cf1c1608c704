/*
 * Shows the license held by a LicenseFile host and lets the user install a license, enter an
 * activation key or request activation online. On load, and on each RefreshMessage window message,
 * the form loads the license from the host and starts a background validation; if the service
 * rejects it, activation is reset and the status is redrawn. Button handlers read text through a
 * modal dialog, check its length, pass it to the host's ValidateKey, store the key when it is
 * accepted and redraw through ShowStatus. Online activation runs on a BackgroundWorker while
 * SetControlsLocked disables the buttons; its result goes into the same activation path as a typed
 * key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Diagnostics2;
using FtMY8vYGjENwO1lQes;
using LicenseDetails;
using LicenseResults;
using Native.Interop;
using TextInputDialogs;
using Lanlafen.Licensing.Manager.Properties;

namespace LicenseActivation
{
  public class ActivationForm : Form
  {
    #region Private / internal fields

    /// <summary>
    /// Custom window message number that WndProc turns into a call to ShowMainWindow instead of
    /// default handling.
    /// </summary>
    public const int RefreshMessage = 1031;
    /// <summary>
    /// Source of the license, the stored keys, the product and hardware ids, and the place where
    /// keys are stored or reset.
    /// </summary>
    private readonly LicenseFile msHost;
    /// <summary>
    /// Time of the last revalidation started by RefreshMessage; it starts at DateTime.MinValue, so
    /// the first message always passes the one-second check.
    /// </summary>
    private DateTime lastClick;

    #endregion

    public ActivationForm(LicenseFile msHost)
    {
      this.msHost = msHost;
      InitializeComponent();
    }

    #region Overriden members: OnLoad, WndProc

    /// <summary>
    /// Validate only starts a worker, so ShowStatus draws the loaded state at once; a later
    /// rejection redraws it from the completion handler.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      var info = msHost.LoadLicense();
      Validate(info);
      ShowStatus(info);
    }

    protected override void WndProc(ref Message m)
    {
      if (m.Msg == RefreshMessage) {
        ShowMainWindow();
        return;
      }
      base.WndProc(ref m);
    }

    #endregion

    /// <summary>
    /// Revalidates at most once per second. For example, messages at 0.0 s and 0.4 s load and
    /// validate only once, but both restore and activate the window. The status is redrawn only if
    /// validation fails.
    /// </summary>
    private void ShowMainWindow()
    {
      var now = DateTime.Now;
      var period = now - lastClick;
      if (period.TotalSeconds >= 1) {
        lastClick = now;
        Validate(msHost.LoadLicense());
      }
      if (WindowState == FormWindowState.Minimized)
        WindowState = FormWindowState.Normal;
      Activate();
    }

    /// <summary>
    /// Skips licenses that are not IsValid. Trial licenses are checked with a null key. The
    /// completion handler runs on the thread that started the worker, here the UI thread, so it can
    /// update controls. It disposes the worker, clears the host's activation and marks the passed
    /// object as not activated. If the service call throws, reading e.Result rethrows that error
    /// here.
    /// </summary>
    private void Validate(LicenseInfo license)
    {
      if (!license.IsValid)
        return;
      string key = license.LicenseType == LicenseType.Trial ? null : msHost.GetStoredKey();
      var detail = new LicenseDetail(key, license.ExpirationDate, msHost.ProductId, msHost.HardwareId);
      var validationWorker = new BackgroundWorker();
      validationWorker.DoWork += (sender, e) => {
        e.Result = LicenseService.ValidateLicense((LicenseDetail) e.Argument);
      };
      validationWorker.RunWorkerCompleted += (sender, e) => {
        validationWorker.Dispose();
        var validationStatus = (ValidationOutcome)e.Result;
        if (validationStatus.IsValid == false) {
          msHost.ResetActivation();
          license.IsActivated = false;
          ShowStatus(license);
        }
      };
      validationWorker.RunWorkerAsync(detail);
    }

    private void ShowStatus(LicenseInfo license)
    {
      ShowLicenseStatus(license);
      ShowHardwareStatus(license);
    }

    /// <summary>
    /// Days left are the expiration minus today's UTC date, truncated toward zero: an expiration
    /// 10.5 days ahead gives 10, and one half a day past gives 0. Later checks override earlier
    /// text, so the days check and the outdated-trial check have the final word.
    /// </summary>
    private void ShowLicenseStatus(LicenseInfo license)
    {
      var remaining = license.ExpirationDate.Subtract(DateTime.UtcNow.Date);
      var days = (int)remaining.TotalDays;
      SetValueText(tbLicenseType, license.LicenseType.ToString());
      SetValueText(tbLicensedTo, license.LicensedTo);
      SetValueText(tbExpiration, license.ExpirationDate.Date.ToLongDateString());
      SetValueText(tbHardwareId, msHost.HardwareId);
      // Red is the default; only a valid non-trial license with at least 30 days left turns the
      // text blue.
      lbStatus.ForeColor = Color.DarkRed;

      if (license.LicenseType == LicenseType.Trial) {
        lbUsageLabel.Visible = true;
        tbUsage.Visible = true;
        lbStatus.Text = String.Format(Resources.YourTrialLicenseIsAboutExpireInXDays, days);
        tbUsage.Text = String.Format(Resources.XOfY, license.ActivationCount, license.ActivationLimit);
      }
      else {
        lbUsageLabel.Visible = false;
        tbUsage.Visible = false;
        if (license.IsValid) {
          // For example, 45 days shows the plain valid text, and 12 days shows the
          // expires-in-12-days text.
          if (days >= 30) {
            lbStatus.ForeColor = Color.RoyalBlue;
            lbStatus.Text = Resources.YourSubscriptionIsValid;
          }
          else
            lbStatus.Text = String.Format(Resources.YourSubscriptionIsAboutToExpireInXDays, days);
        }
        else if (license.HardwareFound && license.IsActivated)
          lbStatus.Text = Resources.YourLicenseIsInvalidPleaseContactUs;
        else if (!license.HardwareFound)
          lbStatus.Text = Resources.HardwareLicenseIsNotFoundAcquireItOrContactUs;
        else
          lbStatus.Text = Resources.YourHardwareLicenseIsInvalidAcquireItOrContactUs;
      }

      // Runs for 0 or fewer days, for example -3, and replaces any message chosen above; the color
      // stays red because the blue branch needs 30 or more days. The return skips the
      // outdated-trial text.
      if (days <= 0) {
        lbStatus.Text = license.LicenseType == LicenseType.Trial
          ? Resources.YourTrialIsExpiredPleaseAcquireCommercialLicense
          : Resources.YourSubscriptionExpired;
        return;
      }
      if (license.LicenseType == LicenseType.Trial && !license.IsInstalled)
        lbStatus.Text = Resources.TheVersionIsOutdated;
    }

    /// <summary>
    /// The two hardware buttons stay enabled only when a non-trial license is installed but the
    /// hardware is missing or the key is not activated, which are the states that can still be
    /// activated.
    /// </summary>
    private void ShowHardwareStatus(LicenseInfo license)
    {
      SetActivationButtonsEnabled(true);
      if (!license.IsInstalled || license.LicenseType == LicenseType.Trial) {
        lbLicenseStatus.Text = Resources.StatusNotInstalled;
        lbHardwareStatus.Text = Resources.StatusNotActivated;
        SetActivationButtonsEnabled(false);
        return;
      }
      lbLicenseStatus.Text = Resources.StatusActivated;
      if (!license.HardwareFound) {
        lbHardwareStatus.Text = Resources.StatusNotActivated;
        return;
      }
      if (!license.IsActivated) {
        lbHardwareStatus.Text = Resources.StatusKeyIsInvalid;
        return;
      }
      lbHardwareStatus.Text = Resources.StatusActivated;
      SetActivationButtonsEnabled(false);
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Goto(Resources.CompareEditionsUrl);
    }

    private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Goto(Resources.ManageSubscriptionsUrl);
    }

    #region License management related event handlers

    /// <summary>
    /// A license must be at least 2000 characters long before TryInstallLicense sees it; a
    /// cancelled dialog returns null and ends the handler.
    /// </summary>
    private void OnLicenseActivationButtonClick(object sender, EventArgs e)
    {
      string licenseData = ReadLicenseData(false);
      if (licenseData == null)
        return;
      if (TryAppendAdressBarString(licenseData))
        TryInstallLicense(licenseData);
    }

    /// <summary>
    /// An activation key must be at most 2000 characters; exactly 2000 passes both this check and
    /// the license check.
    /// </summary>
    private void OnActivationKeyButtonClick(object sender, EventArgs e)
    {
      string licenseData = ReadLicenseData(true);
      if (licenseData == null)
        return;
      if (TryAppendHardwareIdString(licenseData, msHost.HardwareId))
        TryActivateLicense(licenseData);
    }

    /// <summary>
    /// The key and hardware id are read on the UI thread before the worker starts; the worker only
    /// calls the service.
    /// </summary>
    private void OnActivateOnlineButtonClick(object sender, EventArgs e)
    {
      SetControlsLocked(true);
      string key = msHost.GetStoredKey();
      string hardwareId = msHost.HardwareId;
      var request = new ActivationRequest(key, hardwareId);
      var worker = new BackgroundWorker();
      worker.DoWork += (w, args) => {
        args.Result = LicenseService.RequestLicense((ActivationRequest)args.Argument);
      };
      worker.RunWorkerCompleted += OnOnlineActivationCompleted;
      worker.RunWorkerAsync(request);
    }

    /// <summary>
    /// Unlocks first so the buttons come back even when the service reports an error.
    /// </summary>
    private void OnOnlineActivationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      SetControlsLocked(false);
      var result = (LicenseResult)e.Result;
      if (result.HasError()) {
        MessageBox.Show(result.ErrorText, Resources.InternetActivationError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
      TryActivateLicense(result.GetHardwareLicense());
    }

    /// <summary>
    /// Validates with no activation key. A key is stored only when the result is installed and not
    /// a trial; the status is redrawn in every case.
    /// </summary>
    private void TryInstallLicense(string licenseKey)
    {
      var license = msHost.ValidateKey(licenseKey, null);
      if (!license.IsInstalled)
        ShowValidationError(license.ErrorMessage);
      else if (license.LicenseType != LicenseType.Trial)
        msHost.StoreKey(licenseKey);
      ShowStatus(license);
    }

    /// <summary>
    /// Pairs the already stored license key with the new activation key and stores the activation
    /// key only when the result is activated.
    /// </summary>
    private void TryActivateLicense(string activationKey)
    {
      string licenseKey = msHost.GetStoredKey();
      var license = msHost.ValidateKey(licenseKey, activationKey);
      if (license.IsActivated)
        msHost.StoreActivationKey(activationKey);
      else
        ShowValidationError(license.ErrorMessage);
      ShowStatus(license);
    }

    #endregion

    /// <summary>
    /// Locking saves each button's Enabled state in its Tag, and unlocking restores it from there,
    /// so an unlock needs an earlier lock.
    /// </summary>
    private void SetControlsLocked(bool locked)
    {
      progressBar.Visible = locked;
      if (locked) {
        foreach (Button control in GetControlsToLock()) {
          control.Tag = control.Enabled;
          control.Enabled = false;
        }
        return;
      }
      foreach (Button control in GetControlsToLock())
        control.Enabled = (bool)control.Tag;
    }

    private IEnumerable<Button> GetControlsToLock()
    {
      yield return btActivate;
      yield return btActivateOnline;
      yield return btEnterActivationKey;
    }

    /// <summary>
    /// Leaves btActivate alone, so a license can still be installed in every state shown.
    /// </summary>
    private void SetActivationButtonsEnabled(bool enabled)
    {
      btActivateOnline.Enabled = enabled;
      btEnterActivationKey.Enabled = enabled;
    }

    /// <summary>
    /// verifyDataOnly is passed through to the dialog; any result other than OK returns null.
    /// </summary>
    private string ReadLicenseData(bool verifyDataOnly)
    {
      var getLicenseDataForm = new TextInputDialog(verifyDataOnly);
      DialogResult result = getLicenseDataForm.ShowDialog(this);
      return result != DialogResult.OK ? null : getLicenseDataForm.GetInputText();
    }

    #region Nasty static methods :)

    /// <summary>
    /// For example, 1999 characters are rejected with a message and 2000 are accepted.
    /// </summary>
    private static bool TryAppendAdressBarString(string licenseData) {
      if (licenseData.Length >= 2000)
        return true;
      ShowValidationError(Resources.LooksLikeNotCompanyLicense);
      return false;
    }

    /// <summary>
    /// For example, 2001 characters are rejected, and the message is formatted with the hardware
    /// id.
    /// </summary>
    private static bool TryAppendHardwareIdString(string licenseData, string hardwareId) {
      if (licenseData.Length <= 2000)
        return true;
      ShowValidationError(String.Format(Resources.LooksLikeNotHardwareLicense, hardwareId));
      return false;
    }

    #endregion

    #region Utility methods

    private static void ShowValidationError(string message)
    {
      MessageBox.Show(message, Resources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    /// <summary>
    /// Select(0, 0) leaves no highlighted text in the read-only box.
    /// </summary>
    private static void SetValueText(TextBox textBox, string text)
    {
      textBox.Text = text;
      textBox.Select(0, 0);
    }

    /// <summary>
    /// Starts the URL through the shell on a pool thread, so the UI thread does not wait for the
    /// process to start.
    /// </summary>
    private static void Goto(string  url)
    {
      ThreadPool.QueueUserWorkItem(state => {
        var processStartInfo = new ProcessStartInfo(url) {UseShellExecute = true};
        Process.Start(processStartInfo);
      });
    }

    #endregion

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the controls: tbControl is a two-column grid (40% and 60%) of five equal rows holding
    /// the detail labels and read-only boxes. Layout is suspended while controls are added and
    /// resumed at the end. Several names, texts and font names come from
    /// IntegrityGuard.DecodeStringTable by number. The marquee progress bar starts hidden and is
    /// shown only while SetControlsLocked holds the buttons.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
      this.tbControl = new System.Windows.Forms.TableLayoutPanel();
      this.tbExpiration = new System.Windows.Forms.TextBox();
      this.lbLicensedToLabel = new System.Windows.Forms.Label();
      this.lbExpirationLabel = new System.Windows.Forms.Label();
      this.tbLicensedTo = new System.Windows.Forms.TextBox();
      this.lbLicenseTypeLabel = new System.Windows.Forms.Label();
      this.tbLicenseType = new System.Windows.Forms.TextBox();
      this.lbHardwareIdLabel = new System.Windows.Forms.Label();
      this.lbUsageLabel = new System.Windows.Forms.Label();
      this.tbUsage = new System.Windows.Forms.TextBox();
      this.tbHardwareId = new System.Windows.Forms.TextBox();
      this.linkLabel1 = new System.Windows.Forms.LinkLabel();
      this.lbStatus = new System.Windows.Forms.Label();
      this.linkLabel2 = new System.Windows.Forms.LinkLabel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lbTitle = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.lbLicenseStatus = new System.Windows.Forms.Label();
      this.btActivate = new System.Windows.Forms.Button();
      this.licenseGroup = new System.Windows.Forms.GroupBox();
      this.lbHardwareStatus = new System.Windows.Forms.Label();
      this.btEnterActivationKey = new System.Windows.Forms.Button();
      this.btActivateOnline = new System.Windows.Forms.Button();
      this.hardwareGroup = new System.Windows.Forms.GroupBox();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.detailsGroup = new System.Windows.Forms.GroupBox();
      this.tbControl.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.licenseGroup.SuspendLayout();
      this.hardwareGroup.SuspendLayout();
      this.detailsGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // tbControl
      // 
      this.tbControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.tbControl.ColumnCount = 2;
      this.tbControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tbControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
      this.tbControl.Controls.Add(this.tbExpiration, 1, 2);
      this.tbControl.Controls.Add(this.lbLicensedToLabel, 0, 1);
      this.tbControl.Controls.Add(this.lbExpirationLabel, 0, 2);
      this.tbControl.Controls.Add(this.tbLicensedTo, 1, 1);
      this.tbControl.Controls.Add(this.lbLicenseTypeLabel, 0, 0);
      this.tbControl.Controls.Add(this.tbLicenseType, 1, 0);
      this.tbControl.Controls.Add(this.lbHardwareIdLabel, 0, 3);
      this.tbControl.Controls.Add(this.lbUsageLabel, 0, 4);
      this.tbControl.Controls.Add(this.tbUsage, 1, 4);
      this.tbControl.Controls.Add(this.tbHardwareId, 1, 3);
      this.tbControl.Location = new System.Drawing.Point(7, 19);
      this.tbControl.Margin = new System.Windows.Forms.Padding(8);
      this.tbControl.Name = "tbControl";
      this.tbControl.Padding = new System.Windows.Forms.Padding(2);
      this.tbControl.RowCount = 5;
      this.tbControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tbControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tbControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tbControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tbControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tbControl.Size = new System.Drawing.Size(378, 97);
      this.tbControl.TabIndex = 0;
      // 
      // tbExpiration
      // 
      this.tbExpiration.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbExpiration.ForeColor = System.Drawing.SystemColors.ControlText;
      this.tbExpiration.Location = new System.Drawing.Point(151, 38);
      this.tbExpiration.Margin = new System.Windows.Forms.Padding(0);
      this.tbExpiration.Name = IntegrityGuard.DecodeStringTable(236);
      this.tbExpiration.ReadOnly = true;
      this.tbExpiration.Size = new System.Drawing.Size(225, 14);
      this.tbExpiration.TabIndex = 3;
      this.tbExpiration.Text = IntegrityGuard.DecodeStringTable(264);
      // 
      // lbLicensedToLabel
      // 
      this.lbLicensedToLabel.AutoSize = true;
      this.lbLicensedToLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lbLicensedToLabel.Location = new System.Drawing.Point(2, 20);
      this.lbLicensedToLabel.Margin = new System.Windows.Forms.Padding(0);
      this.lbLicensedToLabel.Name = IntegrityGuard.DecodeStringTable(288);
      this.lbLicensedToLabel.Size = new System.Drawing.Size(52, 13);
      this.lbLicensedToLabel.TabIndex = 1;
      this.lbLicensedToLabel.Text = IntegrityGuard.DecodeStringTable(318);
      this.lbLicensedToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbExpirationLabel
      // 
      this.lbExpirationLabel.AutoSize = true;
      this.lbExpirationLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lbExpirationLabel.Location = new System.Drawing.Point(2, 38);
      this.lbExpirationLabel.Margin = new System.Windows.Forms.Padding(0);
      this.lbExpirationLabel.Name = IntegrityGuard.DecodeStringTable(340);
      this.lbExpirationLabel.Size = new System.Drawing.Size(122, 13);
      this.lbExpirationLabel.TabIndex = 4;
      this.lbExpirationLabel.Text = IntegrityGuard.DecodeStringTable(370);
      this.lbExpirationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tbLicensedTo
      // 
      this.tbLicensedTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbLicensedTo.ForeColor = System.Drawing.SystemColors.ControlText;
      this.tbLicensedTo.Location = new System.Drawing.Point(151, 20);
      this.tbLicensedTo.Margin = new System.Windows.Forms.Padding(0);
      this.tbLicensedTo.Name = IntegrityGuard.DecodeStringTable(422);
      this.tbLicensedTo.ReadOnly = true;
      this.tbLicensedTo.Size = new System.Drawing.Size(225, 14);
      this.tbLicensedTo.TabIndex = 1;
      this.tbLicensedTo.Text = IntegrityGuard.DecodeStringTable(450);
      // 
      // lbLicenseTypeLabel
      // 
      this.lbLicenseTypeLabel.AutoSize = true;
      this.lbLicenseTypeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lbLicenseTypeLabel.Location = new System.Drawing.Point(2, 2);
      this.lbLicenseTypeLabel.Margin = new System.Windows.Forms.Padding(0);
      this.lbLicenseTypeLabel.Name = IntegrityGuard.DecodeStringTable(460);
      this.lbLicenseTypeLabel.Size = new System.Drawing.Size(71, 13);
      this.lbLicenseTypeLabel.TabIndex = 0;
      this.lbLicenseTypeLabel.Text = IntegrityGuard.DecodeStringTable(496);
      this.lbLicenseTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tbLicenseType
      // 
      this.tbLicenseType.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbLicenseType.ForeColor = System.Drawing.SystemColors.ControlText;
      this.tbLicenseType.Location = new System.Drawing.Point(151, 2);
      this.tbLicenseType.Margin = new System.Windows.Forms.Padding(0);
      this.tbLicenseType.Name = IntegrityGuard.DecodeStringTable(526);
      this.tbLicenseType.ReadOnly = true;
      this.tbLicenseType.Size = new System.Drawing.Size(225, 14);
      this.tbLicenseType.TabIndex = 0;
      this.tbLicenseType.Text = IntegrityGuard.DecodeStringTable(560);
      // 
      // lbHardwareIdLabel
      // 
      this.lbHardwareIdLabel.AutoSize = true;
      this.lbHardwareIdLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lbHardwareIdLabel.Location = new System.Drawing.Point(2, 56);
      this.lbHardwareIdLabel.Margin = new System.Windows.Forms.Padding(0);
      this.lbHardwareIdLabel.Name = IntegrityGuard.DecodeStringTable(574);
      this.lbHardwareIdLabel.Size = new System.Drawing.Size(72, 13);
      this.lbHardwareIdLabel.TabIndex = 7;
      this.lbHardwareIdLabel.Text = IntegrityGuard.DecodeStringTable(608);
      this.lbHardwareIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbUsageLabel
      // 
      this.lbUsageLabel.AutoSize = true;
      this.lbUsageLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lbUsageLabel.Location = new System.Drawing.Point(2, 74);
      this.lbUsageLabel.Margin = new System.Windows.Forms.Padding(0);
      this.lbUsageLabel.Name = IntegrityGuard.DecodeStringTable(636);
      this.lbUsageLabel.Size = new System.Drawing.Size(57, 13);
      this.lbUsageLabel.TabIndex = 5;
      this.lbUsageLabel.Text = IntegrityGuard.DecodeStringTable(668);
      this.lbUsageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tbUsage
      // 
      this.tbUsage.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbUsage.ForeColor = System.Drawing.SystemColors.ControlText;
      this.tbUsage.Location = new System.Drawing.Point(151, 74);
      this.tbUsage.Margin = new System.Windows.Forms.Padding(0);
      this.tbUsage.Name = IntegrityGuard.DecodeStringTable(694);
      this.tbUsage.ReadOnly = true;
      this.tbUsage.Size = new System.Drawing.Size(225, 14);
      this.tbUsage.TabIndex = 5;
      this.tbUsage.Text = IntegrityGuard.DecodeStringTable(724);
      // 
      // tbHardwareId
      // 
      this.tbHardwareId.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.tbHardwareId.ForeColor = System.Drawing.SystemColors.ControlText;
      this.tbHardwareId.Location = new System.Drawing.Point(151, 56);
      this.tbHardwareId.Margin = new System.Windows.Forms.Padding(0);
      this.tbHardwareId.Name = "tbHardwareId";
      this.tbHardwareId.ReadOnly = true;
      this.tbHardwareId.Size = new System.Drawing.Size(225, 14);
      this.tbHardwareId.TabIndex = 4;
      this.tbHardwareId.Text = IntegrityGuard.DecodeStringTable(776);
      // 
      // linkLabel1
      // 
      this.linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.linkLabel1.AutoSize = true;
      this.linkLabel1.LinkColor = System.Drawing.Color.RoyalBlue;
      this.linkLabel1.Location = new System.Drawing.Point(106, 367);
      this.linkLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.Size = new System.Drawing.Size(216, 13);
      this.linkLabel1.TabIndex = 3;
      this.linkLabel1.TabStop = true;
      this.linkLabel1.Text = "Compare editions";
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
      // 
      // lbStatus
      // 
      this.lbStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.lbStatus.ForeColor = System.Drawing.Color.DarkRed;
      this.lbStatus.Location = new System.Drawing.Point(15, 63);
      this.lbStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.lbStatus.Name = "lbStatus";
      this.lbStatus.Size = new System.Drawing.Size(388, 32);
      this.lbStatus.TabIndex = 6;
      this.lbStatus.Text = "1";
      // 
      // linkLabel2
      // 
      this.linkLabel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.linkLabel2.AutoSize = true;
      this.linkLabel2.LinkColor = System.Drawing.Color.RoyalBlue;
      this.linkLabel2.Location = new System.Drawing.Point(101, 390);
      this.linkLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.linkLabel2.Name = "linkLabel2";
      this.linkLabel2.Size = new System.Drawing.Size(228, 13);
      this.linkLabel2.TabIndex = 4;
      this.linkLabel2.TabStop = true;
      this.linkLabel2.Text = "Manage subscriptions";
      this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.panel1.Controls.Add(this.lbTitle);
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(416, 48);
      this.panel1.TabIndex = 11;
      // 
      // lbTitle
      // 
      this.lbTitle.AutoSize = true;
      this.lbTitle.Font = new System.Drawing.Font(IntegrityGuard.DecodeStringTable(1268), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbTitle.Location = new System.Drawing.Point(15, 18);
      this.lbTitle.Name = IntegrityGuard.DecodeStringTable(1284);
      this.lbTitle.Size = new System.Drawing.Size(197, 13);
      this.lbTitle.TabIndex = 1;
      this.lbTitle.Text = IntegrityGuard.DecodeStringTable(1306);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(368, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(48, 48);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // lbLicenseStatus
      // 
      this.lbLicenseStatus.AutoSize = true;
      this.lbLicenseStatus.Location = new System.Drawing.Point(10, 21);
      this.lbLicenseStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.lbLicenseStatus.Name = IntegrityGuard.DecodeStringTable(1436);
      this.lbLicenseStatus.Size = new System.Drawing.Size(108, 13);
      this.lbLicenseStatus.TabIndex = 2;
      this.lbLicenseStatus.Text = IntegrityGuard.DecodeStringTable(1482);
      // 
      // btActivate
      // 
      this.btActivate.Location = new System.Drawing.Point(293, 13);
      this.btActivate.Margin = new System.Windows.Forms.Padding(8);
      this.btActivate.Name = "btActivate";
      this.btActivate.Size = new System.Drawing.Size(94, 28);
      this.btActivate.TabIndex = 0;
      this.btActivate.Text = "Activate";
      this.btActivate.UseVisualStyleBackColor = true;
      this.btActivate.Click += new System.EventHandler(this.OnLicenseActivationButtonClick);
      // 
      // licenseGroup
      // 
      this.licenseGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.licenseGroup.Controls.Add(this.lbLicenseStatus);
      this.licenseGroup.Controls.Add(this.btActivate);
      this.licenseGroup.Location = new System.Drawing.Point(13, 224);
      this.licenseGroup.Margin = new System.Windows.Forms.Padding(2);
      this.licenseGroup.Name = IntegrityGuard.DecodeStringTable(1604);
      this.licenseGroup.Padding = new System.Windows.Forms.Padding(2);
      this.licenseGroup.Size = new System.Drawing.Size(392, 47);
      this.licenseGroup.TabIndex = 1;
      this.licenseGroup.TabStop = false;
      this.licenseGroup.Text = IntegrityGuard.DecodeStringTable(1638);
      // 
      // lbHardwareStatus
      // 
      this.lbHardwareStatus.AutoSize = true;
      this.lbHardwareStatus.Location = new System.Drawing.Point(9, 23);
      this.lbHardwareStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.lbHardwareStatus.Name = "lbHardwareStatus";
      this.lbHardwareStatus.Size = new System.Drawing.Size(114, 13);
      this.lbHardwareStatus.TabIndex = 3;
      this.lbHardwareStatus.Text = "1";
      // 
      // btEnterActivationKey
      // 
      this.btEnterActivationKey.Location = new System.Drawing.Point(293, 48);
      this.btEnterActivationKey.Margin = new System.Windows.Forms.Padding(2);
      this.btEnterActivationKey.Name = IntegrityGuard.DecodeStringTable(1762);
      this.btEnterActivationKey.Size = new System.Drawing.Size(92, 28);
      this.btEnterActivationKey.TabIndex = 0;
      this.btEnterActivationKey.Text = IntegrityGuard.DecodeStringTable(1810);
      this.btEnterActivationKey.UseVisualStyleBackColor = true;
      this.btEnterActivationKey.Click += new System.EventHandler(this.OnActivationKeyButtonClick);
      // 
      // btActivateOnline
      // 
      this.btActivateOnline.Location = new System.Drawing.Point(293, 15);
      this.btActivateOnline.Margin = new System.Windows.Forms.Padding(8);
      this.btActivateOnline.Name = IntegrityGuard.DecodeStringTable(1836);
      this.btActivateOnline.Size = new System.Drawing.Size(92, 28);
      this.btActivateOnline.TabIndex = 1;
      this.btActivateOnline.Text = IntegrityGuard.DecodeStringTable(1890);
      this.btActivateOnline.UseVisualStyleBackColor = true;
      this.btActivateOnline.Click += new System.EventHandler(this.OnActivateOnlineButtonClick);
      // 
      // hardwareGroup
      // 
      this.hardwareGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.hardwareGroup.Controls.Add(this.progressBar);
      this.hardwareGroup.Controls.Add(this.lbHardwareStatus);
      this.hardwareGroup.Controls.Add(this.btActivateOnline);
      this.hardwareGroup.Controls.Add(this.btEnterActivationKey);
      this.hardwareGroup.Location = new System.Drawing.Point(13, 275);
      this.hardwareGroup.Margin = new System.Windows.Forms.Padding(2);
      this.hardwareGroup.Name = IntegrityGuard.DecodeStringTable(1918);
      this.hardwareGroup.Padding = new System.Windows.Forms.Padding(2);
      this.hardwareGroup.Size = new System.Drawing.Size(392, 81);
      this.hardwareGroup.TabIndex = 2;
      this.hardwareGroup.TabStop = false;
      this.hardwareGroup.Text = IntegrityGuard.DecodeStringTable(1956);
      // 
      // progressBar
      // 
      this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.progressBar.Location = new System.Drawing.Point(7, 52);
      this.progressBar.Margin = new System.Windows.Forms.Padding(2);
      this.progressBar.MarqueeAnimationSpeed = 50;
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(276, 20);
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      this.progressBar.TabIndex = 4;
      this.progressBar.Visible = false;
      // 
      // detailsGroup
      // 
      this.detailsGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.detailsGroup.Controls.Add(this.tbControl);
      this.detailsGroup.Location = new System.Drawing.Point(13, 98);
      this.detailsGroup.Name = IntegrityGuard.DecodeStringTable(2034);
      this.detailsGroup.Size = new System.Drawing.Size(392, 121);
      this.detailsGroup.TabIndex = 0;
      this.detailsGroup.TabStop = false;
      this.detailsGroup.Text = IntegrityGuard.DecodeStringTable(2070);
      // 
      // ActivationForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(416, 415);
      this.Controls.Add(this.detailsGroup);
      this.Controls.Add(this.licenseGroup);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.hardwareGroup);
      this.Controls.Add(this.linkLabel2);
      this.Controls.Add(this.lbStatus);
      this.Controls.Add(this.linkLabel1);
      this.Font = new System.Drawing.Font(IntegrityGuard.DecodeStringTable(2112), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(2);
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Subscription Manager";
      this.tbControl.ResumeLayout(false);
      this.tbControl.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.licenseGroup.ResumeLayout(false);
      this.licenseGroup.PerformLayout();
      this.hardwareGroup.ResumeLayout(false);
      this.hardwareGroup.PerformLayout();
      this.detailsGroup.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Designer-created controls; the handlers above write only the status labels, the value boxes,
    /// the usage row, the progress bar and the three buttons.
    /// </summary>
    private System.Windows.Forms.TableLayoutPanel tbControl;
    private System.Windows.Forms.TextBox tbExpiration;
    private System.Windows.Forms.Label lbLicensedToLabel;
    private System.Windows.Forms.Label lbExpirationLabel;
    private System.Windows.Forms.TextBox tbLicensedTo;
    private System.Windows.Forms.Label lbLicenseTypeLabel;
    private System.Windows.Forms.TextBox tbLicenseType;
    private System.Windows.Forms.Label lbHardwareIdLabel;
    private System.Windows.Forms.Label lbUsageLabel;
    private System.Windows.Forms.TextBox tbUsage;
    private System.Windows.Forms.TextBox tbHardwareId;
    private System.Windows.Forms.LinkLabel linkLabel1;
    private System.Windows.Forms.Label lbStatus;
    private System.Windows.Forms.LinkLabel linkLabel2;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lbTitle;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label lbLicenseStatus;
    private System.Windows.Forms.Button btActivate;
    private System.Windows.Forms.GroupBox licenseGroup;
    private System.Windows.Forms.Label lbHardwareStatus;
    private System.Windows.Forms.Button btEnterActivationKey;
    private System.Windows.Forms.Button btActivateOnline;
    private System.Windows.Forms.GroupBox hardwareGroup;
    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.GroupBox detailsGroup;
  }
}
