/*
 * Checks that in each stage of one technology version every pair of consecutive operations,
 * ordered by Order, has a type transition listed in a fixed table. At the first pair that is not
 * listed it throws InvalidOperationException with a localized message naming the stage and both
 * operations. The version is fixed at construction, and EnsureValid walks its stages one by one,
 * so checking stops at the first failing stage.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

using static Lanlafen.Aldelin.Host.Base.ResourceManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyVersionValidator 
    {
        /// <summary>
        /// Allowed (previous, next) type pairs. Operation may be followed by any type listed here,
        /// QualityControl, Movement and LabWork by anything but Operation, and Extra only by Extra.
        /// Tuple compares by value, so Contains matches a freshly created pair.
        /// </summary>
        private Tuple<TechnologyOperationType, TechnologyOperationType>[] possibleMovements = 
        {
            Tuple.Create(TechnologyOperationType.Operation, TechnologyOperationType.Operation),
            Tuple.Create(TechnologyOperationType.Operation, TechnologyOperationType.QualityControl),
            Tuple.Create(TechnologyOperationType.Operation, TechnologyOperationType.Movement),
            Tuple.Create(TechnologyOperationType.Operation, TechnologyOperationType.LabWork),
            Tuple.Create(TechnologyOperationType.Operation, TechnologyOperationType.Extra),

            Tuple.Create(TechnologyOperationType.QualityControl, TechnologyOperationType.QualityControl),
            Tuple.Create(TechnologyOperationType.QualityControl, TechnologyOperationType.Movement),
            Tuple.Create(TechnologyOperationType.QualityControl, TechnologyOperationType.LabWork),
            Tuple.Create(TechnologyOperationType.QualityControl, TechnologyOperationType.Extra),

            Tuple.Create(TechnologyOperationType.Movement, TechnologyOperationType.QualityControl),
            Tuple.Create(TechnologyOperationType.Movement, TechnologyOperationType.Movement),
            Tuple.Create(TechnologyOperationType.Movement, TechnologyOperationType.LabWork),
            Tuple.Create(TechnologyOperationType.Movement, TechnologyOperationType.Extra),

            Tuple.Create(TechnologyOperationType.LabWork, TechnologyOperationType.QualityControl),
            Tuple.Create(TechnologyOperationType.LabWork, TechnologyOperationType.Movement),
            Tuple.Create(TechnologyOperationType.LabWork, TechnologyOperationType.LabWork),
            Tuple.Create(TechnologyOperationType.LabWork, TechnologyOperationType.Extra),

            Tuple.Create(TechnologyOperationType.Extra, TechnologyOperationType.Extra),
            
        };
        
        private readonly TechnologyVersion technologyVersion;

        public void EnsureValid()
        {
            foreach (var stage in technologyVersion.Stages)
            {
                EnsureValidStage(stage);
            }
        }

        private void EnsureValidStage(TechnologyStage stage)
        {
            var operations = stage.Operations.OrderBy(x => x.Order).ToArray();
            // With zero or one operation there is no pair to check.
            if (operations.Length <= 1) return;

            for (var i = 1; i < operations.Length; i++)
            {
                var previousOperation = operations[i - 1];
                var currentOperation = operations[i];

                // Types Operation, QualityControl, Operation pass the first pair but throw on
                // (QualityControl, Operation).
                var sequence = Tuple.Create(previousOperation.Type, currentOperation.Type);
                if (!possibleMovements.Contains(sequence))
                {
                    throw new InvalidOperationException(GetString("stageXUnavailableChangeStateYToStateZ", stage, previousOperation, currentOperation));
                }
            }
        }

        #region Constructors
        public TechnologyVersionValidator(TechnologyVersion technologyVersion)
        {
            this.technologyVersion = technologyVersion;
        }
        #endregion
    }
}
