using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// One row per driver channel: the unique index makes the pair of driver identifier and channel
  /// number a key, so a second row for the same pair is rejected.
  /// </summary>
  [HierarchyRoot]
  [Index("DriverIdentifier", "ChannelNumber", Unique = true)]
  public class ChannelDevice : DORSANEXDomainObject
  {
    /// <summary>
    /// Драйвер, за который отвечает данный канал.
    /// </summary>
    [Field]
    public Guid DriverIdentifier { get; private set; }

    /// <summary>
    /// Номер канала в драйвере.
    /// </summary>
    [Field]
    public int ChannelNumber { get; private set; }

    /// <summary>
    /// Флаг обновления программ на оборудовании.
    /// </summary>
    [Field]
    public bool UploadProgram { get; internal set; }

    /// <summary>
    /// Флаг обновления субпрограмм на оборудовании.
    /// </summary>
    [Field]
    public bool UploadSubProgram { get; internal set; }

    /// <summary>
    /// Папка для загрузки файлов.
    /// </summary>
    [Field]
    public string UploadFolder { get; internal set; }

    /// <summary>
    /// Сетевая папка.
    /// </summary>
    [Field]
    public string UploadNetworkFolder { get; internal set; }

    /// <summary>
    /// Флаг обновления программ с оборудования.
    /// </summary>
    [Field]
    public bool DownloadProgram { get; internal set; }

    /// <summary>
    /// Попыток принять программу с оборудования.
    /// </summary>
    [Field]
    public DownloadProgramRetries DownloadProgramRetries { get; internal set; }

    /// <summary>
    /// Интервал попыток принять программу с оборудования.
    /// </summary>
    [Field]
    public DownloadProgramRetriesInterval DownloadProgramInterval { get; internal set; }

    /// <summary>
    /// Флаг обновления субпрограмм с оборудования.
    /// </summary>
    [Field]
    public bool DownloadSubProgram { get; internal set; }

    /// <summary>
    /// Попыток принять субпрограмму с оборудования.
    /// </summary>
    [Field]
    public DownloadProgramRetries DownloadSubprogramRetries { get; internal set; }

    /// <summary>
    /// Интервал попыток принять субпрограмму с оборудования.
    /// </summary>
    [Field]
    public DownloadProgramRetriesInterval DownloadSubprogramInterval { get; internal set; }

    /// <summary>
    /// Загружать файлы в FTP или Сетевую папку.
    /// </summary>
    [Field]
    public bool UploadToNetworkFolder { get; internal set; }

    /// <summary>
    /// Очищать сетевую папку перед загрузкой файлов.
    /// </summary>
    [Field]
    public bool ClearNetworkFolder { get; internal set; }

    /// <summary>
    /// A new channel starts with every program and subprogram transfer switched on, empty folder
    /// paths, and both network folder options off.
    /// </summary>
    public ChannelDevice(Session session, Guid driverIdentifier, int channelNumber)
      : base(session)
    {
      DriverIdentifier = driverIdentifier;
      ChannelNumber = channelNumber;
      UploadProgram = true;
      UploadSubProgram = true;
      // Folder paths start as empty strings rather than null, so readers can test the length
      // without a null check.
      UploadFolder = string.Empty;
      UploadNetworkFolder = string.Empty;
      DownloadProgram = true;
      DownloadSubprogramRetries = DownloadProgramRetries.Retries1;
      DownloadProgramInterval = DownloadProgramRetriesInterval.Sec3;
      DownloadSubProgram = true;
      DownloadSubprogramRetries = DownloadProgramRetries.Retries1;
      DownloadSubprogramInterval = DownloadProgramRetriesInterval.Sec3;
      // False means files go to FTP rather than to the network folder.
      UploadToNetworkFolder = false;
      ClearNetworkFolder = false;
    }
  }
}
