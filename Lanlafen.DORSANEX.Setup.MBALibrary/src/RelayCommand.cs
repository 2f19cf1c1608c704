using System;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Command that runs the given delegate; without a predicate it can always execute. WPF asks
  /// CanExecute again whenever CommandManager suggests a requery.
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Action<object> execute;
    private readonly Predicate<object> canExecute;

    public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
    {
      this.execute = execute;
      this.canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

    public void Execute(object parameter) => execute(parameter);
  }
}
