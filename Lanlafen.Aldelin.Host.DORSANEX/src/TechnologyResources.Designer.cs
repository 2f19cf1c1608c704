namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    ///   Represents a strongly typed resource class, that is used for looking up localized strings, etc.
    /// </summary>
    public class TechnologyResources {
        
        public const string FinalPeice_text = "FinalPeice_text";
        
        public const string TechnologyXCopy = "TechnologyXCopy";
        
        public const string TechnologyNameAlreadyExists = "TechnologyNameAlreadyExists";
        
        public const string EquipmentXAlreadyBusyByOrderY = "EquipmentXAlreadyBusyByOrderY";
        
        public const string FinalPeice = "FinalPeice";
        
        public const string StageXNotContainsProcessingProgramOperation = "StageXNotContainsProcessingProgramOperation";
        
        public const string QualityControl = "QualityControl";
        
        public const string CantRemoveOrderInStateX = "CantRemoveOrderInStateX";
        
        public const string AdjustmentPeice = "AdjustmentPeice";
        
        public const string Stage1 = "Stage1";
        
        public const string FinalBatch_text = "FinalBatch_text";
        
        public const string MemberOfGroupsCountX = "MemberOfGroupsCountX";
        
        public const string ProgramNotSpecifiedForEquipmentX = "ProgramNotSpecifiedForEquipmentX";
        
        public const string TechnologyXContainsDuplicatedStageNameY = "TechnologyXContainsDuplicatedStageNameY";
        
        public const string Technology_IsArchive = "Technology_IsArchive";
        
        public const string AdjustmentBatch = "AdjustmentBatch";
        
        public const string TechnologyXCopyY = "TechnologyXCopyY";
        
        public const string ProgramProcessing = "ProgramProcessing";
        
        public const string CloneTechnologyError = "CloneTechnologyError";
        
        public const string AdjustmentBatch_text = "AdjustmentBatch_text";
        
        public const string AdjustmentPeice_text = "AdjustmentPeice_text";
        
        public const string FinalBatch = "FinalBatch";
        
        public TechnologyResources() {
        }
    }
}
