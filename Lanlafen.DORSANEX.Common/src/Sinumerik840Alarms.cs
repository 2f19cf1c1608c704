/*
 * Builds the alarm-number ranges used to classify 5xxxxx, 6xxxxx and 7xxxxx alarms as FM or OM.
 * Three loops append ranges in ascending, non-overlapping order: 9×14, 18×2 and 32×2, for 226
 * entries. The base class relies on this order, because its lookup is a binary search over the
 * returned array.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Common;

public class Sinumerik840Alarms : SinumerikAlarms<Sinumerik840Alarms>
{
    public Sinumerik840Alarms()
    { 
    }
    
    protected override VariableSetDefinition<MessageType>[] GetMessagesTypes()
    {
        var types = new List<VariableSetDefinition<MessageType>>();
        // Each i covers one 10000 block from 510000 to 590000. For i=2, 520100–520115 is FM and
        // 520116–520131 is OM. Block i=0 (500000–509999) is never produced, so those numbers are
        // not found.
        for (var i = 1; i < 10; i++)
        {
            types.AddRange(new[]{
                new VariableSetDefinition<MessageType>(500000 + i * 10000, 500007 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(500008 + i * 10000, 500015 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(500100 + i * 10000, 500115 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(500116 + i * 10000, 500131 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(500200 + i * 10000, 500215 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(500216 + i * 10000, 500231 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(500300 + i * 10000, 500307 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(500308 + i * 10000, 500315 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(501100 + i * 10000, 501107 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(501108 + i * 10000, 501115 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(501200 + i * 10000, 501207 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(501208 + i * 10000, 501215 + i * 10000, MessageType.OM),
                new VariableSetDefinition<MessageType>(501300 + i * 10000, 501307 + i * 10000, MessageType.FM),
                new VariableSetDefinition<MessageType>(501308 + i * 10000, 501315 + i * 10000, MessageType.OM),
            });
        }

        // Steps of 100 from 600100 to 601800. In each step, offsets 0–7 are FM and 8–15 are OM.
        // For example, 600208 is OM.
        for (var i = 1; i < 19; i++)
        {
            types.AddRange(new[]
            {
                new VariableSetDefinition<MessageType>(600000 + i * 100, 600007 + i * 100, MessageType.FM),
                new VariableSetDefinition<MessageType>(600008 + i * 100, 600015 + i * 100, MessageType.OM),
            });
        }

        // Steps of 100 from 700000 to 703100. In each step, offsets 0–31 are FM and 32–63 are OM.
        // For example, 703140 is OM.
        for (var i = 0; i < 32; i++)
        {
            types.AddRange(new[]
            {
                new VariableSetDefinition<MessageType>(700000 + i * 100, 700031 + i * 100, MessageType.FM),
                new VariableSetDefinition<MessageType>(700032 + i * 100, 700063 + i * 100, MessageType.OM),
            });
        }
        
        // Produced once per instance, because the base class stores the result when it creates the
        // instance.
        return types.ToArray();
    }
}
