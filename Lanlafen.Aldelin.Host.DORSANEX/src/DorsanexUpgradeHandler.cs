using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Применяет обновление к базе. Класс предоставляет возможность особым образом реагировать на этот процесс.
  /// </summary>
  public abstract class DorsanexUpgradeHandler : IDorsanexUpgradeHandler
  {
    /// <summary>
    /// Cached after the first read; taken from the assembly that declares the concrete handler
    /// type.
    /// </summary>
    private System.Version _currentVersion;

    /// <summary>
    /// A null OldVersion matches only a null old version, as IsUpgradeVersionEquals defines.
    /// </summary>
    public virtual System.Version OldVersion => null;

    public virtual System.Version CurrentVersion
    {
      get
      {
        if (_currentVersion == null) {
          var asm = this.GetType().Assembly;
          _currentVersion = asm.GetName().Version;
        }
        return _currentVersion;
      }
    }

    /// <summary>
    /// Types listed here are created by Activator, so each needs a public parameterless constructor
    /// and must implement IDorsanexUpgradeHandler.
    /// </summary>
    public virtual Type[] Extensions => null;

    /// <summary>
    /// Сообщает применимо ли данный обработчик к обновлению.
    /// </summary>
    /// <param name="oldVersion"></param>
    /// <param name="newVersion"></param>
    /// <returns></returns>
    public virtual bool CanUpgradeFrom(System.Version oldVersion, System.Version newVersion) =>
        oldVersion.IsUpgradeVersionEquals(OldVersion) && newVersion.IsUpgradeVersionEquals(CurrentVersion);

    /// <summary>
    /// Добавляет подсказки обновления.
    /// </summary>
    /// <param name="hints"></param>
    public virtual void AddUpgradeHints(ISet<UpgradeHint> hints)
    {}

    /// <summary>
    /// Вызывается до добавления подсказок по автоматической обработке.
    /// </summary>
    /// <param name="hints"></param>
    public virtual void BeforeAddAutoHints(ISet<UpgradeHint> hints)
    {}

    /// <summary>
    /// Вызывается после добавления подсказок по автоматической обработке.
    /// </summary>
    /// <param name="hints"></param>
    public virtual void AfterAddAutoHints(ISet<UpgradeHint> hints)
    {
    }

    /// <summary>
    /// Позволяет редактировать список задач на обновление перед их выполнением.
    /// </summary>
    /// <param name="actions"></param>
    public virtual void OnBeforeExecuteActions(UpgradeActionSequence actions)
    {
    }

    /// <summary>
    /// Наступает после создания схемы базы данных по обновленной модели,
    /// но до завершения обновления.
    /// Возможен доступ к элементам схемы.
    /// </summary>
    /// <param name="upgradeContext"></param>
    public virtual void OnUpgrade(HostUpgradeContext upgradeContext)
    {}

    /// <summary>
    /// Наступает после создания схемы базы данных по обновленной модели, но до завершения обновления.
    /// Возможен доступ к элементам схемы.
    /// </summary>
    /// <param name="upgradeContext"></param>
    public virtual void OnSchemaReady(UpgradeContext upgradeContext)
    {
    }

    /// <summary>
    /// Сообщает, переопределен ли метод <see cref="OnPrepare"/> в наследнике.
    /// </summary>
    bool IDorsanexUpgradeHandler.SupportsOnPrepare => this.GetType().GetMethod(nameof(OnPrepare)).DeclaringType != typeof(DorsanexUpgradeHandler);

    /// <summary>
    /// Выполняется, когда домен успешно построен и доступен всем обработчикам обновления,
    /// до вызова <see cref="OnComplete"/>.
    /// </summary>
    public virtual void OnPrepare()
    {
    }

    /// <summary>
    /// Выполняется, когда домен успешно построен и доступен всем обработчикам обновления и вызов <see cref="OnPrepare"/> завершен.
    /// </summary>
    /// <param name="domain"></param>
    public virtual void OnComplete(Domain domain)
    {
    }

    /// <summary>
    /// Protected, so only subclasses can create handlers.
    /// </summary>
    protected DorsanexUpgradeHandler()
    {
    }
  }
}
