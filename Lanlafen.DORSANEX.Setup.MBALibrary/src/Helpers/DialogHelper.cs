/*
 * Handles two account steps in the setup UI. The first is picking a user or object through the
 * Active Directory object picker dialog. The second is warning, at most once per name, when an
 * account lacks SeServiceLogonRight. A static list remembers every name already checked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Tulpep.ActiveDirectoryObjectPicker;
using MessageBox = System.Windows.MessageBox;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.Helpers
{
    public static class DialogHelper
    {
        /// <summary>
        /// This list only ever grows and lasts for the whole process.
        /// </summary>
        private static readonly List<string> UserNames = new List<string>();

        public static bool ShowAccountDialog(out string userPrincipialName)
        {
            var dialog = new DirectoryObjectPickerDialog
            {
                AllowedObjectTypes = ObjectTypes.All,
                DefaultObjectTypes = ObjectTypes.Users,
                AllowedLocations = Locations.All,
                DefaultLocations = Locations.JoinedDomain,
                MultiSelect = false,
                ShowAdvancedView = true
            };

            var result = dialog.ShowDialog();
            if (result == DialogResult.OK && dialog.SelectedObject != null)
            {
                // A UPN, when one is present, goes through NameTranslator.TranslateUpnToDownLevel.
                // Otherwise the object's Name is returned unchanged.
                userPrincipialName = string.IsNullOrEmpty(dialog.SelectedObject.Upn) ? dialog.SelectedObject.Name : NameTranslator.TranslateUpnToDownLevel(dialog.SelectedObject.Upn);
                return true;
            }

            userPrincipialName = string.Empty;
            return false;
        }

        public static void UserIsHaveRight(string userName, Window view)
        {
            if (UserNames.Contains(userName))
                return;

            // The name is recorded before any check. Later calls therefore return at once, even
            // for NT AUTHORITY accounts or when the rights lookup below throws.
            UserNames.Add(userName);

            if (userName.ToUpperInvariant().StartsWith(@"NT AUTHORITY"))
                return;

            // Only a warning is given and nothing is returned. The message box runs through the
            // dispatcher so that it appears on the UI thread, owned by view.
            if (!LsaUtility.GetRight(userName).Contains("SeServiceLogonRight"))
            {
                BootstrapApplication.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(view, string.Format(Strings.Str_UserDontHaveRights, userName), Strings.Str_Warning,
                             MessageBoxButton.OK, MessageBoxImage.Information);
                });
            }
        }
    }
}
