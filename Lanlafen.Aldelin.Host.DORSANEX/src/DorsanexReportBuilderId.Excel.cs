/*
 * Fixed Guid that marks Excel-built entries in the report template registry.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DorsanexReportBuilderId
  {
    public static Guid Excel { get; } = new Guid("D140A14E-A41A-4775-8191-704ACD4DB020");
  }
}
