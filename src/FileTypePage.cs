/*
 * Shows which kind of lookup or transaction file the wizard's conversion job uses, as radio
 * buttons the user cannot switch to another kind. When the page first loads, it reads the
 * WizardForm's Job, checks the one matching radio and disables the others. Labels and radio texts
 * come either from built-in strings or from a language INI file named by
 * ConversionForm.LanguageCode.
 */
using System;
using System.Windows.Forms;

namespace App
{
    public class FileTypePage : UserControl
    {
        private System.ComponentModel.IContainer components;

        private Label promptLabel;
        private Label transactionFileLabel;
        private Label lookupFileLabel;
        /// <summary>
        /// All four radios share this control as their container, so checking one clears the
        /// others.
        /// </summary>
        private RadioButton forgeAgLookupRadio;
        private RadioButton basicTransactionRadio;
        private RadioButton basicLookupRadio;
        private RadioButton cLookupRadio;

        public FileTypePage(WizardForm wizard)
        {
            InitializeComponent();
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
            transactionFileLabel = new System.Windows.Forms.Label();
            lookupFileLabel = new System.Windows.Forms.Label();
            forgeAgLookupRadio = new System.Windows.Forms.RadioButton();
            basicTransactionRadio = new System.Windows.Forms.RadioButton();
            basicLookupRadio = new System.Windows.Forms.RadioButton();
            cLookupRadio = new System.Windows.Forms.RadioButton();
            SuspendLayout();
            promptLabel.Location = new System.Drawing.Point(21, 17);
            promptLabel.Name = StringTable.ReadString(4559);
            promptLabel.Size = new System.Drawing.Size(339, 36);
            promptLabel.TabIndex = 8;
            promptLabel.Text = StringTable.ReadString(19788);
            transactionFileLabel.AutoSize = true;
            transactionFileLabel.Location = new System.Drawing.Point(20, 159);
            transactionFileLabel.Name = StringTable.ReadString(19924);
            transactionFileLabel.Size = new System.Drawing.Size(82, 13);
            transactionFileLabel.TabIndex = 18;
            transactionFileLabel.Text = StringTable.ReadString(19957);
            lookupFileLabel.AutoSize = true;
            lookupFileLabel.Location = new System.Drawing.Point(21, 62);
            lookupFileLabel.Name = StringTable.ReadString(19990);
            lookupFileLabel.Size = new System.Drawing.Size(60, 13);
            lookupFileLabel.TabIndex = 17;
            lookupFileLabel.Text = StringTable.ReadString(20013);
            forgeAgLookupRadio.AutoSize = true;
            forgeAgLookupRadio.BackColor = System.Drawing.Color.Transparent;
            forgeAgLookupRadio.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            forgeAgLookupRadio.Location = new System.Drawing.Point(23, 105);
            forgeAgLookupRadio.Name = StringTable.ReadString(20036);
            forgeAgLookupRadio.Size = new System.Drawing.Size(70, 17);
            forgeAgLookupRadio.TabIndex = 16;
            forgeAgLookupRadio.TabStop = true;
            forgeAgLookupRadio.Text = StringTable.ReadString(20075);
            forgeAgLookupRadio.UseVisualStyleBackColor = false;
            basicTransactionRadio.AutoSize = true;
            basicTransactionRadio.BackColor = System.Drawing.Color.Transparent;
            basicTransactionRadio.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            basicTransactionRadio.Location = new System.Drawing.Point(23, 178);
            basicTransactionRadio.Name = StringTable.ReadString(20092);
            basicTransactionRadio.Size = new System.Drawing.Size(120, 17);
            basicTransactionRadio.TabIndex = 15;
            basicTransactionRadio.TabStop = true;
            basicTransactionRadio.Text = StringTable.ReadString(20137);
            basicTransactionRadio.UseVisualStyleBackColor = false;
            basicLookupRadio.AutoSize = true;
            basicLookupRadio.BackColor = System.Drawing.Color.Transparent;
            basicLookupRadio.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            basicLookupRadio.Location = new System.Drawing.Point(23, 128);
            basicLookupRadio.Name = StringTable.ReadString(20172);
            basicLookupRadio.Size = new System.Drawing.Size(120, 17);
            basicLookupRadio.TabIndex = 14;
            basicLookupRadio.TabStop = true;
            basicLookupRadio.Text = StringTable.ReadString(20137);
            basicLookupRadio.UseVisualStyleBackColor = false;
            cLookupRadio.AutoSize = true;
            cLookupRadio.BackColor = System.Drawing.Color.Transparent;
            cLookupRadio.Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cLookupRadio.Location = new System.Drawing.Point(23, 82);
            cLookupRadio.Name = StringTable.ReadString(20207);
            cLookupRadio.Size = new System.Drawing.Size(97, 17);
            cLookupRadio.TabIndex = 13;
            cLookupRadio.TabStop = true;
            cLookupRadio.Text = StringTable.ReadString(20242);
            cLookupRadio.UseVisualStyleBackColor = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(transactionFileLabel);
            Controls.Add(lookupFileLabel);
            Controls.Add(forgeAgLookupRadio);
            Controls.Add(basicTransactionRadio);
            Controls.Add(basicLookupRadio);
            Controls.Add(cLookupRadio);
            Controls.Add(promptLabel);
            Font = new System.Drawing.Font(StringTable.ReadString(1), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            Name = StringTable.ReadString(20269);
            Size = new System.Drawing.Size(380, 288);
            Load += new System.EventHandler(FileTypePage_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// This runs when the page is first loaded, before it is first shown, so later changes to
        /// Job are not reflected. Parent must still be the WizardForm set in the constructor.
        /// </summary>
        private void FileTypePage_Load(object sender, EventArgs e)
        {
            // If neither the transaction flag nor one of the three tested program types applies,
            // no branch runs, and all four radios stay enabled with none checked here.
            ConversionJob job = ((WizardForm)Parent).Job;
            // The transaction flag is tested before ProgramType, so it takes precedence. For
            // example, a transaction job with ProgramType CProgramming selects the basic
            // transaction radio and disables the C lookup radio.
            if (job.IsTransactionFile)
            {
                basicTransactionRadio.Enabled = true;
                basicTransactionRadio.Checked = true;
                forgeAgLookupRadio.Enabled = false;
                cLookupRadio.Enabled = false;
                basicLookupRadio.Enabled = false;
            }
            else if (job.ProgramType == ProgramType.BasicProgramming)
            {
                basicLookupRadio.Enabled = true;
                basicLookupRadio.Checked = true;
                forgeAgLookupRadio.Enabled = false;
                cLookupRadio.Enabled = false;
                basicTransactionRadio.Enabled = false;
            }
            else if (job.ProgramType == ProgramType.CProgramming)
            {
                cLookupRadio.Enabled = true;
                cLookupRadio.Checked = true;
                forgeAgLookupRadio.Enabled = false;
                basicLookupRadio.Enabled = false;
                basicTransactionRadio.Enabled = false;
            }
            else if (job.ProgramType == ProgramType.ForgeAG)
            {
                forgeAgLookupRadio.Enabled = true;
                forgeAgLookupRadio.Checked = true;
                cLookupRadio.Enabled = false;
                basicLookupRadio.Enabled = false;
                basicTransactionRadio.Enabled = false;
            }
        }

        private void LoadLanguage()
        {
            // This replaces the designer texts set in InitializeComponent. A null or empty
            // LanguageCode selects built-in strings.
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
            {
                promptLabel.Text = LocalizedStrings.EditFileTypePageNotEditable;
                lookupFileLabel.Text = LocalizedStrings.WizardFileTypePageLookupFile;
                forgeAgLookupRadio.Text = LocalizedStrings.WizardFileTypePageForgeAgLookup;
                cLookupRadio.Text = LocalizedStrings.WizardFileTypePageCLookup;
                basicLookupRadio.Text = LocalizedStrings.WizardFileTypePageBasicLookup;
                transactionFileLabel.Text = LocalizedStrings.WizardFileTypePageTransactionFile;
                basicTransactionRadio.Text = LocalizedStrings.WizardFileTypePageBasicTransaction;
            }
            else
            {
                // The language code is used directly as the INI file path. Every text is read from
                // the same section, and a missing key yields an empty label.
                IniFile languageFile = new IniFile(ConversionForm.LanguageCode);
                promptLabel.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20302));
                lookupFileLabel.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20357));
                forgeAgLookupRadio.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20414));
                cLookupRadio.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20477));
                basicLookupRadio.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20528));
                transactionFileLabel.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20587));
                basicTransactionRadio.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(20654));
            }
        }
    }
}
