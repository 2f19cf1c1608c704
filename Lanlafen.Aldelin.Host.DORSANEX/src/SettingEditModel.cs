/*
 * Carries one submitted setting value, matched to its setting by SID.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class SettingEditModel
  {
    public Guid SID { get; set; }

    public object Value { get; set; }
  }
}
