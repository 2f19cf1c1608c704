/*
 * Defines one string constant for each key in a fixed set of security-related text keys, so that
 * callers can write a compile-checked member name instead of typing the key literal. Every
 * constant's value is exactly the text of its own identifier, and the verbatim literals contain no
 * escapes or braces, so each key is just that plain text. The class has no methods, fields with
 * state, or required call order. Callers only read these values, and because they are const, the
 * C# compiler copies each value into the code that uses it.
 */
using System.Resources;

namespace Lanlafen.Aldelin.Host.Security
{
	/// <summary>
	/// The class is not static and declares no constructor, so the compiler supplies a public
	/// parameterless one. An instance would carry no state, and every member is reached through the
	/// type name, as in SecurityResources.Profile.
	/// </summary>
	public class SecurityResources
	{
		/// <summary>
		/// Every entry follows the rule shown here: the value is the identifier spelled out,
		/// character for character and with the same case. Renaming a constant through a
		/// refactoring tool changes only the identifier, so the literal must be edited by hand to
		/// keep this rule.
		/// </summary>
		public const string Str_Value_Must_Be_Grater = @"Str_Value_Must_Be_Grater";
		public const string AllowLogin = @"AllowLogin";
		/// <summary>
		/// The letters X and Y in names like this one, and the digit 0 in names such as
		/// User0NotFound, are ordinary characters of the key. The literal itself holds no {0}-style
		/// placeholders, so formatting this key's value directly would leave it unchanged.
		/// </summary>
		public const string Str_User_With_Login_X_In_Domain_Y_Already_Exist = @"Str_User_With_Login_X_In_Domain_Y_Already_Exist";
		public const string LoginMinLength = @"LoginMinLength";
		public const string BarcodeAuthEnabled = @"BarcodeAuthEnabled";
		public const string AdministratorName = @"AdministratorName";
		public const string PasswordOtherRequered = @"PasswordOtherRequered";
		public const string InternalErrorSignInWithMicrosoftAccount = @"InternalErrorSignInWithMicrosoftAccount";
		/// <summary>
		/// Entries are in no meaningful order. For example, the MenuGroup_ keys are spread through
		/// the list, and the compiler treats const members the same whatever their position, so
		/// reordering them changes nothing.
		/// </summary>
		public const string MenuGroup_Administative = @"MenuGroup_Administative";
		public const string Ex_Password_is_expired = @"Ex_Password_is_expired";
		public const string AdministratorIsForbiddenToDelete = @"AdministratorIsForbiddenToDelete";
		public const string Str_Cant_Remove_Role_X_From_User_With_UserName_Y = @"Str_Cant_Remove_Role_X_From_User_With_UserName_Y";
		public const string Str_opened = @"Str_opened";
		public const string Str_Barcode_Auth_Disabled = @"Str_Barcode_Auth_Disabled";
		public const string Str_Login_In_Use = @"Str_Login_In_Use";
		public const string WindowsAccountAlreadyUsed = @"WindowsAccountAlreadyUsed";
		public const string Str_Windows_Auth_Disabled = @"Str_Windows_Auth_Disabled";
		public const string SetUserPassword = @"SetUserPassword";
		public const string Str_Password_Too_Short = @"Str_Password_Too_Short";
		public const string Profile = @"Profile";
		public const string EditUser = @"EditUser";
		public const string SystemUserIsForbiddenToDelete = @"SystemUserIsForbiddenToDelete";
		public const string Str_View_Not_Available = @"Str_View_Not_Available";
		public const string AdministratorsGroupIsForbiddenToDelete = @"AdministratorsGroupIsForbiddenToDelete";
		public const string Str_Password_Expiration_Days_Must_Be_Between_X_And_Y = @"Str_Password_Expiration_Days_Must_Be_Between_X_And_Y";
		/// <summary>
		/// C# requires identifiers within one class to be distinct, and every value equals its
		/// identifier, so no two constants can share a key string. A duplicate key would first show
		/// up here as a compile error.
		/// </summary>
		public const string Ex_Id_already_exists = @"Ex_Id_already_exists";
		public const string ApplicationLoginIsForbiddenToDelete = @"ApplicationLoginIsForbiddenToDelete";
		public const string Str_Cant_Remove_User_X = @"Str_Cant_Remove_User_X";
		public const string Str_Password_Changed = @"Str_Password_Changed";
		public const string PasswordUpperCaseRequered = @"PasswordUpperCaseRequered";
		public const string User0NotFound = @"User0NotFound";
		public const string Str_Position_With_Name_X_Already_Exist_In_Dep_Y = @"Str_Position_With_Name_X_Already_Exist_In_Dep_Y";
		/// <summary>
		/// As a const, this value is fixed at compile time, so it can be used where the language
		/// demands a constant, such as a case label in a switch on a string or an attribute
		/// argument.
		/// </summary>
		public const string Str_Field_Length_Must_Be_Less_Then = @"Str_Field_Length_Must_Be_Less_Then";
		public const string Ex_Password_is_not_defined = @"Ex_Password_is_not_defined";
		public const string MicrosoftUser0NotFound = @"MicrosoftUser0NotFound";
		public const string Str_Password_Required = @"Str_Password_Required";
		public const string Ex_Id_not_found = @"Ex_Id_not_found";
		public const string Str_Forms_Auth_Disabled = @"Str_Forms_Auth_Disabled";
		public const string Ex_Not_found_of_such_domain_user = @"Ex_Not_found_of_such_domain_user";
		public const string Str_New_Password_Required = @"Str_New_Password_Required";
		public const string AdministratorsGroupName = @"AdministratorsGroupName";
		public const string Blocked = @"Blocked";
		public const string Str_Password_Require_Non_Letter_Or_Digit = @"Str_Password_Require_Non_Letter_Or_Digit";
		public const string Str_Old_Password_Not_Valid = @"Str_Old_Password_Not_Valid";
		public const string Str_Invalid_Phone_Format = @"Str_Invalid_Phone_Format";
		public const string Str_Cant_Create_Admin_User_X = @"Str_Cant_Create_Admin_User_X";
		public const string UserIsProvisionedEditingRestricted = @"UserIsProvisionedEditingRestricted";
		public const string Barcode = @"Barcode";
		public const string SsoMustBeSingle = @"SsoMustBeSingle";
		public const string MenuGroup_Entrance = @"MenuGroup_Entrance";
		public const string Str_Password_And_Confirm_Doesnt_Match = @"Str_Password_And_Confirm_Doesnt_Match";
		public const string CreateUser = @"CreateUser";
		public const string Str_AccessDenyed = @"Str_AccessDenyed";
		public const string ApplicationLoginOwnerUserIsForbiddenToDelete = @"ApplicationLoginOwnerUserIsForbiddenToDelete";
		/// <summary>
		/// Changing any value here without rebuilding every assembly that uses the constant leaves
		/// those assemblies with the old string, because const values are copied into the caller
		/// when it is compiled.
		/// </summary>
		public const string PasswordExpiredAt = @"PasswordExpiredAt";
		public const string CreateGroup = @"CreateGroup";
		public const string GrantRevoke = @"GrantRevoke";
		public const string MenuGroup_UsersRegistration = @"MenuGroup_UsersRegistration";
		public const string Str_AnotherUserHaveSameBarcode = @"Str_AnotherUserHaveSameBarcode";
		public const string Str_BarcodeAlreadyExists = @"Str_BarcodeAlreadyExists";
		public const string Str_Login_Too_Short = @"Str_Login_Too_Short";
		public const string Str_Password_Require_Upper = @"Str_Password_Require_Upper";
		public const string DropUser = @"DropUser";
		/// <summary>
		/// The leading and trailing underscores are part of the key. The value is the ten-character
		/// string "_password_", so a lookup that trimmed underscores would no longer match it.
		/// </summary>
		public const string _password_ = @"_password_";
		public const string Str_Confirm_Password_Required = @"Str_Confirm_Password_Required";
		public const string Str_Wrong_Barcode = @"Str_Wrong_Barcode";
		public const string IdentityProviderHasUsers = @"IdentityProviderHasUsers";
		public const string Str_Position_Not_Found_In_Department_X = @"Str_Position_Not_Found_In_Department_X";
		public const string Str_Department_With_Name_X_Already_Exist = @"Str_Department_With_Name_X_Already_Exist";
		public const string ApplicationLoginOwnerUserIsForbiddenToDeactivate = @"ApplicationLoginOwnerUserIsForbiddenToDeactivate";
		public const string Str_Cant_Remove_User_Permamently = @"Str_Cant_Remove_User_Permamently";
		public const string PasswordNumsRequered = @"PasswordNumsRequered";
		public const string Str_User_Blocked = @"Str_User_Blocked";
		public const string Str_Department_Required = @"Str_Department_Required";
		public const string Str_Position_Name_Required = @"Str_Position_Name_Required";
		public const string Str_Old_Password_Required = @"Str_Old_Password_Required";
		public const string ActiveDirectoryUser = @"ActiveDirectoryUser";
		public const string ViewSecurity = @"ViewSecurity";
		public const string PasswordLowerCaseRequered = @"PasswordLowerCaseRequered";
		public const string EditGroup = @"EditGroup";
		public const string DenyLogin = @"DenyLogin";
		public const string DefaultGroupsForNewUser = @"DefaultGroupsForNewUser";
		public const string GroupName0AlreadyExists = @"GroupName0AlreadyExists";
		public const string LogInWithMicrosoft = @"LogInWithMicrosoft";
		public const string MenuGroup_Security = @"MenuGroup_Security";
		public const string ActiveDirectoryUseSSL = @"ActiveDirectoryUseSSL";
		public const string SystemUserName = @"SystemUserName";
		public const string Str_Min_Password_Length_Must_Be_Between_X_And_Y = @"Str_Min_Password_Length_Must_Be_Between_X_And_Y";
		public const string Ex_Unknown_action = @"Ex_Unknown_action";
		public const string AllowUserSelfRegister = @"AllowUserSelfRegister";
		public const string Str_Cant_Remove_Role_With_Name_X = @"Str_Cant_Remove_Role_With_Name_X";
		public const string Str_Cant_Block_User_With_UserName_X = @"Str_Cant_Block_User_With_UserName_X";
		/// <summary>
		/// UserNotFound, Str_User_Not_Found and User0NotFound are three separate keys with three
		/// different strings. Choosing between them changes which text is looked up, not just how
		/// the code reads.
		/// </summary>
		public const string UserNotFound = @"UserNotFound";
		public const string Str_Role_Not_Found = @"Str_Role_Not_Found";
		public const string Str_Department_Not_Found = @"Str_Department_Not_Found";
		public const string Str_Enum_Type_Not_Found = @"Str_Enum_Type_Not_Found";
		public const string Deleted = @"Deleted";
		public const string PasswordMinLength = @"PasswordMinLength";
		public const string MenuGroup_Passwords = @"MenuGroup_Passwords";
		public const string ActiveDirectoryPassword = @"ActiveDirectoryPassword";
		public const string IdentityProviderHasGroups = @"IdentityProviderHasGroups";
		public const string AdministratorIsForbiddenToDeactivate = @"AdministratorIsForbiddenToDeactivate";
		public const string LogOutOfDorsanex = @"LogOutOfDorsanex";
		public const string Str_Invalid_Email = @"Str_Invalid_Email";
		public const string Str_UserName_Cant_Be_Empty = @"Str_UserName_Cant_Be_Empty";
		public const string Str_Departmanet_Name_Required = @"Str_Departmanet_Name_Required";
		/// <summary>
		/// UserDeactivated and Str_User_Deleted are likewise separate keys from Deleted, Active and
		/// Blocked. Each constant maps to its own string, and none is derived from another.
		/// </summary>
		public const string UserDeactivated = @"UserDeactivated";
		public const string Str_User_Not_Found = @"Str_User_Not_Found";
		public const string Forms = @"Forms";
		public const string LogOutOfMicrosoftAccount = @"LogOutOfMicrosoftAccount";
		public const string ActiveDirectoryServer = @"ActiveDirectoryServer";
		public const string Str_Wrong_UserName_Or_Password = @"Str_Wrong_UserName_Or_Password";
		public const string Str_Enter_Role_Name = @"Str_Enter_Role_Name";
		public const string Str_User_With_Login_X_Already_Exist = @"Str_User_With_Login_X_Already_Exist";
		public const string Str_Role_With_Name_X_Already_Exist = @"Str_Role_With_Name_X_Already_Exist";
		public const string Str_Password_Require_Lower = @"Str_Password_Require_Lower";
		public const string FormsAuthenticationEnabled = @"FormsAuthenticationEnabled";
		public const string ActiveDirectory = @"ActiveDirectory";
		public const string Str_UserName_Required = @"Str_UserName_Required";
		public const string DropGroup = @"DropGroup";
		public const string Str_User_Deleted = @"Str_User_Deleted";
		public const string Str_Password_Require_Digit = @"Str_Password_Require_Digit";
		public const string Str_Password_Mus_Be_At_Least = @"Str_Password_Mus_Be_At_Least";
		public const string UsersGroupName = @"UsersGroupName";
		/// <summary>
		/// Despite its name, this value is not an empty string. It is the seven-character text
		/// "_empty_", so a check such as string.IsNullOrEmpty on it returns false.
		/// </summary>
		public const string _empty_ = @"_empty_";
		public const string Security = @"Security";
		public const string Active = @"Active";
		public const string Str_Old_Password_Not_Equal = @"Str_Old_Password_Not_Equal";
		public const string Str_Position_With_Name_X_Already_Exist = @"Str_Position_With_Name_X_Already_Exist";
		/// <summary>
		/// WindowsAuthenticationEnabled, FormsAuthenticationEnabled and
		/// FormsInheritanceAuthenticationEnabled differ only in their text. A caller that compares
		/// keys must use the exact constant, since the strings share a suffix but are not equal.
		/// </summary>
		public const string WindowsAuthenticationEnabled = @"WindowsAuthenticationEnabled";
		public const string FormsInheritanceAuthenticationEnabled = @"FormsInheritanceAuthenticationEnabled";
		public const string SystemUserIsForbiddenToDeactivate = @"SystemUserIsForbiddenToDeactivate";
		public const string Str_Role_Already_Contains = @"Str_Role_Already_Contains";
		/// <summary>
		/// To add a key, declare another public const string whose verbatim value repeats the
		/// identifier exactly, as every entry above does. Position in the list does not matter.
		/// </summary>
		public const string Str_Cant_Edit_Role_With_Name_X = @"Str_Cant_Edit_Role_With_Name_X";
	}
}
