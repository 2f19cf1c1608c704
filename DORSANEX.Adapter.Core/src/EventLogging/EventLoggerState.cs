/*
 * Holds change-tracking state per driver-state identifier: the subscription token an entry was
 * built for, the type info used to build and compare DTOs, and the last DTO logged.
 * BasicEventLogger adds, replaces and updates these entries in place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DORSANEX.Adapter.Core.EventLogging;

public class EventLoggerState
{
    public Dictionary<Guid, GenericDtoState> Mapping { get; }

    public EventLoggerState(Dictionary<Guid, GenericDtoState> mapping)
    {
        Mapping = mapping ?? throw new ArgumentNullException(nameof(mapping));
    }

    public class GenericDtoState
    {
        public GenericDtoTypeInfo? TypeInfo { get; private set; }
        public Guid Token { get; private set; }
        public GenericDto? PreviousValue { get; set; }

        public void UpdateTypeInfo(Guid newId, GenericDtoTypeInfo? newTypeInfo)
        {
            TypeInfo = newTypeInfo;
            Token = newId;
        }

        public GenericDtoState(Guid id, GenericDtoTypeInfo? typeInfo)
        {
            Token = id;
            TypeInfo = typeInfo;
        }
    }
}
