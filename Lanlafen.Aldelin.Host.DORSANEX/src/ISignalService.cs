/*
 * Runtime signal service that also adds and removes signals as an ISignalUpdateService: it reports
 * readiness, answers signal state and driver queries, takes lightweight events, reacts to
 * department, equipment and driver changes, and exposes two SignalR notifiers.
 */
using DORSANEX.Core;
using System;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISignalService : IRuntimeService, ISignalUpdateService
	{
		bool IsInitialized { get; }
		SignalStateInfo GetCurrentSignalState(SignalStateRequest request);
		SignalDriverInfo[] GetSignalDriverList(long signalId);
		void RegisterEvent(ILighweightEventInfo eventInfo);
		void DepartmentRemoved(long departmentId);
		void AddEquipment(Equipment equipment);
		void DriverRemoved(Guid driverIdentifier);
		SignalStateSignalRNotifier StateSignalRNotifier { get; }
		SignalFireSignalRNotifier FireSignalRNotifier { get; }
		void SetScheduleForceNotifyCallback(Action action);
	}
}
