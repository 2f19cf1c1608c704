/*
 * Holds a display snapshot of a work center's state: machine state and mode names, a state color,
 * and the current control program and product. Changing the program name stores it as the file and
 * looks up program and product details in the suitable-program cache for the fixed equipment id.
 * Changing the machine state updates its name and color together.
 */
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class WorkCenterStateModel
	{
		/// <summary>
		/// Private and set only in the constructor. It keys every cache lookup this model makes.
		/// </summary>
		private long EquipmentId { get; set; }

		public string MachineStateType { get; set; }

		public string CurrentControlProgramName { get; set; }

		public string CurrentControlProgramFile { get; set; }

		public string CurrentControlProgramVersion { get; set; }

		public long CurrentControlProgramVersionId { get; set; }

		public string CurrentProductCode { get; set; }

		public string Color { get; set; }

		public string MachineMode { get; set; }

		public void SetInfo(string programName, SuitableProductProgramTechnologyCache processingProgramEventUtil)
		{
			var programFromCollection =
				processingProgramEventUtil.GetSuitableProductAndControlProgramInfos(EquipmentId, 1, programName);
			var controlProgram = programFromCollection.Main.VersionOfControlProgram;
			var product = programFromCollection.Main.ProductVersion;
			// Without a control program nothing is updated, so earlier program and product values
			// stay in place. A missing product likewise keeps the previous product code.
			if (controlProgram == null) return;
			CurrentControlProgramVersionId = controlProgram.VersionId;
			CurrentControlProgramName = controlProgram.ControlProgramName;
			CurrentControlProgramVersion = controlProgram.VersionNumber.ToString();
			if (product == null)return;
			CurrentProductCode = product.Code;
		}
		
		public string GetColor(MachineStateType? machineStateType)
		{
			// Black is the fallback both for null and for any state the switch does not list.
			var color = "#000";
			if (machineStateType == null) return color;
			switch (machineStateType)
			{
				case Lanlafen.DORSANEX.Contracts.MachineStateType.Adjustment:
					color = "#3793e4";
					break;
				case Lanlafen.DORSANEX.Contracts.MachineStateType.EmergencyStop:
					color = "#d4151d";
					break;
				case Lanlafen.DORSANEX.Contracts.MachineStateType.Production:
					color= "#5fb131";
					break;
				case Lanlafen.DORSANEX.Contracts.MachineStateType.SwitchedOn:
					color = "#575757";
					break;
				case Lanlafen.DORSANEX.Contracts.MachineStateType.Undefined:
					color = "#8b8b8b";
					break;
			}
			return color;
		}

		public void ChangeProgramName(string newProgramName, SuitableProductProgramTechnologyCache processingProgramEventUtil)
		{
			// The file name is stored even when the lookup finds no program, so the file and
			// program fields can disagree.
			CurrentControlProgramFile = newProgramName;
			SetInfo(newProgramName, processingProgramEventUtil);
		}

		public void ChangeMachineStateType(MachineStateType newMachineStateType)
		{
			MachineStateType = Base.EnumExtensions.GetName(newMachineStateType);
			// Name and color come from the same value, so they stay consistent with each other.
			Color = GetColor(newMachineStateType);
		}

		public void ChangeMachineMode(MachineMode newMachineMode)
		{
			MachineMode = Base.EnumExtensions.GetName(newMachineMode);
		}

		public WorkCenterStateModel(long equipmentId)
		{
			EquipmentId = equipmentId;
		}
	}
}
