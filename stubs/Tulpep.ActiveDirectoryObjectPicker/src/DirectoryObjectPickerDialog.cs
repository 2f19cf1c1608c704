// Stand-in for Tulpep.ActiveDirectoryObjectPicker.DirectoryObjectPickerDialog: instead of the
// Windows object picker it asks for the account name in a plain dialog and accepts only an account
// that Windows resolves to a security identifier.
using System;
using System.Security.Principal;
using System.Windows.Forms;

namespace Tulpep.ActiveDirectoryObjectPicker
{
  public class DirectoryObjectPickerDialog : CommonDialog
  {
    public ObjectTypes AllowedObjectTypes { get; set; }
    public ObjectTypes DefaultObjectTypes { get; set; }
    public Locations AllowedLocations { get; set; }
    public Locations DefaultLocations { get; set; }
    public bool MultiSelect { get; set; }
    public bool ShowAdvancedView { get; set; }

    public DirectoryObject SelectedObject { get; private set; }

    public override void Reset() => SelectedObject = null;

    protected override bool RunDialog(IntPtr hwndOwner)
    {
      using (var form = new Form { Text = "Select User", Width = 360, Height = 140, FormBorderStyle = FormBorderStyle.FixedDialog,
               StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
      {
        var name = new TextBox { Left = 12, Top = 12, Width = 320 };
        var ok = new Button { Text = "OK", Left = 176, Top = 48, DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Cancel", Left = 257, Top = 48, DialogResult = DialogResult.Cancel };
        form.Controls.AddRange(new Control[] { name, ok, cancel });
        form.AcceptButton = ok;
        form.CancelButton = cancel;
        form.FormClosing += (s, e) =>
        {
          if (form.DialogResult != DialogResult.OK)
            return;
          SelectedObject = Resolve(name.Text.Trim());
          if (SelectedObject != null)
            return;
          MessageBox.Show(form, "Account not found: " + name.Text, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          e.Cancel = true;
        };
        return form.ShowDialog(NativeWindow.FromHandle(hwndOwner)) == DialogResult.OK;
      }
    }

    private static DirectoryObject Resolve(string account)
    {
      try
      {
        var sid = (SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier));
        var downLevel = ((NTAccount)sid.Translate(typeof(NTAccount))).Value;
        return new DirectoryObject(downLevel, account.Contains("@") ? account : string.Empty);
      }
      catch (IdentityNotMappedException)
      {
        return null;
      }
    }
  }
}
