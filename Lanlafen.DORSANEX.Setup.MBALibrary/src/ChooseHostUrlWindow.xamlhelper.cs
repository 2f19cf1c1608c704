/*
 * Models one listening URL as protocol, domain and port. It composes the URL to text, parses it
 * back from the same form, and compares entries by value so that lists can drop duplicates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	public class UrlModel : INotifyPropertyChanged
	{
		private ushort port;
		public ushort Port
		{
			get => port;
			set
			{
				if (value == port) return;
				port = value;
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		private string domain;
		public string Domain
		{
			get => domain;
			set
			{
				// Spaces are stripped and an empty or null domain becomes "*", so Domain is never
				// null or empty once it has been assigned.
				value = value?.Replace(" ", "");
				if (string.IsNullOrEmpty(value))
					value = "*";
				if (value == domain) return;
				domain = value;
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		private WebProtocol protocol;
		public WebProtocol Protocol
		{
			get => protocol;
			set
			{
				if (value == protocol) return;
				protocol = value;
				OnPropertyChanged(nameof(ResultUrl));
			}
		}

		public string ResultUrl => $"{Protocol.ToString().ToLower()}://{Domain}:{Port}";

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public override bool Equals(object obj)
		{
			// Two entries are equal when port, domain and protocol all match; the hash below mixes
			// the same three fields.
			if (!(obj is UrlModel url)) return false;
			return url.Port == this.Port && url.Domain == this.Domain && url.Protocol == this.Protocol;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = port.GetHashCode();
				hashCode = (hashCode * 397) ^ (domain != null ? domain.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (int)protocol;
				return hashCode;
			}
		}

		public static UrlModel Parse(string urlModelStr)
		{
			string[] array = urlModelStr.Split(new []{"://", ":"}, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length == 3 && Enum.TryParse(array[0], true, out WebProtocol protocol) &&
				ushort.TryParse(array[2], out ushort port))
			{
				return new UrlModel() {Protocol = protocol, Domain = array[1], Port = port };
			}
			return null;
		}

		public static IEnumerable<UrlModel> ParseMany(string[] urlModelStrings)
		{
			// Skips strings that Parse rejects instead of failing.
			foreach (string urlModel in urlModelStrings)
			{
				UrlModel urlModelParse = Parse(urlModel);
				if (urlModelParse != null) yield return urlModelParse;
			}
		}
	}
}
