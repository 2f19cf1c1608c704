/*
 * Builds a business exception from a failed HTTP response, keeping its status code and the
 * response body parsed as ExceptionInfo. Creation is asynchronous because the body must be read
 * first, and the private constructor means instances come only from CreateAsync.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Microservice.Middleware;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MicroserviceNotSuccessStatusCodeException : BusinessException
  {
    public HttpStatusCode StatusCode { get; set; }

    public ExceptionInfo ExceptionInfo { get; set; }

    public static async Task<MicroserviceNotSuccessStatusCodeException> CreateAsync(HttpResponseMessage response)
    {
      var content = await response.Content.ReadAsStringAsync();
      // The message gives the status both as a number and by name, for example "HTTP status code:
      // (404) NotFound", followed on the next line by the HttpResponse resource string given the
      // body.
      var message = $"HTTP status code: ({(int)response.StatusCode}) {response.StatusCode}\r\n{ResourceManager.GetString("HttpResponse", content)}";
      ExceptionInfo exceptionInfo;
      try
      {
        exceptionInfo = JsonConvert.DeserializeObject<ExceptionInfo>(content);
      }
      catch (Exception deserializeException)
      {
        exceptionInfo = new ExceptionInfo
        {
          ExceptionMessage = ResourceManager.GetString("ExceptionInfoDeserializationFailed0", deserializeException.Message),
          ExceptionGroup = "DeserializationException",
          ExceptionType = deserializeException.GetType().ToString(),
          StackTrace = deserializeException.StackTrace
        };
      }
      return new MicroserviceNotSuccessStatusCodeException(message, response.StatusCode, exceptionInfo);
    }

    private MicroserviceNotSuccessStatusCodeException(string message, HttpStatusCode statusCode, ExceptionInfo exceptionInfo) : base(message)
    {
      StatusCode = statusCode;
      ExceptionInfo = exceptionInfo;
    }
  }
}
