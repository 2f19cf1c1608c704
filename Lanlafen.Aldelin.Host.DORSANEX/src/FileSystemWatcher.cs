/*
 * Wraps System.IO.FileSystemWatcher behind IFileSystemWatcher and keeps its settings in fields, so
 * they can be set before a watch starts and are forwarded to the live watcher afterwards.
 * StartWatch builds a fresh inner watcher from those fields. Creations raise Created, while
 * changes, deletions and renames all raise Changed. When both EnableRaisingEvents and
 * EnableRaisingForExistedFiles are on, files already in the folder that match the filter are
 * reported through Created.
 */
using System;
using DORSANEX.Core;
using System.IO;
using System.Text.RegularExpressions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class FileSystemWatcher : IFileSystemWatcher
  {
    private readonly IFileSystem fileSystem;
    private string path = string.Empty;
    private string filter = string.Empty;
    private bool includeSubdirectories = true;
    private System.IO.FileSystemWatcher watcher;
    private bool enableRaisingEvents;
    private bool enableRaisingForExistedFiles;

    public FileSystemWatcher(IFileSystem fileSystem)
    {
      this.fileSystem = fileSystem;
    }

    public event FileSystemEventHandler Created;

    public event FileSystemEventHandler Changed;

    public string Path
    {
      get { return path; }
      // The value is stored even without a live watcher, so StartWatch can apply it later.
      set
      {
        path = value;
        if (watcher != null)
          watcher.Path = value;
      }
    }

    public string Filter
    {
      get { return filter; }
      set
      {
        filter = value;
        if (watcher != null)
          watcher.Filter = value;
      }
    }

    public bool EnableRaisingEvents
    {
      get { return enableRaisingEvents; }
      set
      {
        enableRaisingEvents = value;
        if (watcher != null)
          watcher.EnableRaisingEvents = value;
      }
    }

    public bool EnableRaisingForExistedFiles
    {
      get { return enableRaisingForExistedFiles; }
      set
      {
        enableRaisingForExistedFiles = value; 
        // Turning this on while watching reports matching existing files at once, and each further
        // set to true rescans and can report the same files again.
        OnRFEFChanged();
      }
    }

    public bool IncludeSubdirectories
    {
      get { return includeSubdirectories; }
      set
      {
        includeSubdirectories = value;
        if (watcher != null)
          watcher.IncludeSubdirectories = value;
      }
    }

    public void StartWatch()
    {
      // Any previous watcher is disposed first, so calling StartWatch twice restarts the watch
      // instead of leaving two watchers raising events.
      StopWatch();

      watcher = new System.IO.FileSystemWatcher();
      watcher.Path = Path;
      watcher.Filter = Filter;
      watcher.Created += WatcherOnCreated;
      watcher.Changed += WatcherOnChanged;
      // Deleted and renamed events are folded into Changed, and subscribers can use the event
      // args' ChangeType to tell them apart.
      watcher.Deleted += WatcherOnChanged;
      watcher.Renamed += WatcherOnChanged;
      watcher.IncludeSubdirectories = IncludeSubdirectories;
      watcher.EnableRaisingEvents = EnableRaisingEvents;

      OnRFEFChanged();
    }

    public void StopWatch()
    {
      if (watcher == null) return;

      watcher.Created -= WatcherOnCreated;
      watcher.Changed -= WatcherOnChanged;
      watcher.Deleted -= WatcherOnChanged;
      watcher.Renamed -= WatcherOnChanged;
      watcher.Dispose();
      watcher = null;
    }

    private void OnRFEFChanged()
    {
      if (watcher == null || !EnableRaisingForExistedFiles || !EnableRaisingEvents)
        return;

      // These synthetic events carry this wrapper as sender rather than the inner watcher.
      foreach (var file in fileSystem.GetFiles(Path))
      {
        var fileName = System.IO.Path.GetFileName(file);
        if (FitsMask(fileName, Filter))
          WatcherOnCreated(this, new FileSystemEventArgs(WatcherChangeTypes.Created, Path, fileName));
      }
    }

    private bool FitsMask(string fileName, string fileMask)
    {
      // Turns a wildcard mask into a regex: '.' becomes a literal dot, '*' any run and '?' one
      // character, so "*.txt" becomes ".*[.]txt". The pattern has no anchors, so it can match
      // inside a longer name, and an empty Filter matches every file. Case is ignored because both
      // sides are lowered.
      var mask = new Regex(fileMask.ToLower().Replace(".", "[.]").Replace("*", ".*").Replace("?", "."));
      return mask.IsMatch(fileName.ToLower());
    }

    private void WatcherOnCreated(object sender, FileSystemEventArgs fileSystemEventArgs)
    {
      Created?.Invoke(sender, fileSystemEventArgs);
    }

    private void WatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
    {
      Changed?.Invoke(sender, fileSystemEventArgs);
    }
  }
}
