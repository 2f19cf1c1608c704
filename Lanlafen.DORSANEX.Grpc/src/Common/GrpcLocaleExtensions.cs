using System;
using System.Globalization;
using System.Linq;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace Lanlafen.DORSANEX.Grpc.Common
{
    /// <summary>
    /// The caller's culture travels in the accept-language header of each call, as the host's HTTP
    /// calls carry it, so the server answers in the caller's language.
    /// </summary>
    public static class GrpcLocaleExtensions
    {
        private const string LocaleHeader = "accept-language";

        public static ClientInterceptorContext<TRequest, TResponse> WithLocaleHeader<TRequest, TResponse>(this ClientInterceptorContext<TRequest, TResponse> context, CultureInfo culture)
            where TRequest : class
            where TResponse : class
        {
            var headers = new Metadata();
            if (context.Options.Headers != null)
                foreach (var entry in context.Options.Headers.Where(e => e.Key != LocaleHeader))
                    headers.Add(entry);
            headers.Add(LocaleHeader, culture.IetfLanguageTag);
            return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, context.Options.WithHeaders(headers));
        }

        /// <summary>
        /// The culture the caller sent, or null when it sent none or one this machine does not know.
        /// </summary>
        public static CultureInfo GetLocale(this ServerCallContext context)
        {
            var value = context.RequestHeaders?.GetValue(LocaleHeader);
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                return CultureInfo.GetCultureInfo(value);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
