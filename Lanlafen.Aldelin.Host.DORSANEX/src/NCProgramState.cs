/*
 * Immutable value that pairs an NC program number with its name and compares by value: instances
 * are equal when the number and the name both match, with names compared ordinally and
 * case-sensitively. The operators go through object.Equals, so two nulls compare equal and null
 * never equals an instance.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class NCProgramState: IEquatable<NCProgramState>
  {
    public int Number { get; private set; }
    public string ProgramName { get; private set; }

    public bool Equals(NCProgramState other)
    {
      if (ReferenceEquals(null, other))
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Number == other.Number && string.Equals(ProgramName, other.ProgramName);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Requires the exact same runtime type, so a derived instance never equals a base instance.
      if (obj.GetType()!=GetType())
        return false;
      return Equals((NCProgramState)obj);
    }

    public override int GetHashCode()
    {
      unchecked {
        // For example, number 3 gives 1191 XOR the name hash, and unchecked lets large numbers
        // wrap. String hashes vary between processes.
        return (Number*397) ^ (ProgramName!=null ? ProgramName.GetHashCode() : 0);
      }
    }

    public static bool operator ==(NCProgramState left, NCProgramState right) => Equals(left, right);

    public static bool operator !=(NCProgramState left, NCProgramState right) => !Equals(left, right);

    public NCProgramState(int number, string programName)
    {
      Number = number;
      ProgramName = programName;
    }
  }
}
