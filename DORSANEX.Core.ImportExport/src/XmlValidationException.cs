/*
 * Exception for failed XML validation. Its message is the result's error and warning listing, and
 * the result itself is kept privately.
 */
using System;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

public class XmlValidationException : Exception
{
  private readonly XmlValidationResult validationResult;

  public XmlValidationException(XmlValidationResult validationResult)
    : base(validationResult.ToString())
  {
    this.validationResult = validationResult;
  }
}
