/*
 * Public string constants, each equal to its own name, that match the resource keys read by the
 * internal generated Properties.Strings class; they hold key names, not localized text, so callers
 * get the message by passing one to that class's ResourceManager.GetString.
 */
namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>
    /// Code in this namespace that writes Strings gets this class, not Properties.Strings.
    /// </summary>
    public class Strings
    {
        public const string Error="Error";
        /// <summary>
        /// The resource text for this key has a {0} placeholder for a task id, so it needs
        /// string.Format after lookup; the same holds for the next key.
        /// </summary>
        public const string Str_Queue_Doesnt_Containt_Task_With_Id_X="Str_Queue_Doesnt_Containt_Task_With_Id_X";
        public const string Str_Task_With_Id_X_Not_Found_In_Tasks_Collection="Str_Task_With_Id_X_Not_Found_In_Tasks_Collection";
        public const string Canceled="Canceled";
        public const string Complete="Complete";
        public const string Ex_Assembly_with_the_specified_alias_is_already_loaded="Ex_Assembly_with_the_specified_alias_is_already_loaded";
        public const string InQueue="InQueue";
        public const string Str_Unloading_Host_Site_Domain="Str_Unloading_Host_Site_Domain";
        public const string Str_Domain_Build_Exc="Str_Domain_Build_Exc";
        public const string New="New";
        public const string Str_Error_Occured_While_Sending_Host_Site_Name="Str_Error_Occured_While_Sending_Host_Site_Name";
        public const string Str_Load_Configuration_Exc="Str_Load_Configuration_Exc";
        public const string Running="Running";
        public const string Str_Host_Provider_Is_Not_Running="Str_Host_Provider_Is_Not_Running";
        public const string Ex_Assembly_with_the_specified_full_name_is_already_loaded="Ex_Assembly_with_the_specified_full_name_is_already_loaded";
        public const string Str_Host_Provider_Already_Running="Str_Host_Provider_Already_Running";
        public const string Str_Assemlies_Load_Exc="Str_Assemlies_Load_Exc";
        public const string Ex_Workflow_compilation_failed="Ex_Workflow_compilation_failed";
    }
}
