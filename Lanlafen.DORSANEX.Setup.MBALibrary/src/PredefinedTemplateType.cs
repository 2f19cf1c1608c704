/*
 * A flags enum with single-bit values, so EnterpriseStructPath | UsersPath gives 5.
 */
using System;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  [Flags]
  public enum PredefinedTemplateType
  {
    None = 0,
    EnterpriseStructPath = 1,
    ProductivePath = 2,
    UsersPath = 4
  }

}
