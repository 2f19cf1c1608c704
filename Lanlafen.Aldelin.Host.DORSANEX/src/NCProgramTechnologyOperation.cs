namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using System.Linq;
	using Lanlafen.DORSANEX.Host.Contracts;
	using Lanlafen.Orm.Weaving;

	public partial class NCProgramTechnologyOperation
	{
		/// <summary>
		/// Moving an operation to another stage drops all its equipment-program links, because each
		/// link requires its equipment to belong to the operation's stage.
		/// </summary>
		public override void SetStage(TechnologyStage stage)
		{
			base.SetStage(stage);

			// Copied to an array first so the removal does not modify the entity set while it is
			// being enumerated.
			var associations = EquipmentPrograms.ToArray();
			Lanlafen.Orm.Session.Current.Remove(associations);
		}

		/// <summary>
		/// The program link for the equipment: a link to this exact equipment wins, else the first link
		/// to a group the equipment belongs to; null when none matches.
		/// </summary>
		public NCProgramEquipmentTechnologyOperationAssociation GetControlProgramAssociation(Equipment equipment)
		{
			return EquipmentPrograms.FirstOrDefault(x => x.TechnologyStageEquipment.Equipment == equipment)
				?? EquipmentPrograms.FirstOrDefault(x => equipment.EquipmentGroups.Contains(x.TechnologyStageEquipment.Group));
		}
	}
}
