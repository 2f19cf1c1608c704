/*
 * Memberless data-contract subclass of ProgramRenameConfigExtension, so it serializes no fields of
 * its own.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [Serializable]
  [DataContract]
  public class ProgramRenameSkipConfig : ProgramRenameConfigExtension
  {
  }
}
