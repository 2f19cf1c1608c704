/*
 * Decides whether stored technology entities differ from their XML form. The NeedUpdate checks
 * compare the imported fields: scalars directly, stages and operations matched by Order through
 * dictionaries, and media files and components as sorted joined strings. Operation subtypes are
 * compared by their own data, and any count mismatch returns true at once. The StructureChanged
 * checks look only at identity and shape: order, external identifier or else name, operation type,
 * and work center sets. Convert builds a version XML object from a technology XML object.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public static class XmlTechnologyHelper
	{
		/// <summary>
		/// True when the name, description or external identifier differs, or when the product code
		/// or product version number differs; stages are not compared here.
		/// </summary>
		public static bool CheckTechnologyNeedUpdate(Technology technology, XmlTechnology technologyXml)
		{
			return technology.Name != technologyXml.Name ||
				technology.Description != technologyXml.Description ||
				technology.ExternalIdentifier != technologyXml.ExternalIdentifier ||
				technology.ProductVersion.Product.Code != technologyXml.ProducibleItem.ProductCode ||
				technology.ProductVersion.VersionNumber != technologyXml.ProducibleItem.VersionNumber;
		}

		/// <summary>
		/// A null stored version always needs an update. Because the stage counts are checked
		/// first, a stored stage whose Order has no XML counterpart is the remaining way to miss a
		/// match. Version-level media files are compared last.
		/// </summary>
		public static bool CheckTechnologyVersionNeedUpdate(TechnologyVersion? technologyVersion, TechnologyVersionXml technologyVersionXml)
		{
			if (technologyVersion == null ||
				technologyVersion.ActiveFrom != technologyVersionXml.ActiveFrom ||
				technologyVersion.ActiveTo != technologyVersionXml.ActiveTo ||
				technologyVersion.LifeCycleState != technologyVersionXml.State ||
				technologyVersion.Stages.Count != technologyVersionXml.Stages.Length)
			{
				return true;
			}
			// ToDictionary throws if two XML stages share an Order; in the task classes,
			// Initialize numbers them 1, 2, 3, so those keys are distinct.
			var stagesInXmlDict = technologyVersionXml.Stages.ToDictionary(stage => stage.Order, stage => stage);
			foreach (var stage in technologyVersion.Stages)
			{
				if (!stagesInXmlDict.TryGetValue(stage.Order, out var stageXml))
				{
					return true;
				}
				if (CheckStageNeedUpdate(stage, stageXml))
				{
					return true;
				}
			}
			if (CheckMediaFilesNeedUpdate(technologyVersion.MediaFiles.ToArray(), technologyVersionXml.MediaFiles))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The || chain stops at the first difference, so media, equipment and operation checks run
		/// only when the plain fields all match.
		/// </summary>
		public static bool CheckStageNeedUpdate(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			return stageXml.Name != stage.Name ||
				   stageXml.Description != stage.Description ||
				   stageXml.Order != stage.Order ||
				   stageXml.ExternalIdentifier != stage.ExternalIdentifier ||
				   CheckMediaFilesNeedUpdate(stage.MediaFiles.ToArray(), stageXml.MediaFiles) ||
				   CheckStageWorkCentersNeedUpdate(stage, stageXml) ||
				   CheckStageOperationsNeedUpdate(stage, stageXml);
		}

		private static bool CheckStageOperationsNeedUpdate(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			if (stageXml.Operations.Length != stage.Operations.Count)
			{
				return true;
			}
			// Operations are keyed by Order within the stage, which Initialize sets from 1 per
			// stage.
			var operationsInXmlDict = stageXml.Operations.ToDictionary(operation => operation.Order, operation => operation);
			foreach (var technologyOperation in stage.Operations)
			{
				if (!operationsInXmlDict.TryGetValue(technologyOperation.Order, out var operationXml))
				{
					return true;
				}
				if (CheckTechnologyOperationNeedUpdate(technologyOperation, operationXml))
				{
					return true;
				}
			}
			return false;
		}

		private static bool CheckStageWorkCentersNeedUpdate(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			if (stageXml.Equipments.Length != stage.StageEquipments.Count)
			{
				return true;
			}

			// Each association is compared by its equipment name, or by its group name when it
			// names a group.
			var stageWorkCenters = stage.StageEquipments.Select(e => e.Equipment != null ? e.Equipment.Name : e.Group.Name).ToArray();
			// Names are matched with ordinal, case-sensitive string equality.
			if (stageXml.Equipments.Any(eq => !stageWorkCenters.Contains(eq.Name)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Base fields and the counts of media files and components are compared first. Then the
		/// stored operation's runtime type decides which XML subtype it must match, and any other
		/// stored subtype skips that step.
		/// </summary>
		public static bool CheckTechnologyOperationNeedUpdate(TechnologyOperation operation, XmlTechnologyOperation operationXml)
		{
			if (operation.Name != operationXml.Name ||
				operation.ExternalIdentifier != operationXml.ExternalIdentifier ||
				operation.Description != operationXml.Description ||
				operation.Duration != operationXml.Duration ||
				operation.Type != operationXml.Type ||
				operation.MediaFiles.Count != operationXml.MediaFiles.Length ||
				operation.Components.Count != operationXml.Components.Length)
			{
				return true;
			}

			switch (operation)
			{
				case TextTechnologyOperation tto:
					// A text operation matches only an XML text operation carrying the same text.
					if (operationXml is not XmlTextTechnologyOperation xmlText || xmlText.Text != tto.Text) return true;
					break;
				case DataInputTechnologyOperation dit:
					// A null InputFields compares unequal to any count, so the joins run only with
					// a list. Names are sorted, joined and upper-cased, so order and case are
					// ignored: stored fields Qty and Code match XML fields QTY and CODE.
					if (operationXml is not XmlDataInputTechnologyOperation xmlDit ||
						dit.Fields.Count != xmlDit.InputFields?.Length ||
						string.Join(", ", dit.Fields.OrderBy(f => f.Name).Select(f => f.Name)).ToUpperInvariant() != string.Join(", ", xmlDit.InputFields.OrderBy(f => f.Name).Select(f => f.Name)).ToUpperInvariant())
					{
						return true;
					}
					break;
				case QualityControlTechnologyOperation:
					if (operationXml is not XmlQualityControlTechnologyOperation) return true;
					break;
				case NCProgramTechnologyOperation ncTO:
					// Each stored equipment program must find an XML control program that names
					// the same equipment, or its group when no equipment is set, and the same
					// program name. A program without a version of a control program never
					// matches.
					if (operationXml is XmlNcProgramTechnologyOperation ncXml &&
						ncTO.EquipmentPrograms.Count == ncXml.ControlPrograms?.Length)
					{
						foreach (var eqProgram in ncTO.EquipmentPrograms)
						{
							if (!ncXml.ControlPrograms.Any(cp => cp.Equipment.Name == (eqProgram.TechnologyStageEquipment.Equipment?.Name ?? eqProgram.TechnologyStageEquipment.Group.Name) && eqProgram.VersionOfControlProgram != null && cp.ControlProgramName == eqProgram.VersionOfControlProgram.ControlProgram.Name))
							{
								return true;
							}
						}
					}
					else
					{
						return true;
					}
					break;
			}
			// Media files and components are compared by content only after the subtype checks
			// pass.
			if (CheckMediaFilesNeedUpdate(operation.MediaFiles.ToArray(), operationXml.MediaFiles))
			{
				return true;
			}
			if (CheckComponentsNeedUpdate(operation.Components.ToArray(), operationXml.Components))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A null XML list is treated as empty. Stored file names come from Storage.FileName; both
		/// lists are sorted, joined with "; " and upper-cased, so order and case are ignored.
		/// Example: stored a.png and B.pdf give A.PNG; B.PDF, which matches XML b.pdf and A.PNG.
		/// </summary>
		private static bool CheckMediaFilesNeedUpdate(MediaFile[] mediaFiles, string[]? mediaFilesXml)
		{
			mediaFilesXml ??= [];
			if (mediaFiles.Length != mediaFilesXml.Length)
			{
				return true;
			}

			var mediaFilesFromDb = string.Join("; ", mediaFiles.Select(f => f.Storage.FileName).OrderBy(n => n)).ToUpperInvariant();
			var mediaFilesFromXml = string.Join("; ", mediaFilesXml.OrderBy(n => n)).ToUpperInvariant();
			if (mediaFilesFromDb != mediaFilesFromXml)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each component becomes a code==quantity==supply type string, with the quantity in
		/// invariant G0 format, so code P1 with quantity 2.5 begins P1==2.5==. The sorted strings
		/// are joined and compared case-sensitively, unlike media file names.
		/// </summary>
		private static bool CheckComponentsNeedUpdate(TechnologyComponent[] components, XmlTechnologyComponent[] componentXml)
		{
			if (components.Length != componentXml.Length)
			{
				return true;
			}
			var componentsFromDb = string.Join("; ", components.Select(c => $"{c.Component.Code}=={c.Quantity.ToString("G0", CultureInfo.InvariantCulture)}=={c.SupplyingType}").OrderBy(n => n));
			var componentsFromXml = string.Join("; ", componentXml.Select(c => $"{c.Component.ProductCode}=={c.Quantity.ToString("G0", CultureInfo.InvariantCulture)}=={c.SupplyingType}").OrderBy(c => c));
			if (componentsFromDb != componentsFromXml)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports only identity or shape changes, matching stages by Order as the NeedUpdate path
		/// does; descriptions, dates, state and media files are not considered.
		/// </summary>
		public static bool CheckTechnologyVersionStructureChanged(TechnologyVersion technologyVersion, TechnologyVersionXml technologyVersionXml)
		{
			if (technologyVersion.Stages.Count != technologyVersionXml.Stages.Length)
			{
				return true;
			}
			var stagesInXmlDict = technologyVersionXml.Stages.ToDictionary(stage => stage.Order, stage => stage);
			foreach (var stage in technologyVersion.Stages)
			{
				if (!stagesInXmlDict.TryGetValue(stage.Order, out var stageXml))
				{
					return true;
				}
				if (CheckTechnologyStructureChanged(stage, stageXml))
				{
					return true;
				}
			}

			return false;
		}

		private static bool CheckTechnologyStageWorkCentersOrGroupsChanged(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			if (stage.StageEquipments.Count != stageXml.Equipments.Length)
			{
				return true;
			}
			// ToDictionary throws if the XML lists the same work center or group name twice.
			var stageWorkCentersAndGroupsFromXmlDict = stageXml.Equipments.ToDictionary(workCenterXml => workCenterXml.Name, workCenterXml => workCenterXml);
			foreach (var stageEquipmentAssociation in stage.StageEquipments)
			{
				// An association with neither equipment nor group yields a null name and is
				// skipped.
				var workCenterOrGroupName = stageEquipmentAssociation.Equipment?.Name ?? stageEquipmentAssociation.Group?.Name;
				if (workCenterOrGroupName != null && !stageWorkCentersAndGroupsFromXmlDict.ContainsKey(workCenterOrGroupName))
				{
					return true;
				}
			}

			return false;
		}

		private static bool CheckTechnologyStageOperationsStructureChanged(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			if (stage.Operations.Count != stageXml.Operations.Length)
			{
				return true;
			}
			var operationsInXmlDict = stageXml.Operations.ToDictionary(operation => operation.Order, operation => operation);
			foreach (var technologyOperation in stage.Operations)
			{
				if (!operationsInXmlDict.TryGetValue(technologyOperation.Order, out var operationXml))
				{
					return true;
				}
				if (CheckTechnologyStructureChanged(technologyOperation, operationXml))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A stage with an external identifier is matched on that identifier; otherwise its name
		/// must match. Work centers and operations are checked afterwards.
		/// </summary>
		private static bool CheckTechnologyStructureChanged(TechnologyStage stage, XmlTechnologyStage stageXml)
		{
			if (stage.Order != stageXml.Order)
			{
				return true;
			}

			if (!string.IsNullOrEmpty(stage.ExternalIdentifier))
			{
				if (stage.ExternalIdentifier != stageXml.ExternalIdentifier)
				{
					return true;
				}
			}
			else
			{
				if (stage.Name != stageXml.Name)
				{
					return true;
				}
			}

			if (CheckTechnologyStageWorkCentersOrGroupsChanged(stage, stageXml))
			{
				return true;
			}

			if (CheckTechnologyStageOperationsStructureChanged(stage, stageXml))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same identity rule as stages, plus the operation type; duration, text, media
		/// files and components do not count as structural.
		/// </summary>
		private static bool CheckTechnologyStructureChanged(TechnologyOperation operation, XmlTechnologyOperation operationXml)
		{

			if (operation.Order != operationXml.Order)
			{
				return true;
			}

			if (!string.IsNullOrEmpty(operation.ExternalIdentifier))
			{
				if (operation.ExternalIdentifier != operationXml.ExternalIdentifier)
				{
					return true;
				}
			}
			else
			{
				if (operation.Name != operationXml.Name)
				{
					return true;
				}
			}

			if (operation.Type != operationXml.Type)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Only version-level data is taken. The arrays and the media body dictionary are assigned
		/// by reference, so both objects share them. The dates pass through the string-converting
		/// setters, and stage orders are not renumbered here.
		/// </summary>
		public static TechnologyVersionXml Convert(XmlTechnology technologyXml)
		{
			return new TechnologyVersionXml
			{
				State = technologyXml.State,
				ActiveFrom = technologyXml.ActiveFrom,
				ActiveTo = technologyXml.ActiveTo,
				Stages = technologyXml.Stages,
				MediaFiles = technologyXml.MediaFiles,
				MediaFilesBody = technologyXml.MediaFilesBody
			};
		}
	}
}
