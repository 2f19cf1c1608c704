/*
 * Holds only string constants that name authorization, password policy and Active Directory
 * settings, and the class has no instance members. Being const, each value is copied into any
 * assembly that uses it at compile time, so changing one means rebuilding those callers.
 */
namespace Lanlafen.Aldelin.Host.Security
{
	public class SystemPermission
	{
		// Authorization
		public const string FormsAuthenticationEnabled = "92BF3220-E602-44F7-A159-52EF47C17A83";

		/// <summary>
		/// Verbatim and plain literals give the same string here, since none of the values contain
		/// escapes.
		/// </summary>
		public const string WindowsAuthenticationEnabled = "93956CA8-5EA3-49B5-814E-C8425064AEE6";

		public const string BarcodeAuthEnabled = @"0972645B-9C4E-49EE-A187-6825A3B600D6";

		/// <summary>
		/// Login and password rules follow.
		/// </summary>
		public const string LoginMinLength = @"AE36EED4-1B87-41F5-BFD6-0B8CAF6A753E";

		public const string PasswordMinLength = @"DA088481-7569-48CA-B66D-A7F627C925C1";

		public const string PasswordNumsRequered = @"67C3B0E7-3BDB-4E2D-80C6-A071B1C65E99";

		public const string PasswordLowerCaseRequered = @"A2DE157A-87AF-4046-9107-CE59EE18324F";

		public const string PasswordUpperCaseRequered = @"1800CA64-8A0F-4011-BDEF-7A540C1ED47E";

		public const string PasswordOtherRequered = @"BF44D1DC-F7BB-4D9A-BB40-63C3E176D467";

		public const string PasswordExpiredAt = @"23931DA7-4DC1-4515-995F-6FCBCCF3ABB5";

		/// <summary>
		/// Active Directory connection settings follow.
		/// </summary>
		public const string ActiveDirectory = @"CCB7283C-DB41-4CA6-8F99-A5B434037462";

		public const string ActiveDirectoryUser = @"508C0D2E-2676-4120-9735-963A508582D1";

		public const string ActiveDirectoryPassword = @"EE5D3C63-DE05-4DC6-AC97-CA7A7B715360";

		public const string ActiveDirectoryUseSSL = @"1DD94575-6D12-4110-BB4D-52E276DBE1D3";

		public const string ActiveDirectoryServer = @"BF6C31E2-7384-4CAD-8C33-6FAA081D660C";
	}
}
