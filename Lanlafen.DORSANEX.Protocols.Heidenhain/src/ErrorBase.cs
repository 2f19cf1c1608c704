/*
 * Abstract base for error access that keeps the shared machine object. Subclasses supply error
 * descriptions, walk errors first-then-next through ref parameters, and clear them.
 */
using Lanlafen.DORSANEX.Protocols.Heidenhain.Client;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
	internal abstract class ErrorBase : IErrorCommands
	{

		protected JHMachineInProcess machineInProcess;

		protected ErrorBase(JHMachineInProcess machineInProcess)
		{
			this.machineInProcess = machineInProcess;
		}

		public abstract string GetErrorDescription(int lErrorNumber, int lChannel);

		public abstract void GetFirstError(ref int pErrorGroup, ref int plErrorNumber, ref int pErrorClass, ref string pbstrError, ref int plChannel);

		public abstract void GetNextError(ref int pErrorGroup, ref int plErrorNumber, ref int pErrorClass, ref string pbstrError, ref int plChannel);

		public abstract Result ClearAllErrors();
	}
}
