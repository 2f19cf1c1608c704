/*
 * Serial connection kinds; plain Serial is zero and the default, and MoxaSerial is 1.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum SerialConnectionType
{
  Serial,
  MoxaSerial,
  
}
