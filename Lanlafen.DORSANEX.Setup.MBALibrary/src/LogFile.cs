/*
 * Describes one log file whose path is read from a named engine string variable. If the variable
 * is absent, FilePath and FileName stay null and IsExist is false. IsExist checks the disk on
 * every read, and OpenCommand hands the path to the shell.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class LogFile
  {
    private ICommand openCommand;

    public string Name { get; private set; }

    public string Variable { get; private set; }

    public string FilePath { get; private set; }

    public string FileName { get; private set; }

    public bool IsExist
    {
      get { return !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath); }
    }

    public LogFile(string name, string variable, IEngineProxy engine)
    {
      Name = name;
      Variable = variable;

      // Only a known variable sets the path; otherwise both path fields stay null.
      if (engine.StringVariables.Contains(variable))
      {
        FilePath = engine.StringVariables[variable];
        FileName = Path.GetFileName(FilePath);
      }
    }

    public ICommand OpenCommand
    {
      get
      {
        return openCommand ?? (openCommand = new RelayCommand(
        x =>
        {
          // Starting a file path through the shell opens it in the program associated with its
          // extension.
          Process.Start(FilePath);
        }));
      }
    }
  }
}
