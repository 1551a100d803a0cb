/*
 * A wizard page where the user chooses whether conversion output goes to the default location or
 * to a path they type or browse to, and, for some job types, enters a RAM base address. The
 * constructor attaches the page to the wizard, hides it and sets its captions. On Load it reads
 * the wizard's job to preselect a radio button and fill the fields. The CheckedChanged handler
 * then keeps the path box and Browse button enabled only while the new-location option is checked,
 * and the properties return the entered text unvalidated.
 */
namespace App
{
    using CipherLab.Data.ConverterLib;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DestinationPageControl : UserControl
    {
        private IContainer components;
        private FolderBrowserDialog folderBrowserDialog;
        private TextBox txtRamBase;
        private Label lblInput;
        private RadioButton rbOutputNewLocation;
        private RadioButton rbOutputDefaultLocation;
        private Button btnBrowse;
        private TextBox txtOutputDir;

        public DestinationPageControl(WizardForm wizard)
        {
            this.InitializeComponent();
            // DestinationPage_Load casts Parent to WizardForm to read the job, so the page must
            // stay parented to the wizard before it loads.
            base.Parent = wizard;
            this.Visible = false;
            this.ApplyLanguage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the new-location radio has a CheckedChanged handler. That is enough because both
        /// radios share one container, so checking either one unchecks it and fires the handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.txtRamBase = new TextBox();
            this.lblInput = new Label();
            this.rbOutputNewLocation = new RadioButton();
            this.rbOutputDefaultLocation = new RadioButton();
            this.btnBrowse = new Button();
            this.txtOutputDir = new TextBox();
            base.SuspendLayout();
            this.txtRamBase.Location = new Point(22, 143);
            this.txtRamBase.MaxLength = 8;
            this.txtRamBase.Name = "txtRAMbase";
            this.txtRamBase.Size = new Size(339, 21);
            this.txtRamBase.TabIndex = 13;
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new Point(19, 127);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new Size(270, 13);
            this.lblInput.TabIndex = 12;
            this.lblInput.Text = "Please specify a base address of RAM(hex.)";
            this.rbOutputNewLocation.AutoSize = true;
            this.rbOutputNewLocation.Location = new Point(22, 41);
            this.rbOutputNewLocation.Name = "rbOutputNewLocation";
            this.rbOutputNewLocation.Size = new Size(132, 17);
            this.rbOutputNewLocation.TabIndex = 18;
            this.rbOutputNewLocation.TabStop = true;
            this.rbOutputNewLocation.Text = "Save output file to new location:";
            this.rbOutputNewLocation.UseVisualStyleBackColor = true;
            this.rbOutputNewLocation.CheckedChanged += new EventHandler(this.rbOutputNewLocation_CheckedChanged);
            this.rbOutputDefaultLocation.AutoSize = true;
            this.rbOutputDefaultLocation.Location = new Point(22, 17);
            this.rbOutputDefaultLocation.Name = "rbOutputDefaultLocation";
            this.rbOutputDefaultLocation.Size = new Size(238, 17);
            this.rbOutputDefaultLocation.TabIndex = 17;
            this.rbOutputDefaultLocation.TabStop = true;
            this.rbOutputDefaultLocation.Text = "Use default save location for output file";
            this.rbOutputDefaultLocation.UseVisualStyleBackColor = true;
            this.btnBrowse.BackColor = Color.Transparent;
            this.btnBrowse.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnBrowse.Location = new Point(286, 91);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 25);
            this.btnBrowse.TabIndex = 16;
            this.btnBrowse.Text = "&Browse...";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.txtOutputDir.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtOutputDir.Location = new Point(41, 64);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.Size = new Size(320, 21);
            this.txtOutputDir.TabIndex = 15;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.rbOutputNewLocation);
            base.Controls.Add(this.rbOutputDefaultLocation);
            base.Controls.Add(this.btnBrowse);
            base.Controls.Add(this.txtOutputDir);
            base.Controls.Add(this.txtRamBase);
            base.Controls.Add(this.lblInput);
            base.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = "WizardDestinationPage";
            base.Size = new Size(380, 288);
            base.Load += new EventHandler(this.DestinationPage_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public bool UseNewLocation
        {
            get
            {
                return this.rbOutputNewLocation.Checked;
            }
        }

        /// <summary>
        /// Returns null whenever the default-location option is selected, even if the box still
        /// holds text. CustomPathInput returns the box text in every case.
        /// </summary>
        public string CustomPath
        {
            get
            {
                if (!this.UseNewLocation)
                {
                    return null;
                }
                return this.txtOutputDir.Text;
            }
        }

        public string CustomPathInput
        {
            get
            {
                return this.txtOutputDir.Text;
            }
        }

        public string RamBaseAddress
        {
            get
            {
                return this.txtRamBase.Text;
            }
        }

        private void ApplyLanguage()
        {
            // A null or empty language code uses the built-in localized strings. Any other code is
            // passed to IniFile, and every caption is read from its "string_8" section.
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
            {
                this.rbOutputDefaultLocation.Text = LocalizedStrings.WizardDestinationPageDefaultLocation;
                this.rbOutputNewLocation.Text = LocalizedStrings.WizardDestinationPageNewLocation;
                this.btnBrowse.Text = LocalizedStrings.Browse + "...";
                this.lblInput.Text = LocalizedStrings.WizardDestinationPageEnterOutput;
            }
            else
            {
                IniFile languageFile = new IniFile(ConversionForm.LanguageCode);
                this.rbOutputDefaultLocation.Text = languageFile.ReadValue("string_8", "WizardDestinationPageDefaultLocation");
                this.rbOutputNewLocation.Text = languageFile.ReadValue("string_8", "WizardDestinationPageNewLocation");
                // Both branches append "..." after the looked-up word, so neither the resources
                // nor the INI file supply the ellipsis.
                this.btnBrowse.Text = languageFile.ReadValue("string_8", "Browse") + "...";
                this.lblInput.Text = languageFile.ReadValue("string_8", "WizardDestinationPageEnterOutput");
            }
        }

        private void DestinationPage_Load(object sender, EventArgs e)
        {
            ConversionJob job = ((WizardForm) this.Parent).Job;
            // An output file equal to the job's default path counts as the default choice. Going
            // back to this page after keeping the default therefore still checks the default
            // radio.
            if (string.IsNullOrEmpty(job.OutputFile) || job.OutputFile == job.DefaultOutputFile)
            {
                // Checking the default radio raises no event if the new-location radio was never
                // checked, so the path box and Browse button are disabled explicitly here.
                this.rbOutputDefaultLocation.Checked = true;
                this.txtOutputDir.Enabled = false;
                this.btnBrowse.Enabled = false;
            }
            else
            {
                this.rbOutputNewLocation.Checked = true;
                this.txtOutputDir.Enabled = true;
                this.txtOutputDir.Text = job.OutputFile;
                this.btnBrowse.Enabled = true;
            }
            // The RAM base is asked for only with multi-input RAM sources of C or BASIC programs.
            // Otherwise it is cleared, so RamBaseAddress returns an empty string.
            if (job.SourceType == SourceType.Pc2RamMultiInput && (job.ProgramType == ProgramType.CProgramming || job.ProgramType == ProgramType.BasicProgramming))
            {
                this.lblInput.Visible = true;
                this.txtRamBase.Enabled = true;
                this.txtRamBase.Text = job.RamBaseAddress;
                this.txtRamBase.Visible = true;
            }
            else
            {
                this.lblInput.Visible = false;
                this.txtRamBase.Enabled = false;
                this.txtRamBase.Text = "";
                this.txtRamBase.Visible = false;
            }
        }

        private void rbOutputNewLocation_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbOutputNewLocation.Checked)
            {
                this.txtOutputDir.Enabled = true;
                this.txtOutputDir.Focus();
                this.btnBrowse.Enabled = true;
            }
            else
            {
                this.txtOutputDir.Enabled = false;
                this.btnBrowse.Enabled = false;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.Description = "Browse to select the destination location\\file.";
            // Cancelling the dialog leaves the typed path unchanged. OK replaces it with the
            // chosen folder.
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtOutputDir.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

    }
}
