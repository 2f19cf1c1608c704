/*
 * Plain data holder describing a certificate: where it is stored, its subject and name, its
 * validity window and its thumbprint.
 */
using System;

namespace Lanlafen.DORSANEX.Contracts;

public class CertificateInfo
{
  public string StoreName { get; set; }

  public string StoreLocation { get; set; }

  public string Subject { get; set; }

  public string Name { get; set; }

  public DateTime StartDateTime { get; set; }

  public DateTime EndDateTime { get; set; }

  public StoreType StoreType { get; set; }

  public string StorePath { get; set; }

  public string Thumbprint { get; set; }
}
