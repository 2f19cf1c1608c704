/*
 * Applies shift target tasks by forwarding each one to IShiftTargetTaskService. ApplyPatch makes
 * one create, create-or-update, update or remove call and turns any exception from the service
 * into a warning string instead of letting it escape. For a single task, Process rethrows the
 * first warning as InvalidOperationException, so the caller still sees the failure. For a patch
 * task, it applies every patch, keeps going past failures and returns all collected warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    public class ShiftTargetTasksHandler : XmlTaskHandlerBase
    {
        private readonly IShiftTargetTaskService shiftTargetTaskService;

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            // One list is shared by every ApplyPatch call made for this task, so a patch task's
            // warnings accumulate in the order the patches ran.
            var warnings = new List<string>();

            switch (task)
            {
                case CreateShiftTargetTaskXml createTask: {
                    var result = ApplyPatch(createTask, warnings);
                    // Turns a swallowed service error back into an exception whose message is the
                    // first warning, stack trace text included.
                    EnsureNoErrors(warnings);
                    return result;
                }
                case CreateOrUpdateShiftTargetTaskXml createOrUpdateTask: {
                    var result = ApplyPatch(createOrUpdateTask, warnings);
                    EnsureNoErrors(warnings);
                    return result;
                }
                case UpdateShiftTargetTaskXml updateTask: {
                    var result = ApplyPatch(updateTask, warnings);
                    EnsureNoErrors(warnings);
                    return result;
                }
                case RemoveShiftTargetTaskXml removeTask: {
                    var result = ApplyPatch(removeTask, warnings);
                    EnsureNoErrors(warnings);
                    return result;
                }
                case PatchShiftTargetsTaskXml applyPatchesTask: {
                    // Patches run in sequence, and a service failure in one does not stop the
                    // rest. The per-patch results are discarded, leaving only the warnings in the
                    // returned result.
                    foreach (var patchTask in applyPatchesTask.Patches)
                        ApplyPatch(patchTask, warnings);
                    return new XmlTaskResultPatchOperations
                    {
                        Warnings = warnings.ToArray()
                    };
                }
                default: {
                    // Tasks of any other type are rejected, with the type name as the message.
                    throw new NotSupportedException(task.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Called only after a single ApplyPatch call, which adds at most one warning, so the first
        /// entry is the only one.
        /// </summary>
        private void EnsureNoErrors(List<string> warnings)
        {
            if (warnings.Count > 0)
            {
                throw new InvalidOperationException(warnings[0]);
            }
        }

        /// <summary>
        /// Returns the mapped shift target for the create and update cases, or null for remove.
        /// Only the service call sits inside the try block. A patch of an unlisted type, such as a
        /// nested patch task, throws NotSupportedException straight to the caller and ends a patch
        /// run.
        /// </summary>
        private XmlTaskResultBase ApplyPatch(XmlTaskBase patch, List<string> warnings)
        {
            // Stays null when the service call throws, and that null is what Map receives.
            ShiftTarget shiftTarget = null;

            switch (patch)
            {
                case CreateShiftTargetTaskXml createTask: {
                    try
                    {
                        shiftTarget = shiftTargetTaskService.CreateShiftTarget(createTask.ShiftTarget);
                    }
                    catch (Exception ex)
                    {
                        warnings.Add($"Shift target with identifier '{createTask.ShiftTarget.ExternalIdentifier}' cannot be created. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
                    }
                    return Map<XmlTaskResultShiftTarget>(shiftTarget);
                }
                case CreateOrUpdateShiftTargetTaskXml createOrUpdateTask: {
                    try
                    {
                        shiftTarget = shiftTargetTaskService.CreateOrUpdateShiftTarget(createOrUpdateTask.ShiftTarget);
                    }
                    catch (Exception ex)
                    {
                        warnings.Add($"Shift target with identifier '{createOrUpdateTask.ShiftTarget.ExternalIdentifier}' cannot be created or updated. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
                    }
                    return Map<XmlTaskResultShiftTarget>(shiftTarget);
                }
                case UpdateShiftTargetTaskXml updateTask: {
                    try
                    {
                        shiftTarget = shiftTargetTaskService.UpdateShiftTarget(updateTask.ShiftTarget);
                    }
                    catch (Exception ex)
                    {
                        warnings.Add($"Shift target with identifier '{updateTask.ShiftTarget.ExternalIdentifier}' cannot be updated. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
                    }
                    return Map<XmlTaskResultShiftTarget>(shiftTarget);
                }
                case RemoveShiftTargetTaskXml removeTask: {
                    try
                    {
                        // Remove has no shift target to map, so this case returns null whether or
                        // not the call succeeded.
                        shiftTargetTaskService.RemoveShiftTarget(removeTask.ExternalIdentifier);
                    }
                    catch (Exception ex)
                    {
                        warnings.Add($"Shift target with identifier '{removeTask.ExternalIdentifier}' cannot be removed. Error: {ex.Message}; Stack trace: {ex.StackTrace}");
                    }
                    return null;
                }
                default: {
                    throw new NotSupportedException(patch.GetType().Name);
                }
            }
        }

        /// <summary>
        /// The result serializer goes to the base handler. A null service is rejected at
        /// construction rather than on the first task.
        /// </summary>
        public ShiftTargetTasksHandler(XmlTaskResultSerializer resultSerializer, IShiftTargetTaskService shiftTargetTaskService) : base(resultSerializer)
        {
            this.shiftTargetTaskService = shiftTargetTaskService ?? throw new ArgumentNullException(nameof(shiftTargetTaskService));
        }
    }
}
