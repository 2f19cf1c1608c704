namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Title keys of the host's entities and fields, for [Title]; each constant's value equals its name and is
    /// translated as a key of the localization resources (TitleService).
    /// </summary>
    public static class Strings
    {
        public const string title_behaviour = "title_behaviour";
        public const string title_category = "title_category";
        public const string title_channel = "title_channel";
        public const string title_code = "title_code";
        public const string title_comment = "title_comment";
        public const string title_department = "title_department";
        public const string title_description = "title_description";
        public const string title_name = "title_name";
        public const string title_processingType = "title_processingType";
        public const string title_programType = "title_programType";
        public const string title_referenceBookOfControlProgramProcessingType = "title_referenceBookOfControlProgramProcessingType";
        public const string title_referenceBookOfControlProgramTag = "title_referenceBookOfControlProgramTag";
        public const string title_referenceBookOfControlProgramType = "title_referenceBookOfControlProgramType";
        public const string title_referenceBookOfControlPrograms = "title_referenceBookOfControlPrograms";
        public const string title_referenceBookOfDowntimeReasonType = "title_referenceBookOfDowntimeReasonType";
        public const string title_stageEquipments = "title_stageEquipments";
        public const string title_versions = "title_versions";
    }
}
