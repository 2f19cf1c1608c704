/*
 * Holds the host step's web URL list and data-exchange port, seeded from wizard.model.Host when
 * the step is built. The model stores URLs joined by ";", while the screen shows them joined by ";
 * ", so the two delimiters are converted on load and in Apply. ChangeHostUrlCommand opens a dialog
 * that can replace the whole URL list. Apply writes back only after the base class's Apply
 * succeeds, and it zeroes WebPort so the URL list governs the host address.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class HostConfigViewModel : ServiceWithDatabaseAndUserViewModel
  {
    public const string InstallerDelimiter = ";";
    public const string WebAddressDelimiter = "; ";

    private UrlModel[] urls;

    /// <summary>
    /// Used when the model holds no data-exchange port (0).
    /// </summary>
    private ushort dataExchangePort = 45619;

    public HostConfigViewModel(WizardViewModel wizard)
      : base(wizard, wizard.model.Host)
    {
      // With no stored addresses, one HTTP URL on domain "*" using the model's WebPort is assumed;
      // otherwise the stored string is split on ";" and empty pieces are dropped, so "a;;b" yields
      // two entries.
      urls = string.IsNullOrWhiteSpace(wizard.model.Host.WebAddresses)
          ? new[] { new UrlModel { Protocol = WebProtocol.Http, Domain = "*", Port = wizard.model.Host.WebPort } }
          : UrlModel.ParseMany(wizard.model.Host.WebAddresses.Split(new[] { InstallerDelimiter }, StringSplitOptions.RemoveEmptyEntries)).ToArray();

      // Convert.ToUInt16 throws OverflowException for a stored value outside 0 to 65535.
      if (wizard.model.Host.DataExchangePort != 0)
        dataExchangePort = Convert.ToUInt16(wizard.model.Host.DataExchangePort);
    }

    public override string StepTitle
    {
      get { return Strings.Str_Host_Title; } 
    }

    public override string StepDescription
    {
      get { return Strings.Str_Host_Description; }
    }

    public override string DefaultDatabaseName
    {
      get { return "DORSANEX.Host"; }
    }

    public override ushort DefaultPort 
    {
      get { return 80; }
    }

    public ushort DataExchangePort
    {
      get
      {
        return dataExchangePort;
      }
      set
      {
        // An unchanged value raises no notification, so bindings are not refreshed needlessly.
        if (dataExchangePort == value)
          return;

        dataExchangePort = value;
        OnPropertyChanged("DataExchangePort");
      }
    }

    private ICommand changeHostUrlCommand;

    public ICommand ChangeHostUrlCommand
    {
      get
      {
        // Built on first read and reused afterwards.
        return changeHostUrlCommand 
              ?? (changeHostUrlCommand = new RelayCommand(par => ChangeHostUrl()));
      }
    }

    public string UrlsStr
    {
      // Recomputed on every read from each URL's ResultUrl, e.g. two URLs u1 and u2 give "u1; u2".
      get { return string.Join(WebAddressDelimiter, urls.Select(x => x.ResultUrl)); }
    }

    public override bool Apply()
    {
      // When base validation fails, nothing is written to the model.
      if (!base.Apply())
        return false;

      // Turns the display form back into the installer form, e.g. "u1; u2" becomes "u1;u2".
      Wizard.model.Host.WebAddresses = UrlsStr.Replace(WebAddressDelimiter, InstallerDelimiter);
      Wizard.model.Host.DataExchangePort = DataExchangePort;
      Wizard.model.Host.WebPort = 0; // WebAddresses property has higher priority

      return true;
    }

    private void ChangeHostUrl()
    {
      var w = new ChooseHostUrlWindow() { Owner = Wizard.model.View };

      // An empty or missing list falls back to a single HTTP URL on "*" port 80 as the dialog's
      // starting content.
      var defaultUrls = this.urls != null && this.urls.Any()
                ? this.urls
                : new[] { new UrlModel { Protocol = WebProtocol.Http, Domain = "*", Port = 80}};
      var vm = new ChooseHostUrlViewModel(w, defaultUrls);

      // ShowDialog returns a nullable bool; only an explicit true replaces the list, so Cancel or
      // closing the window keeps the current URLs.
      if(vm.View.ShowDialog() == true)
      {
        this.urls = vm.Urls.ToArray();
        // UrlsStr is computed, so the change must be announced by hand for the display to refresh.
        OnPropertyChanged("UrlsStr");
      }
    }

  }
}
