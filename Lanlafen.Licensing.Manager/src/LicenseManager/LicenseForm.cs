/*
 * Shows the stored licence and lets the user install a company key or activate a hardware licence,
 * either by hand or online. On load and on each refresh message, the form loads the licence
 * through licenseManager. For a valid licence it starts a background online check, which on
 * failure deletes the licence files and redraws the licence as expired. UpdateView always runs
 * UpdateLicenseInfo and then UpdateActivationStatus. Hand-entered keys are screened by length,
 * built into a LicenseInfo by BuildLicense, saved if they pass, and then shown. Online activation
 * runs on a BackgroundWorker, and its result goes through ActivateHardware exactly like a typed
 * key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using App.Licensing2;
using Diagnostics;
using ErrorReporting;
using LicenseValidation;
using Licensing;
using ResourceStrings;
using TextInputDialogs;
using Validation;
using ValidationModels;
using Versioning;
using Lanlafen.Licensing.Manager.Properties;

namespace LicenseManager
{
	/// <summary>
	/// Every load, build, save and delete of licence data goes through the LicenseManager2 passed
	/// in. Apart from its controls, the form keeps only lastRefresh as its own state.
	/// </summary>
	public class LicenseForm : Form
	{
		/// <summary>
		/// This is the window message id that WndProc turns into a refresh; all other messages go
		/// to the base handler.
		/// </summary>
		public const int RefreshMessage = 1031;

		/// <summary>
		/// This is set once in the constructor and used by every handler.
		/// </summary>
		private readonly LicenseManager2 licenseManager;

		/// <summary>
		/// Only OnRefreshRequested sets this. The validation started by OnLoad leaves it unset, so
		/// a refresh message right after load still starts a check.
		/// </summary>
		private DateTime lastRefresh;

		/// <summary>
		/// Dispose(bool) disposes this when it is not null. InitializeComponent does not assign it.
		/// </summary>
		private IContainer components;

		private TableLayoutPanel infoTable;

		private Label licenseTypeLabel;

		private Label usageLabel;

		private Label expirationLabel;

		private Label licensePayloadLabel;

		private TextBox licensePayloadTextBox;

		private LinkLabel compareEditionsLink;

		private Label messageLabel;

		private Label hardwareIdLabel;

		private TextBox licenseTypeTextBox;

		private TextBox expirationTextBox;

		private TextBox usageTextBox;

		private LinkLabel manageSubscriptionsLink;

		private TextBox hardwareIdTextBox;

		private Panel headerPanel;

		private PictureBox headerPictureBox;

		private Label headerLabel;

		private Label companyStatusLabel;

		private Button installKeyButton;

		private GroupBox companyLicenseGroup;

		private Label hardwareStatusLabel;

		private Button activateManuallyButton;

		private Button activateOnlineButton;

		private GroupBox hardwareLicenseGroup;

		private ProgressBar activationProgressBar;

		private GroupBox licenseInfoGroup;

		public LicenseForm(LicenseManager2 licenseManager)
		{
			this.licenseManager = licenseManager;
			InitializeComponent();
		}

		/// <summary>
		/// These are the buttons SetBusy disables and restores. The two links are not listed, so
		/// they stay clickable during online activation.
		/// </summary>
		private IEnumerable<Button> GetActionButtons()
		{
			yield return installKeyButton;
			yield return activateOnlineButton;
			yield return activateManuallyButton;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The view is shown at once, and the background check may update it again when it
			// finishes.
			LicenseInfo license = (LicenseInfo)licenseManager.LoadLicense();
			// For an invalid licence StartValidation returns at once. Otherwise it only queues the
			// worker, so UpdateView below always runs before any online result arrives.
			StartValidation(license);
			UpdateView(license);
		}

		protected override void WndProc(ref Message e)
		{
			if (e.Msg != RefreshMessage)
			{
				base.WndProc(ref e);
				return;
			}
			OnRefreshRequested();
		}

		private void OnRefreshRequested()
		{
			DateTime now = DateTime.Now;
			TimeSpan elapsed = now - lastRefresh;
			// Refreshes are throttled to one validation per second; extra messages inside that
			// window only restore and activate the form. lastRefresh starts at DateTime.MinValue,
			// so the first message always validates.
			if (elapsed.TotalSeconds >= 1d)
			{
				lastRefresh = now;
				// The licence is reloaded, but UpdateView is not called here. The display changes
				// only if the online check fails.
				StartValidation((LicenseInfo)licenseManager.LoadLicense());
			}
			if (WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
			}
			// The form is brought to the front whether or not a check was started.
			Activate();
		}

		private void StartValidation(LicenseInfo license)
		{
			// Only licences that are already valid are checked online.
			if (!license.IsValid)
			{
				return;
			}
			// Type-0 licences are checked without a key.
			string key = license.LicenseType == 0 ? null : (string)licenseManager.ReadLicenseText();
			// For a type-0 licence the key is null. Expiry, app version and hardware id are sent
			// either way.
			LicenseVersionInfo versionInfo = new LicenseVersionInfo(key, license.ExpirationDate, (string)licenseManager.AppVersion, (string)licenseManager.HardwareId);
			// Each call creates its own worker. Two refreshes more than a second apart can have
			// two checks running, and each disposes itself when it completes.
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += CheckValidity;
			// BackgroundWorker raises this on the thread that started it, the UI thread here, so
			// the form can be updated directly.
			worker.RunWorkerCompleted += (sender, args) =>
			{
				worker.Dispose();
				// If CheckValidity threw, reading args.Result raises a TargetInvocationException
				// here on the UI thread.
				LicenseValidationResult result = (LicenseValidationResult)args.Result;
				if (result.IsValid == false)
				{
					// A failed online check removes the stored licence files and shows the licence
					// as expired.
					licenseManager.DeleteLicenseFiles();
					// Only the LicenseInfo captured by this closure is changed. The licence is not
					// reloaded, so the view shows the cleared flag rather than re-reading the
					// deleted files.
					license.IsNotExpired = false;
					UpdateView(license);
				}
			};
			worker.RunWorkerAsync(versionInfo);
		}

		private void UpdateLicenseInfo(LicenseInfo license)
		{
			// Days are counted against today's UTC date and truncated toward zero. An expiry 10.5
			// days ahead gives 10, and an expiry 0.5 days ahead gives 0, which counts as expired
			// below.
			TimeSpan remaining = license.ExpirationDate.Subtract(DateTime.UtcNow.Date);
			// The cast also truncates negative values. An expiry 0.5 days past gives 0 and 1.5
			// days past gives -1, and both count as expired.
			int daysLeft = (int)remaining.TotalDays;
			ShowText(licenseTypeTextBox, license.LicenseType.ToString());
			ShowText(licensePayloadTextBox, license.LicensePayload);
			ShowText(expirationTextBox, license.ExpirationDate.Date.ToLongDateString());
			ShowText(hardwareIdTextBox, licenseManager.HardwareId);
			// DarkRed is the default colour. Only a non-trial valid licence with 30 or more days
			// left switches to RoyalBlue.
			messageLabel.ForeColor = Color.DarkRed;
			if (license.LicenseType == 0)
			{
				usageLabel.Visible = true;
				usageTextBox.Visible = true;
				// Trial licences always get the day-count message here, even when many days
				// remain; the checks at the end may replace it.
				messageLabel.Text = string.Format(Resources.YourTrialLicenseIsAboutExpireInXDays, daysLeft);
				usageTextBox.Text = string.Format(Resources.XOfY, license.LicenseVersion, license.MaxNodes);
			}
			else
			{
				usageLabel.Visible = false;
				usageTextBox.Visible = false;
				if (license.IsValid)
				{
					// For example, 30 days left shows the valid message in blue, while 29 shows
					// the about-to-expire text with 29 in dark red.
					if (daysLeft >= 30)
					{
						messageLabel.ForeColor = Color.RoyalBlue;
						messageLabel.Text = Resources.YourSubscriptionIsValid;
					}
					else
					{
						messageLabel.Text = string.Format(Resources.YourSubscriptionIsAboutToExpireInXDays, daysLeft);
					}
				}
				else if (license.IsHardwareBound && license.IsNotExpired)
				{
					messageLabel.Text = Resources.YourLicenseIsInvalidPleaseContactUs;
				}
				else if (license.IsHardwareBound)
				{
					messageLabel.Text = Resources.YourHardwareLicenseIsInvalidAcquireItOrContactUs;
				}
				else
				{
					messageLabel.Text = Resources.HardwareLicenseIsNotFoundAcquireItOrContactUs;
				}
			}
			// This check runs after all the messages above and overrides them. Expiry wins over
			// every other message, and the outdated-version text applies only to unexpired trials.
			if (daysLeft <= 0)
			{
				messageLabel.Text = license.LicenseType == 0 ? Resources.YourTrialIsExpiredPleaseAcquireCommercialLicense : Resources.YourSubscriptionExpired;
			}
			else if (license.LicenseType == 0 && !license.IsSignatureValid)
			{
				messageLabel.Text = Resources.TheVersionIsOutdated;
			}
		}

		private void OnCompareEditionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenUrl(Resources.CompareEditionsUrl);
		}

		private void OnManageSubscriptionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenUrl(Resources.ManageSubscriptionsUrl);
		}

		/// <summary>
		/// For example, a non-trial licence with a valid signature that is hardware bound but
		/// expired shows Activated and KeyIsInvalid, with both activation buttons left enabled.
		/// </summary>
		private void UpdateActivationStatus(LicenseInfo license)
		{
			// The buttons are enabled first so that the early returns which do not disable them
			// leave them usable.
			SetActivationButtonsEnabled(true);
			// Trial licences and licences with a bad signature cannot be hardware-activated.
			if (!license.IsSignatureValid || license.LicenseType == 0)
			{
				companyStatusLabel.Text = Resources.StatusNotInstalled;
				hardwareStatusLabel.Text = Resources.StatusNotActivated;
				SetActivationButtonsEnabled(false);
				return;
			}
			companyStatusLabel.Text = Resources.StatusActivated;
			if (!license.IsHardwareBound)
			{
				hardwareStatusLabel.Text = Resources.StatusNotActivated;
				return;
			}
			if (!license.IsNotExpired)
			{
				hardwareStatusLabel.Text = Resources.StatusKeyIsInvalid;
				return;
			}
			hardwareStatusLabel.Text = Resources.StatusActivated;
			// Once the hardware licence is activated, both activation buttons stay disabled.
			SetActivationButtonsEnabled(false);
		}

		private void OnInstallKeyClick(object sender, EventArgs e)
		{
			// A null key means the dialog was not confirmed with OK.
			string key = AskForKey(false);
			if (key != null && ValidateCompanyKey(key))
			{
				InstallKey(key);
			}
		}

		private void OnActivateOnlineClick(object sender, EventArgs e)
		{
			// SetBusy(true) saves each button's Enabled state in its Tag. OnActivationCompleted
			// calls SetBusy(false) to put them back.
			SetBusy(true);
			string key = (string)licenseManager.ReadLicenseText();
			string hardwareId = (string)licenseManager.HardwareId;
			// The report carries the installed licence text and this machine's hardware id.
			MachineReport report = new MachineReport(key, hardwareId);
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += RequestHardwareLicense;
			worker.RunWorkerCompleted += OnActivationCompleted;
			worker.RunWorkerAsync(report);
		}

		private void OnActivateManuallyClick(object sender, EventArgs e)
		{
			string key = AskForKey(true);
			if (key != null && ValidateHardwareKey(key, licenseManager.HardwareId))
			{
				ActivateHardware(key);
			}
		}

		private string AskForKey(bool hardware)
		{
			TextInputDialog dialog = new TextInputDialog(hardware);
			DialogResult result = dialog.ShowDialog(this);
			// Any result other than OK, including closing the dialog, returns null.
			if (result != DialogResult.OK)
			{
				return null;
			}
			return (string)dialog.GetText();
		}

		private void InstallKey(string key)
		{
			// No hardware key is passed, so the licence is built from the company key alone.
			LicenseInfo license = (LicenseInfo)licenseManager.BuildLicense(key, null);
			if (!license.IsSignatureValid)
			{
				ShowValidationError(license.HardwareId);
			}
			else if (license.LicenseType != 0)
			{
				// A licence of type 0 is shown but never saved, even when its signature is valid.
				licenseManager.SaveLicenseFile(key);
			}
			// The view is updated on every path, so a rejected key's details also appear on
			// screen.
			UpdateView(license);
		}

		private void ActivateHardware(string hardwareKey)
		{
			string key = (string)licenseManager.ReadLicenseText();
			// The licence is built from the stored company licence plus the new hardware key. The
			// hardware key is saved only when that licence is not expired.
			LicenseInfo license = (LicenseInfo)licenseManager.BuildLicense(key, hardwareKey);
			if (!license.IsNotExpired)
			{
				ShowValidationError(license.HardwareId);
			}
			else
			{
				licenseManager.SaveHardwareLicense(hardwareKey);
			}
			UpdateView(license);
		}

		private static bool ValidateCompanyKey(string key)
		{
			// Company keys must be at least 2000 characters long. For example, a 1999-character
			// key shows LooksLikeNotCompanyLicense and returns false.
			if (key.Length >= 2000)
			{
				return true;
			}
			ShowValidationError(Resources.LooksLikeNotCompanyLicense);
			return false;
		}

		private static bool ValidateHardwareKey(string key, object hardwareId)
		{
			// Keys of exactly 2000 characters pass both this check and the company-key check.
			if (key.Length <= 2000)
			{
				return true;
			}
			// hardwareId is inserted as the format argument of the message.
			ShowValidationError(string.Format(Resources.LooksLikeNotHardwareLicense, hardwareId));
			return false;
		}

		private void SetBusy(bool busy)
		{
			// The marquee bar is visible only while busy.
			activationProgressBar.Visible = busy;
			if (busy)
			{
				foreach (Button button in GetActionButtons())
				{
					// Tag holds each button's state from before the busy period. SetBusy(false)
					// casts Tag back to bool, so it must follow a SetBusy(true).
					button.Tag = button.Enabled;
					button.Enabled = false;
				}
			}
			else
			{
				foreach (Button button in GetActionButtons())
				{
					button.Enabled = (bool)button.Tag;
				}
			}
		}

		private void UpdateView(LicenseInfo license)
		{
			UpdateLicenseInfo(license);
			UpdateActivationStatus(license);
		}

		/// <summary>
		/// installKeyButton is not touched here, so it stays enabled in every state
		/// UpdateActivationStatus sets.
		/// </summary>
		private void SetActivationButtonsEnabled(bool enabled)
		{
			activateOnlineButton.Enabled = enabled;
			activateManuallyButton.Enabled = enabled;
		}

		/// <summary>
		/// The box shows only an OK button with the Hand icon, and it blocks the calling thread
		/// until it is closed.
		/// </summary>
		private static void ShowValidationError(object message)
		{
			MessageBox.Show((string)message, Resources.ValidationError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private static void OpenUrl(string url)
		{
			// The shell launch runs on the thread pool so the UI thread does not wait for it.
			ThreadPool.QueueUserWorkItem(state =>
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(url);
				// With UseShellExecute set, the shell opens the URL in its default handler instead
				// of treating it as an executable path.
				startInfo.UseShellExecute = true;
				Process.Start(startInfo);
			});
		}

		private static void ShowText(TextBoxBase box, object text)
		{
			box.Text = (string)text;
			// The selection is cleared and the caret set to the start, so long values show from
			// the beginning.
			box.Select(0, 0);
		}

		/// <summary>
		/// This runs on the worker thread and must not touch any control.
		/// </summary>
		private static void CheckValidity(object sender, DoWorkEventArgs e)
		{
			// OnRunWorkerCompleted in StartValidation casts this result to
			// LicenseValidationResult.
			e.Result = LicenseServiceHelper.CheckLicenseValidity((LicenseVersionInfo)e.Argument);
		}

		private static void RequestHardwareLicense(object sender, DoWorkEventArgs e)
		{
			MachineReport report = (MachineReport)e.Argument;
			// OnActivationCompleted reads this result first as ErrorBase and then as
			// ValidationError2.
			e.Result = LicenseServiceHelper.RequestHardwareLicense(report);
		}

		private void OnActivationCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The buttons are restored before the result is inspected, so they come back on errors
			// too.
			SetBusy(false);
			object result = e.Result;
			// If RequestHardwareLicense threw, reading e.Result rethrows here, after the buttons
			// have already been restored.
			if (((ErrorBase)result).HasError)
			{
				MessageBox.Show((string)((ErrorBase)result).ErrorText, Resources.InternetActivationError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// A hardware licence received online goes through the same checks as one entered by
			// hand.
			ActivateHardware((string)((ValidationError2)result).ReadCode());
		}

		/// <summary>
		/// components is disposed only on an explicit Dispose call, not on the finalizer path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: a docked header, the info group with a five-row table split 40/60,
		/// the company and hardware groups, and two links. Layout is suspended while controls are
		/// added, and the progress bar starts hidden. Names, texts, fonts and the header image key
		/// come from StringTable.Get.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenseForm));
			infoTable = new TableLayoutPanel();
			expirationTextBox = new TextBox();
			licensePayloadLabel = new Label();
			expirationLabel = new Label();
			licensePayloadTextBox = new TextBox();
			licenseTypeLabel = new Label();
			licenseTypeTextBox = new TextBox();
			hardwareIdLabel = new Label();
			usageLabel = new Label();
			usageTextBox = new TextBox();
			hardwareIdTextBox = new TextBox();
			compareEditionsLink = new LinkLabel();
			messageLabel = new Label();
			manageSubscriptionsLink = new LinkLabel();
			headerPanel = new Panel();
			headerLabel = new Label();
			headerPictureBox = new PictureBox();
			companyStatusLabel = new Label();
			installKeyButton = new Button();
			companyLicenseGroup = new GroupBox();
			hardwareStatusLabel = new Label();
			activateManuallyButton = new Button();
			activateOnlineButton = new Button();
			hardwareLicenseGroup = new GroupBox();
			activationProgressBar = new ProgressBar();
			licenseInfoGroup = new GroupBox();
			infoTable.SuspendLayout();
			headerPanel.SuspendLayout();
			((ISupportInitialize)headerPictureBox).BeginInit();
			companyLicenseGroup.SuspendLayout();
			hardwareLicenseGroup.SuspendLayout();
			licenseInfoGroup.SuspendLayout();
			SuspendLayout();
			infoTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			infoTable.ColumnCount = 2;
			infoTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
			infoTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
			infoTable.Controls.Add(expirationTextBox, 1, 2);
			infoTable.Controls.Add(licensePayloadLabel, 0, 1);
			infoTable.Controls.Add(expirationLabel, 0, 2);
			infoTable.Controls.Add(licensePayloadTextBox, 1, 1);
			infoTable.Controls.Add(licenseTypeLabel, 0, 0);
			infoTable.Controls.Add(licenseTypeTextBox, 1, 0);
			infoTable.Controls.Add(hardwareIdLabel, 0, 3);
			infoTable.Controls.Add(usageLabel, 0, 4);
			infoTable.Controls.Add(usageTextBox, 1, 4);
			infoTable.Controls.Add(hardwareIdTextBox, 1, 3);
			infoTable.Location = new Point(7, 19);
			infoTable.Margin = new Padding(8);
			infoTable.Name = StringTable.Get(1676);
			infoTable.Padding = new Padding(2);
			infoTable.RowCount = 5;
			infoTable.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
			infoTable.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
			infoTable.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
			infoTable.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
			infoTable.RowStyles.Add(new RowStyle(SizeType.Percent, 20f));
			infoTable.Size = new Size(378, 97);
			infoTable.TabIndex = 0;
			expirationTextBox.BorderStyle = BorderStyle.None;
			expirationTextBox.ForeColor = SystemColors.ControlText;
			expirationTextBox.Location = new Point(151, 38);
			expirationTextBox.Margin = new Padding(0);
			expirationTextBox.Name = StringTable.Get(1714);
			expirationTextBox.ReadOnly = true;
			expirationTextBox.Size = new Size(225, 14);
			expirationTextBox.TabIndex = 3;
			expirationTextBox.Text = StringTable.Get(1742);
			licensePayloadLabel.AutoSize = true;
			licensePayloadLabel.ForeColor = SystemColors.ControlText;
			licensePayloadLabel.Location = new Point(2, 20);
			licensePayloadLabel.Margin = new Padding(0);
			licensePayloadLabel.Name = StringTable.Get(1766);
			licensePayloadLabel.Size = new Size(52, 13);
			licensePayloadLabel.TabIndex = 1;
			licensePayloadLabel.Text = StringTable.Get(1796);
			licensePayloadLabel.TextAlign = ContentAlignment.MiddleLeft;
			expirationLabel.AutoSize = true;
			expirationLabel.ForeColor = SystemColors.ControlText;
			expirationLabel.Location = new Point(2, 38);
			expirationLabel.Margin = new Padding(0);
			expirationLabel.Name = StringTable.Get(1818);
			expirationLabel.Size = new Size(122, 13);
			expirationLabel.TabIndex = 4;
			expirationLabel.Text = StringTable.Get(1848);
			expirationLabel.TextAlign = ContentAlignment.MiddleLeft;
			licensePayloadTextBox.BorderStyle = BorderStyle.None;
			licensePayloadTextBox.ForeColor = SystemColors.ControlText;
			licensePayloadTextBox.Location = new Point(151, 20);
			licensePayloadTextBox.Margin = new Padding(0);
			licensePayloadTextBox.Name = StringTable.Get(1900);
			licensePayloadTextBox.ReadOnly = true;
			licensePayloadTextBox.Size = new Size(225, 14);
			licensePayloadTextBox.TabIndex = 1;
			licensePayloadTextBox.Text = StringTable.Get(1928);
			licenseTypeLabel.AutoSize = true;
			licenseTypeLabel.ForeColor = SystemColors.ControlText;
			licenseTypeLabel.Location = new Point(2, 2);
			licenseTypeLabel.Margin = new Padding(0);
			licenseTypeLabel.Name = StringTable.Get(1938);
			licenseTypeLabel.Size = new Size(71, 13);
			licenseTypeLabel.TabIndex = 0;
			licenseTypeLabel.Text = StringTable.Get(1974);
			licenseTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
			licenseTypeTextBox.BorderStyle = BorderStyle.None;
			licenseTypeTextBox.ForeColor = SystemColors.ControlText;
			licenseTypeTextBox.Location = new Point(151, 2);
			licenseTypeTextBox.Margin = new Padding(0);
			licenseTypeTextBox.Name = StringTable.Get(2004);
			licenseTypeTextBox.ReadOnly = true;
			licenseTypeTextBox.Size = new Size(225, 14);
			licenseTypeTextBox.TabIndex = 0;
			licenseTypeTextBox.Text = StringTable.Get(2038);
			hardwareIdLabel.AutoSize = true;
			hardwareIdLabel.ForeColor = SystemColors.ControlText;
			hardwareIdLabel.Location = new Point(2, 56);
			hardwareIdLabel.Margin = new Padding(0);
			hardwareIdLabel.Name = StringTable.Get(2052);
			hardwareIdLabel.Size = new Size(72, 13);
			hardwareIdLabel.TabIndex = 7;
			hardwareIdLabel.Text = StringTable.Get(2086);
			hardwareIdLabel.TextAlign = ContentAlignment.MiddleLeft;
			usageLabel.AutoSize = true;
			usageLabel.ForeColor = SystemColors.ControlText;
			usageLabel.Location = new Point(2, 74);
			usageLabel.Margin = new Padding(0);
			usageLabel.Name = StringTable.Get(2114);
			usageLabel.Size = new Size(57, 13);
			usageLabel.TabIndex = 5;
			usageLabel.Text = StringTable.Get(2146);
			usageLabel.TextAlign = ContentAlignment.MiddleLeft;
			usageTextBox.BorderStyle = BorderStyle.None;
			usageTextBox.ForeColor = SystemColors.ControlText;
			usageTextBox.Location = new Point(151, 74);
			usageTextBox.Margin = new Padding(0);
			usageTextBox.Name = StringTable.Get(2172);
			usageTextBox.ReadOnly = true;
			usageTextBox.Size = new Size(225, 14);
			usageTextBox.TabIndex = 5;
			usageTextBox.Text = StringTable.Get(2202);
			hardwareIdTextBox.BorderStyle = BorderStyle.None;
			hardwareIdTextBox.ForeColor = SystemColors.ControlText;
			hardwareIdTextBox.Location = new Point(151, 56);
			hardwareIdTextBox.Margin = new Padding(0);
			hardwareIdTextBox.Name = StringTable.Get(2222);
			hardwareIdTextBox.ReadOnly = true;
			hardwareIdTextBox.Size = new Size(225, 14);
			hardwareIdTextBox.TabIndex = 4;
			hardwareIdTextBox.Text = StringTable.Get(2254);
			compareEditionsLink.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			compareEditionsLink.AutoSize = true;
			compareEditionsLink.LinkColor = Color.RoyalBlue;
			compareEditionsLink.Location = new Point(106, 367);
			compareEditionsLink.Margin = new Padding(2, 0, 2, 0);
			compareEditionsLink.Name = StringTable.Get(2306);
			compareEditionsLink.Size = new Size(216, 13);
			compareEditionsLink.TabIndex = 3;
			compareEditionsLink.TabStop = true;
			compareEditionsLink.Text = StringTable.Get(2348);
			compareEditionsLink.LinkClicked += OnCompareEditionsLinkClicked;
			messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			messageLabel.ForeColor = Color.DarkRed;
			messageLabel.Location = new Point(15, 63);
			messageLabel.Margin = new Padding(2, 0, 2, 0);
			messageLabel.Name = StringTable.Get(2436);
			messageLabel.Size = new Size(388, 32);
			messageLabel.TabIndex = 6;
			messageLabel.Text = StringTable.Get(2476);
			manageSubscriptionsLink.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			manageSubscriptionsLink.AutoSize = true;
			manageSubscriptionsLink.LinkColor = Color.RoyalBlue;
			manageSubscriptionsLink.Location = new Point(101, 390);
			manageSubscriptionsLink.Margin = new Padding(2, 0, 2, 0);
			manageSubscriptionsLink.Name = StringTable.Get(2578);
			manageSubscriptionsLink.Size = new Size(228, 13);
			manageSubscriptionsLink.TabIndex = 4;
			manageSubscriptionsLink.TabStop = true;
			manageSubscriptionsLink.Text = StringTable.Get(2628);
			manageSubscriptionsLink.LinkClicked += OnManageSubscriptionsLinkClicked;
			headerPanel.BackColor = SystemColors.ControlLightLight;
			headerPanel.Controls.Add(headerLabel);
			headerPanel.Controls.Add(headerPictureBox);
			headerPanel.Dock = DockStyle.Top;
			headerPanel.Location = new Point(0, 0);
			headerPanel.Name = StringTable.Get(2720);
			headerPanel.Size = new Size(416, 48);
			headerPanel.TabIndex = 11;
			headerLabel.AutoSize = true;
			headerLabel.Font = new Font(StringTable.Get(2746), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			headerLabel.Location = new Point(15, 18);
			headerLabel.Name = StringTable.Get(2762);
			headerLabel.Size = new Size(197, 13);
			headerLabel.TabIndex = 1;
			headerLabel.Text = StringTable.Get(2784);
			headerPictureBox.Dock = DockStyle.Right;
			headerPictureBox.Image = (Image)resources.GetObject(StringTable.Get(2850));
			headerPictureBox.Location = new Point(368, 0);
			headerPictureBox.Name = StringTable.Get(2888);
			headerPictureBox.Size = new Size(48, 48);
			headerPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			headerPictureBox.TabIndex = 0;
			headerPictureBox.TabStop = false;
			companyStatusLabel.AutoSize = true;
			companyStatusLabel.Location = new Point(10, 21);
			companyStatusLabel.Margin = new Padding(2, 0, 2, 0);
			companyStatusLabel.Name = StringTable.Get(2914);
			companyStatusLabel.Size = new Size(108, 13);
			companyStatusLabel.TabIndex = 2;
			companyStatusLabel.Text = StringTable.Get(2960);
			installKeyButton.Location = new Point(293, 13);
			installKeyButton.Margin = new Padding(8);
			installKeyButton.Name = StringTable.Get(3008);
			installKeyButton.Size = new Size(94, 28);
			installKeyButton.TabIndex = 0;
			installKeyButton.Text = StringTable.Get(3058);
			installKeyButton.UseVisualStyleBackColor = true;
			installKeyButton.Click += OnInstallKeyClick;
			companyLicenseGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			companyLicenseGroup.Controls.Add(companyStatusLabel);
			companyLicenseGroup.Controls.Add(installKeyButton);
			companyLicenseGroup.Location = new Point(13, 224);
			companyLicenseGroup.Margin = new Padding(2);
			companyLicenseGroup.Name = StringTable.Get(3082);
			companyLicenseGroup.Padding = new Padding(2);
			companyLicenseGroup.Size = new Size(392, 47);
			companyLicenseGroup.TabIndex = 1;
			companyLicenseGroup.TabStop = false;
			companyLicenseGroup.Text = StringTable.Get(3116);
			hardwareStatusLabel.AutoSize = true;
			hardwareStatusLabel.Location = new Point(9, 23);
			hardwareStatusLabel.Margin = new Padding(2, 0, 2, 0);
			hardwareStatusLabel.Name = StringTable.Get(3142);
			hardwareStatusLabel.Size = new Size(114, 13);
			hardwareStatusLabel.TabIndex = 3;
			hardwareStatusLabel.Text = StringTable.Get(3192);
			activateManuallyButton.Location = new Point(293, 48);
			activateManuallyButton.Margin = new Padding(2);
			activateManuallyButton.Name = StringTable.Get(3240);
			activateManuallyButton.Size = new Size(92, 28);
			activateManuallyButton.TabIndex = 0;
			activateManuallyButton.Text = StringTable.Get(3288);
			activateManuallyButton.UseVisualStyleBackColor = true;
			activateManuallyButton.Click += OnActivateManuallyClick;
			activateOnlineButton.Location = new Point(293, 15);
			activateOnlineButton.Margin = new Padding(8);
			activateOnlineButton.Name = StringTable.Get(3314);
			activateOnlineButton.Size = new Size(92, 28);
			activateOnlineButton.TabIndex = 1;
			activateOnlineButton.Text = StringTable.Get(3368);
			activateOnlineButton.UseVisualStyleBackColor = true;
			activateOnlineButton.Click += OnActivateOnlineClick;
			hardwareLicenseGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			hardwareLicenseGroup.Controls.Add(activationProgressBar);
			hardwareLicenseGroup.Controls.Add(hardwareStatusLabel);
			hardwareLicenseGroup.Controls.Add(activateOnlineButton);
			hardwareLicenseGroup.Controls.Add(activateManuallyButton);
			hardwareLicenseGroup.Location = new Point(13, 275);
			hardwareLicenseGroup.Margin = new Padding(2);
			hardwareLicenseGroup.Name = StringTable.Get(3396);
			hardwareLicenseGroup.Padding = new Padding(2);
			hardwareLicenseGroup.Size = new Size(392, 81);
			hardwareLicenseGroup.TabIndex = 2;
			hardwareLicenseGroup.TabStop = false;
			hardwareLicenseGroup.Text = StringTable.Get(3434);
			activationProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			activationProgressBar.Location = new Point(7, 52);
			activationProgressBar.Margin = new Padding(2);
			activationProgressBar.MarqueeAnimationSpeed = 50;
			activationProgressBar.Name = StringTable.Get(3486);
			activationProgressBar.Size = new Size(276, 20);
			activationProgressBar.Style = ProgressBarStyle.Marquee;
			activationProgressBar.TabIndex = 4;
			activationProgressBar.Visible = false;
			licenseInfoGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			licenseInfoGroup.Controls.Add(infoTable);
			licenseInfoGroup.Location = new Point(13, 98);
			licenseInfoGroup.Name = StringTable.Get(3512);
			licenseInfoGroup.Size = new Size(392, 121);
			licenseInfoGroup.TabIndex = 0;
			licenseInfoGroup.TabStop = false;
			licenseInfoGroup.Text = StringTable.Get(3548);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(416, 415);
			Controls.Add(licenseInfoGroup);
			Controls.Add(companyLicenseGroup);
			Controls.Add(headerPanel);
			Controls.Add(hardwareLicenseGroup);
			Controls.Add(manageSubscriptionsLink);
			Controls.Add(messageLabel);
			Controls.Add(compareEditionsLink);
			Font = new Font(StringTable.Get(3590), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)resources.GetObject(StringTable.Get(3606));
			Margin = new Padding(2);
			MaximizeBox = false;
			Name = StringTable.Get(3630);
			StartPosition = FormStartPosition.CenterScreen;
			Text = StringTable.Get(3650);
			infoTable.ResumeLayout(false);
			infoTable.PerformLayout();
			headerPanel.ResumeLayout(false);
			headerPanel.PerformLayout();
			((ISupportInitialize)headerPictureBox).EndInit();
			companyLicenseGroup.ResumeLayout(false);
			companyLicenseGroup.PerformLayout();
			hardwareLicenseGroup.ResumeLayout(false);
			hardwareLicenseGroup.PerformLayout();
			licenseInfoGroup.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
