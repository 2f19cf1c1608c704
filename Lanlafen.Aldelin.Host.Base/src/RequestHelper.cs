/*
 * Extension helpers that wrap data in an ObjectResult whose status code comes from an
 * HttpStatusCode or a plain int, or is 200 OK when none is given; for example,
 * HttpStatusCode.NotFound becomes 404.
 */
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.Base
{
  public static class RequestHelper
  {
    public static ActionResult CreateResponse(this HttpRequest request, HttpStatusCode statusCode, object data)
    {
      return new ObjectResult(data) {StatusCode = (int) statusCode };
    }

    public static ActionResult CreateResponse(this HttpRequest request, int statusCode, object data)
    {
      return new ObjectResult(data) { StatusCode = statusCode };
    }

    public static ActionResult CreateResponse(this HttpRequest request, object data)
    {
      return new ObjectResult(data) { StatusCode = (int) HttpStatusCode.OK };
    }
  }
}
