/*
 * Covariant source of magazine places: the full list, a refreshed list that also returns the tool
 * and magazine table edit times, those edit times alone, and the active tool's place.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
    public interface IToolMagazine<out T> where T : IToolInfoBase
    {
        IReadOnlyList<IMagazinePlaceBase<T>> GetMagazinePlaces();
    
        IReadOnlyList<IMagazinePlaceBase<T>> UpdateMagazinePlaceData(out DateTime toolTableEditTime, out DateTime magazineTableEditTime);
        void GetToolEditTimes(out DateTime toolTableEditTime, out DateTime magazineTableEditTime);
        IMagazinePlaceBase<T> GetActiveTool();
    }
}
