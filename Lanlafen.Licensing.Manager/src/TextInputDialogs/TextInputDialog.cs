/*
 * Shows a resizable Windows Forms dialog with a multiline, non-wrapping text box and OK and Cancel
 * buttons. Callers set and read the text and a dirty flag, which the dialog itself only sets from
 * its constructor argument.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using StringLookup;

namespace TextInputDialogs
{
	public class TextInputDialog : Form
	{
		private IContainer components = null;

		private TextBox textBox = null;

		private Button okButton = null;

		private Button cancelButton = null;

		private bool isDirty = false;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDirty()
		{
			return isDirty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDirty(bool e)
		{
			isDirty = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetText()
		{
			return textBox.Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetText(string e)
		{
			textBox.Text = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool ProcessCmdKey(ref Message e, Keys o)
		{
			// Escape closes the form, then the key still reaches the base handler.
			if (o == Keys.Escape)
			{
				Close();
			}
			return base.ProcessCmdKey(ref e, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextInputDialog(bool e)
		{
			SetDirty(e);
			// GetText and SetText dereference textBox, so they work only after this call.
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool e)
		{
			if (e)
			{
				IDisposable disposable = components;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			base.Dispose(e);
		}

		/// <summary>
		/// Each button's DialogResult closes a ShowDialog call with OK or Cancel, and the anchors
		/// stretch the text box while keeping the buttons bottom-right.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TextInputDialog));
			textBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			textBox.Font = new Font(LiteralTable.GetString(0), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
			textBox.Location = new Point(10, 10);
			textBox.Margin = new Padding(2);
			textBox.Multiline = true;
			textBox.Name = LiteralTable.GetString(20);
			textBox.ScrollBars = ScrollBars.Both;
			textBox.Size = new Size(519, 309);
			textBox.TabIndex = 0;
			textBox.WordWrap = false;

			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(346, 330);
			okButton.Margin = new Padding(2);
			okButton.Name = LiteralTable.GetString(44);
			okButton.Size = new Size(89, 25);
			okButton.TabIndex = 1;
			okButton.Text = LiteralTable.GetString(68);
			okButton.UseVisualStyleBackColor = true;

			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(439, 330);
			cancelButton.Margin = new Padding(2);
			cancelButton.Name = LiteralTable.GetString(86);
			cancelButton.Size = new Size(89, 25);
			cancelButton.TabIndex = 2;
			cancelButton.Text = LiteralTable.GetString(104);
			cancelButton.UseVisualStyleBackColor = true;

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			AutoScroll = true;
			ClientSize = new Size(539, 366);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(textBox);
			Icon = (Icon)resources.GetObject(LiteralTable.GetString(118));
			Margin = new Padding(2);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = LiteralTable.GetString(142);
			StartPosition = FormStartPosition.CenterParent;
			Text = LiteralTable.GetString(168);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
