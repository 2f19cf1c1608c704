/*
 * Backs the dialog that adds or edits one host URL, and shows the composed ResultUrl as the
 * protocol, domain or port changes. Choosing a protocol resets the port to that protocol's
 * default: 80 for Http and 443 otherwise.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	internal class AddOrEditHostUrlViewModel : PropertyNotifyBase
	{
		private const ushort DefaultHttpPort = 80;
		private const ushort DefaultHttpsPort = 443;
		internal readonly AddOrEditHostUrlWindow View;

		#region Bind properties

		public string DefaultHttpPortIsStr => string.Format(Strings.Str_DefaultIs, DefaultHttpPort);
		public string DefaultHttpsPortIsStr => string.Format(Strings.Str_DefaultIs, DefaultHttpsPort);

		private WebProtocol protocol;
		public WebProtocol Protocol
		{
			get => protocol;
			set
			{
				if (value == protocol) return;
				protocol = value;
				Port = protocol == WebProtocol.Http ? DefaultHttpPort : DefaultHttpsPort;
				OnPropertyChanged(nameof(Protocol));
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		private string domain;
		public string Domain
		{
			get => domain;
			set
			{
				if (value == domain) return;
				domain = value;
				OnPropertyChanged(nameof(Domain));
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		private ushort port;
		public ushort Port
		{
			get => port;
			set
			{
				if (value == port) return;
				port = value;
				OnPropertyChanged(nameof(Port));
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		public string ResultUrl => $"{Protocol.ToString().ToLower()}://{Domain}:{Port}";

		private ICommand chooseResultUrl;

		public ICommand ChooseResultUrl => chooseResultUrl ?? (chooseResultUrl = new RelayCommand(x =>
			{
				View.DialogResult = true;
				View.Close();
			},
			x =>
			{
				return true;
			}));

		#endregion //Bind properties

		public AddOrEditHostUrlViewModel(AddOrEditHostUrlWindow hostUrlWindow)
		{
			View = hostUrlWindow;
			View.DataContext = this;
			// The protocol field still holds its default value here, so the starting port is that
			// protocol's default.
			Port = protocol == WebProtocol.Http ? DefaultHttpPort : DefaultHttpsPort;
		}

		public AddOrEditHostUrlViewModel(AddOrEditHostUrlWindow hostUrlWindow, UrlModel url) : this(hostUrlWindow)
		{
			// Order matters: the Protocol setter overwrites Port with a default, so the stored
			// port is assigned last to survive it. If the protocol equals the current one, the
			// setter returns early and Port is still set from the url.
			Protocol = url.Protocol;
			Domain = url.Domain;
			Port = url.Port;
		}
	}
}
