/*
 * Entity with a user and a timestamp, both only settable from inside the class.
 */
using Lanlafen.Aldelin.Host.Base.Attributes;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;
using System;
using Lanlafen.Orm.Weaving;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityType]
    public class VersionChangeLog : DORSANEXDomainObject
    {
        public User User { get; private set; }
        public DateTime TimerStamp { get; private set; }
    }
}
