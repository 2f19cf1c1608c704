/*
 * A token that adds itself to HTTP requests and reports whether it is active at a given time.
 */
using Lanlafen.DORSANEX.Contracts;
using System;
using System.Net.Http;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface IToken
	{
		void AddToRequest(HttpRequestMessage message);
		bool IsActive(DateTime now);
	}
}
