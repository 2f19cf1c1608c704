/*
 * Supplies the message, full details, a copy-to-clipboard command and the abort-button visibility
 * for an error window. It is built either from bootstrapper error event arguments or from an
 * exception.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	public class HandleExceptionViewModel
	{

		public string Message { get; private set; }


		public string Details { get; private set; }


		public ICommand CopyCommand { get; private set; }

		public Visibility AbortVisibility { get; set; }

		public HandleExceptionViewModel(ErrorEventArgs args)
		{
			Message = args.ErrorMessage;
			// Each item of the error's data goes on its own line.
			Details = String.Join(Environment.NewLine, args.Data);
			CopyCommand = new RelayCommand(x => {
				Clipboard.SetText(Details);

			});
			AbortVisibility = Visibility.Visible;
		}
		public HandleExceptionViewModel(Exception e)
		{
			Message = e.Message;
			Details = e.ToString();
			CopyCommand = new RelayCommand(x => {
				Clipboard.SetText(Details);

			});
			AbortVisibility = Visibility.Visible;
		}
	}
}
