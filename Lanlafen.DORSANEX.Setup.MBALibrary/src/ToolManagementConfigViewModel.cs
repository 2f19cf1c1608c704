/*
 * Supplies the ToolManagement page's titles, description, default database name and default port
 * to the shared service base class, which does all loading, validation and saving.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Configuration page for the ToolManagement service. Its defaults are database
    /// DORSANEX.ToolManagement and port 6180.
    /// </summary>
    public class ToolManagementConfigViewModel : ServiceWithDatabaseAndUserViewModel
    {
        public override string StepTitle => Strings.Str_ToolManagementStepTitle;

        /// <summary>
        /// Fixed text that replaces the base class's title, which would otherwise come from the
        /// model's short name.
        /// </summary>
        public override string ShortTitle => "ToolManagement";

        public override string DefaultDatabaseName => @"DORSANEX.ToolManagement";

        public override string StepDescription => Strings.Str_ToolManagementDescription;

        public override ushort DefaultPort => 6180;

        public ToolManagementConfigViewModel(WizardViewModel wizard, IModelWithAccountWebPortDb model)
            : base(wizard, model)
        {
        }
    }
}
