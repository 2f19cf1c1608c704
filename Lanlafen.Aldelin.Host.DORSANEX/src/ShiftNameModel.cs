/*
 * Carries a shift name's id, Guid, name, default and working flags and color, either copied from a
 * ShiftName entity or built blank.
 */
using System;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class ShiftNameModel
    {
        private static ShiftNameModel empty;
        
        public long Id { get; set; }
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsWorkingTime { get; set; }
        public string Color { get; set; }

        /// <summary>
        /// Created on first use and then returned every time, so its settable properties are shared
        /// by all callers.
        /// </summary>
        public static ShiftNameModel Empty => empty ??= new ShiftNameModel();

        /// <summary>
        /// Leaves Id at 0 and Name null.
        /// </summary>
        protected ShiftNameModel(Guid guid, string color, bool isDefault, bool isWorkingTime)
        {
            Guid = guid;
            Color = color;
            IsDefault = isDefault;
            IsWorkingTime = isWorkingTime;
        }
        
        public ShiftNameModel(ShiftName shift)
        {
            Id = shift.Id;
            Guid = shift.Guid;
            Name = shift.Name;
            IsDefault = shift.IsDefault;
            IsWorkingTime = shift.IsWorkingTime;
            Color = shift.Color;
        }

        public ShiftNameModel()
        {
        }
    }
}
