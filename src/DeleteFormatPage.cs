/*
 * A page with a prompt and one button that asks the owning WizardForm to delete the format. The
 * page starts hidden, and its texts come either from built-in strings or from a language INI file
 * chosen by ConversionForm.LanguageCode.
 */
using System;
using System.Windows.Forms;

namespace App
{
    public class DeleteFormatPage : UserControl
    {
        private System.ComponentModel.IContainer components;

        private Label promptLabel;
        private Button deleteButton;

        public DeleteFormatPage(WizardForm wizard)
        {
            InitializeComponent();
            // Parent must be the WizardForm before any click happens, because the click handler
            // casts Parent back to it.
            Parent = wizard;
            Visible = false;
            LoadLanguage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            promptLabel = new System.Windows.Forms.Label();
            deleteButton = new System.Windows.Forms.Button();
            SuspendLayout();
            promptLabel.AutoSize = true;
            promptLabel.BackColor = System.Drawing.Color.Transparent;
            promptLabel.Location = new System.Drawing.Point(21, 17);
            promptLabel.Name = StringTable.ReadString(4559);
            promptLabel.Size = new System.Drawing.Size(262, 13);
            promptLabel.TabIndex = 8;
            promptLabel.Text = StringTable.ReadString(20723);
            deleteButton.Location = new System.Drawing.Point(24, 43);
            deleteButton.Name = StringTable.ReadString(20834);
            deleteButton.Size = new System.Drawing.Size(127, 23);
            deleteButton.TabIndex = 9;
            deleteButton.Text = StringTable.ReadString(20865);
            deleteButton.UseVisualStyleBackColor = true;
            deleteButton.Click += new System.EventHandler(deleteButton_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(deleteButton);
            Controls.Add(promptLabel);
            Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Name = StringTable.ReadString(20892);
            Size = new System.Drawing.Size(380, 288);
            ResumeLayout(false);
            PerformLayout();
        }

        public void SetDeleteEnabled(bool enabled)
        {
            deleteButton.Enabled = enabled;
        }

        /// <summary>
        /// The cast throws InvalidCastException if Parent is not a WizardForm.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            ((WizardForm)Parent).DeleteFormat();
        }

        private void LoadLanguage()
        {
            // This replaces the designer texts. A null or empty code selects built-in strings; any
            // other code is used as the INI file path.
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
            {
                promptLabel.Text = LocalizedStrings.EditDeleteFormatPagePrompt;
                deleteButton.Text = LocalizedStrings.EditDeleteFormatPageDeleteFormat;
            }
            else
            {
                IniFile languageFile = new IniFile(ConversionForm.LanguageCode);
                promptLabel.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20933));
                deleteButton.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20986));
            }
        }
    }
}
