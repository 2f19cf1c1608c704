/*
 * Empty serializable data-contract base class; ProgramRenameSkipConfig derives from it.
 */
using System;
using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [Serializable]
  [DataContract]
  public class ProgramRenameConfigExtension
  {
  }
}
