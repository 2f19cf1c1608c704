/*
 * Keeps the ordered wizard steps twice. A plain list guarded by a lock answers every navigation
 * query. An ObservableCollection, changed only through the Dispatcher, feeds the UI. Each change
 * updates the plain list at once and queues the same change to the dispatcher, so Values can
 * briefly lag behind. Pushing a step that is already in the list by reference is ignored.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class WizardSteps
  {
    private readonly object syncRoot = new object();

    private readonly List<WizardViewModelBase> threadSafe = new List<WizardViewModelBase>();

    private readonly ObservableCollection<WizardViewModelBase> steps = new ObservableCollection<WizardViewModelBase>();
    
    /// <summary>
    /// Defaults to the bootstrapper application's dispatcher, read when the instance is
    /// constructed.
    /// </summary>
    public Dispatcher Dispatcher { get; set; } = BootstrapApplication.Dispatcher;

    public IEnumerable<WizardViewModelBase> Values { get { return steps; } }

    public void Push(WizardViewModelBase viewModel)
    {
      lock (syncRoot)
      {
        if(threadSafe.IndexOf(viewModel) >= 0)
          return;

        threadSafe.Add(viewModel);
        Dispatcher.BeginInvoke(new System.Action(() => steps.Add(viewModel)));
      }
    }

    public WizardViewModelBase GetNext(WizardViewModelBase viewModel)
    {
      lock (syncRoot)
      {
        var index = threadSafe.IndexOf(viewModel);

        // Null for an unknown step or the last one; e.g. with three steps, index 2 gives null.
        return index <= -1 || index + 1 >= threadSafe.Count ? null : threadSafe[index + 1];
      }
    }

    public WizardViewModelBase GetPrev(WizardViewModelBase viewModel)
    {
      lock (syncRoot)
      {
        var index = threadSafe.IndexOf(viewModel);

        // Null for an unknown step or the first one.
        return index <= 0 ? null : threadSafe[index - 1];
      }
    }

    public void Clear()
    {
      lock (syncRoot)
      {
        threadSafe.Clear();
        Dispatcher.BeginInvoke(new System.Action(steps.Clear));
      }
    }

    public void ClearAfter(WizardViewModelBase viewModel)
    {
      lock (syncRoot)
      {
        var index = threadSafe.IndexOf(viewModel);
        if (index < 0)
          return;

        // The removed items are copied out because the dispatched lambda runs later, after the
        // plain list has changed; e.g. [A,B,C,D] with ClearAfter(B) removes C and D.
        var listToRemove = new List<WizardViewModelBase>();
        
        index++;
        // RemoveAt shifts the next item into the same index, so the index stays put until the list
        // ends.
        while (index < threadSafe.Count)
        {
          listToRemove.Add(threadSafe[index]);
          threadSafe.RemoveAt(index);
        }

        Dispatcher.BeginInvoke((System.Action)(() =>
        {
          foreach (var item in listToRemove)
            steps.Remove(item);
        }));
      }
    }
  }
}
