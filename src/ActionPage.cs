/*
 * Shows a wizard page where the user picks how conversion errors are handled, using three radio
 * buttons. When the page loads, it reads the wizard job's ErrorHandling value into the buttons.
 * The Action property reads the chosen button back and can also set it. Captions come from
 * built-in localized strings when no language code is set, and from a language file otherwise. The
 * constructor sets Parent to the wizard before Load runs, because Load casts Parent to WizardForm.
 */
namespace App
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class ActionPage : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton skipRecordRadioButton;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.RadioButton truncateRadioButton;
        private System.Windows.Forms.RadioButton stopRadioButton;

        public ActionPage(WizardForm wizard)
        {
            InitializeComponent();
            // The page starts hidden and must stay parented directly to the wizard, or the cast in
            // ActionPage_Load fails.
            this.Parent = wizard;
            this.Visible = false;
            ApplyLanguage();
        }

        public ErrorAction Action
        {
            get
            {
                // The buttons are checked in the order Stop, Truncate, Skip, and the first checked
                // one wins; with none checked, the getter returns Unknown.
                if (stopRadioButton.Checked)
                {
                    return ErrorAction.Stop;
                }
                if (truncateRadioButton.Checked)
                {
                    return ErrorAction.Truncate;
                }
                if (skipRecordRadioButton.Checked)
                {
                    return ErrorAction.Skip;
                }
                return ErrorAction.Unknown;
            }
            set
            {
                if (value == ErrorAction.Stop)
                {
                    stopRadioButton.Checked = true;
                    return;
                }
                if (value == ErrorAction.Truncate)
                {
                    truncateRadioButton.Checked = true;
                    return;
                }
                if (value == ErrorAction.Skip)
                {
                    skipRecordRadioButton.Checked = true;
                    return;
                }
                // Any other value, such as Unknown, clears all three buttons, so the getter then
                // reads back Unknown.
                stopRadioButton.Checked = truncateRadioButton.Checked = skipRecordRadioButton.Checked = false;
            }
        }

        private void ApplyLanguage()
        {
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
            {
                promptLabel.Text = LocalizedStrings.WizardActionPagePrompt1;
                stopRadioButton.Text = LocalizedStrings.WizardActionPageStopConversion;
                truncateRadioButton.Text = LocalizedStrings.WizardActionPageTruncateReformat;
                skipRecordRadioButton.Text = LocalizedStrings.WizardActionPageSkipRecord;
            }
            else
            {
                IniFile languageFile = new IniFile(
                    ConversionForm.LanguageCode);
                // All four captions are read from one shared section of the language file, each
                // under its own key.
                promptLabel.Text = languageFile.ReadValue(
                    StringTable.ReadString(503),
                    StringTable.ReadString(18939));
                stopRadioButton.Text = languageFile.ReadValue(
                    StringTable.ReadString(503),
                    StringTable.ReadString(18986));
                truncateRadioButton.Text = languageFile.ReadValue(
                    StringTable.ReadString(503),
                    StringTable.ReadString(19047));
                skipRecordRadioButton.Text = languageFile.ReadValue(
                    StringTable.ReadString(503),
                    StringTable.ReadString(19112));
            }
        }

        private void ActionPage_Load(object sender, EventArgs e)
        {
            ConversionJob job = ((WizardForm)this.Parent).Job;
            // This only copies the job's setting into the buttons; nothing here writes a changed
            // choice back to the job.
            Action = job.ErrorHandling;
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

        /// <summary>
        /// The Text values set here are overwritten by ApplyLanguage, which the constructor calls
        /// right after this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.skipRecordRadioButton = new System.Windows.Forms.RadioButton();
            this.promptLabel = new System.Windows.Forms.Label();
            this.truncateRadioButton = new System.Windows.Forms.RadioButton();
            this.stopRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // skipRecordRadioButton
            // 
            this.skipRecordRadioButton.AutoSize = true;
            this.skipRecordRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.skipRecordRadioButton.Font = new System.Drawing.Font(
                StringTable.ReadString(1), 
                8.25f, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, 
                ((byte)(0)));
            this.skipRecordRadioButton.Location = new System.Drawing.Point(24, 87);
            this.skipRecordRadioButton.Name = StringTable.ReadString(19165);
            this.skipRecordRadioButton.Size = new System.Drawing.Size(78, 17);
            this.skipRecordRadioButton.TabIndex = 10;
            this.skipRecordRadioButton.TabStop = true;
            this.skipRecordRadioButton.Text = StringTable.ReadString(19186);
            this.skipRecordRadioButton.UseVisualStyleBackColor = false;
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.BackColor = System.Drawing.Color.Transparent;
            this.promptLabel.Font = new System.Drawing.Font(
                StringTable.ReadString(1), 
                8.25f, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, 
                ((byte)(0)));
            this.promptLabel.Location = new System.Drawing.Point(21, 17);
            this.promptLabel.Name = StringTable.ReadString(764);
            this.promptLabel.Size = new System.Drawing.Size(299, 13);
            this.promptLabel.TabIndex = 7;
            this.promptLabel.Text = StringTable.ReadString(19209);
            // 
            // truncateRadioButton
            // 
            this.truncateRadioButton.AutoSize = true;
            this.truncateRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.truncateRadioButton.Font = new System.Drawing.Font(
                StringTable.ReadString(1), 
                8.25f, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, 
                ((byte)(0)));
            this.truncateRadioButton.Location = new System.Drawing.Point(24, 63);
            this.truncateRadioButton.Name = StringTable.ReadString(19330);
            this.truncateRadioButton.Size = new System.Drawing.Size(157, 17);
            this.truncateRadioButton.TabIndex = 9;
            this.truncateRadioButton.TabStop = true;
            this.truncateRadioButton.Text = StringTable.ReadString(19359);
            this.truncateRadioButton.UseVisualStyleBackColor = false;
            // 
            // stopRadioButton
            // 
            this.stopRadioButton.AutoSize = true;
            this.stopRadioButton.BackColor = System.Drawing.Color.Transparent;
            this.stopRadioButton.Font = new System.Drawing.Font(
                StringTable.ReadString(1), 
                8.25f, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, 
                ((byte)(0)));
            this.stopRadioButton.Location = new System.Drawing.Point(24, 39);
            this.stopRadioButton.Name = StringTable.ReadString(19412);
            this.stopRadioButton.Size = new System.Drawing.Size(102, 17);
            this.stopRadioButton.TabIndex = 8;
            this.stopRadioButton.TabStop = true;
            this.stopRadioButton.Text = StringTable.ReadString(19433);
            this.stopRadioButton.UseVisualStyleBackColor = false;
            // 
            // ActionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.skipRecordRadioButton);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.truncateRadioButton);
            this.Controls.Add(this.stopRadioButton);
            this.Font = new System.Drawing.Font(
                StringTable.ReadString(1), 
                8.25f, 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, 
                ((byte)(0)));
            this.Name = StringTable.ReadString(19464);
            this.Size = new System.Drawing.Size(380, 288);
            this.Load += new System.EventHandler(this.ActionPage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
