/*
 * Builds and parses program names of the form O followed by a four-digit number, with an optional
 * folder path. CreateAndFillInstance validates its inputs and returns a ProgramInfo whose
 * ExtraInfo records the number and path. TryGetProgramNumber reverses the naming.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class FanucProgramExtraInfo : ProgramExtraInfo
{
  private const char PROGRAM_SYMBOL = 'O';
  private const int MIN_NUMBER = 1;
  private const int MAX_NUMBER = 9999;
  private const string DEFAULT_PATH = "//CNC_MEM/USER/";
  private const string FOLDER_SYMBOL = "/";

  public int ProgramNumber { get; set; }

  public string Path { get; set; }

  /// <summary>
  /// Example: Path "//CNC_MEM/USER/" and number 12 give "//CNC_MEM/USER/O0012". An empty Path gives
  /// just "O0012".
  /// </summary>
  public string ProgramFullName =>
    Path + $"{PROGRAM_SYMBOL}{ProgramNumber:0000}";

  public static ProgramInfo CreateAndFillInstance(int number, string path = "")
  {
    if (number < MIN_NUMBER || number > MAX_NUMBER) {
      throw new ArgumentOutOfRangeException("number");
    }

    if (!string.IsNullOrEmpty(path)) {
      // A non-empty path must start with the default root and end with a slash. An empty or null
      // path is accepted as is.
      if (!path.StartsWith(DEFAULT_PATH) || !path.EndsWith(FOLDER_SYMBOL)) {
        throw new ArgumentException(path);
      }
    }

    // ProgramName here never includes the path, unlike ProgramFullName.
    return new ProgramInfo() {
      ProgramName = $"{PROGRAM_SYMBOL}{number:0000}",
      ExtraInfo = new FanucProgramExtraInfo() {
        ProgramNumber = number,
        Path = path
      }
    };
  }

  public static bool TryGetProgramNumber(string programName, out int programNumber)
  {
    // The match is case-insensitive, so "o0012" yields 12. Every leading O is trimmed and no range
    // check is made, so values outside 1 to 9999 can come back.
    return int.TryParse(programName.ToUpper().TrimStart('O'), out programNumber);
  }
}
