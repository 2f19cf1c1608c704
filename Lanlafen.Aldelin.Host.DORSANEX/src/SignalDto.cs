/*
 * Flattens a signal entity into a transfer object. Its related departments and equipment are
 * reduced to lists of ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SignalDto
{
    public long Id { get; set; }
    public bool LogToDatabase { get; set; }
    public bool Enabled { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public ICollection<long> Departments { get; set; }
    public ICollection<long> Equipment { get; set; }
    public TimeSpan RepeatTimeout { get; set; }
    public bool RepeatNotifications { get; set; }

    public SignalDto()
    {
    }

    public SignalDto(SignalEntity signalEntity)
    {
        Id = signalEntity.Id;
        LogToDatabase = signalEntity.LogToDatabase;
        Enabled = signalEntity.Enabled;
        Name = signalEntity.Name;
        Description = signalEntity.Description;
        // Both collections are new lists of ids, so changing them does not touch the entity's
        // collections.
        Departments = signalEntity.Departments.Select(d => d.Id).ToList();
        Equipment = signalEntity.Equipment.Select(e => e.Id).ToList();
        RepeatTimeout = signalEntity.RepeatTimeout;
        RepeatNotifications = signalEntity.RepeatNotifications;
    }
}
