/*
 * Shows the conversion type of the job held by the parent wizard as a fixed choice. The
 * constructor builds the controls, attaches the page to the wizard and sets captions from built-in
 * strings or from a language INI file. On load, the page reads the job's SourceType, then enables
 * and checks only the matching radio button and disables the rest. For two types it also enables
 * and checks an "Automatically" box, which its handler keeps from being cleared.
 */
namespace App {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public class ConversionTypePage : System.Windows.Forms.UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.RadioButton pc2RamSingleInputRadioButton;
        private System.Windows.Forms.RadioButton sd2PcRadioButton;
        private System.Windows.Forms.RadioButton pc2SdRadioButton;
        private System.Windows.Forms.RadioButton pc2RamMultiInputRadioButton;
        private System.Windows.Forms.CheckBox pc2RamAutoCheckBox;
        private System.Windows.Forms.CheckBox pc2SdAutoCheckBox;
        /// <summary>
        /// Parent is set here because the Load handler casts Parent to WizardForm. The page
        /// therefore has to stay parented to a WizardForm, or that cast throws. The page starts out
        /// hidden.
        /// </summary>
        public ConversionTypePage(WizardForm wizard) {
            InitializeComponent();
            this.Parent = wizard;
            this.Visible = false;
            ApplyLanguage();
        }
        private void ConversionTypePage_Load(object sender, 
                EventArgs e) {
            ConversionJob job = ((WizardForm)Parent).Job;
            // A SourceType not listed below leaves every control as the designer made it: all
            // enabled and none checked.
            switch (job.SourceType) {
                case SourceType.Pc2RamMultiInput: {
                    // The chained assignment sets Enabled to true, and that result is also
                    // assigned to Checked, so one statement both enables and selects the button.
                    pc2RamMultiInputRadioButton.Checked = pc2RamMultiInputRadioButton.
                            Enabled = true;
                    pc2RamSingleInputRadioButton.Enabled = false;
                    pc2SdRadioButton.Enabled = false;
                    sd2PcRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = false;
                    pc2SdAutoCheckBox.Enabled = false;
                    break;
                }
                case SourceType.Pc2RamSingleInput: {
                    pc2RamSingleInputRadioButton.Checked = pc2RamSingleInputRadioButton.
                            Enabled = true;
                    pc2RamMultiInputRadioButton.Enabled = false;
                    pc2SdRadioButton.Enabled = false;
                    sd2PcRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = false;
                    pc2SdAutoCheckBox.Enabled = false;
                    break;
                }
                // Pc2Ram2 uses the same radio button as Pc2RamSingleInput. Only the enabled,
                // checked pc2RamAutoCheckBox tells the two apart.
                case SourceType.Pc2Ram2: {
                    pc2RamSingleInputRadioButton.Checked = pc2RamSingleInputRadioButton.
                            Enabled = true;
                    pc2RamMultiInputRadioButton.Enabled = false;
                    pc2SdRadioButton.Enabled = false;
                    sd2PcRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = true;
                    // Checking the box raises CheckedChanged. The handler sets true again, which
                    // changes nothing, so no further event follows.
                    pc2RamAutoCheckBox.Checked = true;
                    pc2SdAutoCheckBox.Enabled = false;
                    break;
                }
                case SourceType.Pc2Sd: {
                    pc2SdRadioButton.Checked = pc2SdRadioButton.
                            Enabled = true;
                    pc2RamMultiInputRadioButton.Enabled = false;
                    pc2RamSingleInputRadioButton.Enabled = false;
                    sd2PcRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = false;
                    pc2SdAutoCheckBox.Enabled = false;
                    break;
                }
                // Pc2Sd2 uses the same radio button as Pc2Sd, plus the enabled, checked
                // pc2SdAutoCheckBox.
                case SourceType.Pc2Sd2: {
                    pc2SdRadioButton.Checked = pc2SdRadioButton.
                            Enabled = true;
                    pc2RamMultiInputRadioButton.Enabled = false;
                    pc2RamSingleInputRadioButton.Enabled = false;
                    sd2PcRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = false;
                    pc2SdAutoCheckBox.Enabled = true;
                    pc2SdAutoCheckBox.Checked = true;
                    break;
                }
                case SourceType.Sd2Pc: {
                    sd2PcRadioButton.Checked = sd2PcRadioButton.
                            Enabled = true;
                    pc2RamMultiInputRadioButton.Enabled = false;
                    pc2RamSingleInputRadioButton.Enabled = false;
                    pc2SdRadioButton.Enabled = false;
                    pc2RamAutoCheckBox.Enabled = false;
                    pc2SdAutoCheckBox.Enabled = false;
                    break;
                }
            }
        }
        /// <summary>
        /// A null or empty LanguageCode selects the compiled resource strings. Otherwise
        /// LanguageCode is passed to IniFile, and each caption is read from the same section under
        /// its resource key name. The two checkboxes keep their designer text in both branches.
        /// </summary>
        private void ApplyLanguage() {
            if (String.IsNullOrEmpty(ConversionForm.
                    LanguageCode)) {
                titleLabel.Text = LocalizedStrings.
                        EditConversionTypePageNotEditable;
                pc2RamMultiInputRadioButton.Text = LocalizedStrings.
                        WizardConversionPagePc2RamMultiInput;
                pc2RamSingleInputRadioButton.Text = LocalizedStrings.
                        WizardConversionPagePc2RamSingleInput;
                pc2SdRadioButton.Text = LocalizedStrings.
                        WizardConversionPagePc2Sd;
                sd2PcRadioButton.Text = LocalizedStrings.
                        WizardConversionPageSd2Pc;
                return;
            }
            IniFile ini = new IniFile(ConversionForm.
                    LanguageCode);
            titleLabel.Text = ini.ReadValue(
                    "EditConversionTypePageInputSource", "EditConversionTypePageNotEditable");
            pc2RamMultiInputRadioButton.Text = ini.ReadValue(
                    "EditConversionTypePageInputSource", "WizardConversionPagePc2RamMultiInput");
            pc2RamSingleInputRadioButton.Text = ini.ReadValue(
                    "EditConversionTypePageInputSource", "WizardConversionPagePc2RamSingleInput");
            pc2SdRadioButton.Text = ini.ReadValue(
                    "EditConversionTypePageInputSource", "WizardConversionPagePc2Sd");
            sd2PcRadioButton.Text = ini.ReadValue(
                    "EditConversionTypePageInputSource", "WizardConversionPageSd2Pc");
        }
        /// <summary>
        /// This forces the box back on whenever it changes. If the user clears it, the handler sets
        /// true, which raises the event once more with no change. The box can therefore never stay
        /// unchecked.
        /// </summary>
        private void pc2RamAutoCheckBox_CheckedChanged(object sender, 
                EventArgs e) {
            pc2RamAutoCheckBox.Checked = true;
        }
        /// <summary>
        /// Same rule as pc2RamAutoCheckBox_CheckedChanged, applied to the SD box.
        /// </summary>
        private void pc2SdAutoCheckBox_CheckedChanged(object sender, 
                EventArgs e) {
            pc2SdAutoCheckBox.Checked = true;
        }
        /// <summary>
        /// When disposing is true, the components container is disposed if it exists. Base disposal
        /// then runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and positions all controls and wires the checkbox and Load handlers. It must run
        /// before ApplyLanguage, which writes to these controls. Layout stays suspended until every
        /// control has been added.
        /// </summary>
        private void InitializeComponent() {
            this.titleLabel = new System.Windows.Forms.Label();
            this.pc2RamSingleInputRadioButton = new System.Windows.Forms.RadioButton();
            this.sd2PcRadioButton = new System.Windows.Forms.RadioButton();
            this.pc2SdRadioButton = new System.Windows.Forms.RadioButton();
            this.pc2RamMultiInputRadioButton = new System.Windows.Forms.RadioButton();
            this.pc2RamAutoCheckBox = new System.Windows.Forms.CheckBox();
            this.pc2SdAutoCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            titleLabel.BackColor = System.Drawing.Color.Transparent;
            titleLabel.Location = new System.Drawing.Point(21, 17);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size(339, 36);
            titleLabel.TabIndex = 8;
            titleLabel.Text = "Please select a conversion type";
            pc2RamSingleInputRadioButton.AutoSize = true;
            pc2RamSingleInputRadioButton.BackColor = System.Drawing.Color.Transparent;
            pc2RamSingleInputRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, 
                    System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            pc2RamSingleInputRadioButton.Location = new System.Drawing.Point(24, 79);
            pc2RamSingleInputRadioButton.Name = "pc2RamSingleInputRadioButton";
            pc2RamSingleInputRadioButton.Size = new System.Drawing.Size(249, 17);
            pc2RamSingleInputRadioButton.TabIndex = 12;
            pc2RamSingleInputRadioButton.TabStop = true;
            pc2RamSingleInputRadioButton.Text = "Input PC2 MESSAGE file into RAM temporarily";
            pc2RamSingleInputRadioButton.UseVisualStyleBackColor = false;
            sd2PcRadioButton.AutoSize = true;
            sd2PcRadioButton.BackColor = System.Drawing.Color.Transparent;
            sd2PcRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, 
                    System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            sd2PcRadioButton.Location = new System.Drawing.Point(24, 171);
            sd2PcRadioButton.Name = "sd2PcRadioButton";
            sd2PcRadioButton.Size = new System.Drawing.Size(129, 17);
            sd2PcRadioButton.TabIndex = 11;
            sd2PcRadioButton.TabStop = true;
            sd2PcRadioButton.Text = "SD to PC2 conversion";
            sd2PcRadioButton.UseVisualStyleBackColor = false;
            pc2SdRadioButton.AutoSize = true;
            pc2SdRadioButton.BackColor = System.Drawing.Color.Transparent;
            pc2SdRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, 
                    System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            pc2SdRadioButton.Location = new System.Drawing.Point(24, 125);
            pc2SdRadioButton.Name = "pc2SdRadioButton";
            pc2SdRadioButton.Size = new System.Drawing.Size(129, 17);
            pc2SdRadioButton.TabIndex = 10;
            pc2SdRadioButton.TabStop = true;
            pc2SdRadioButton.Text = "PC2 to SD conversion";
            pc2SdRadioButton.UseVisualStyleBackColor = false;
            pc2RamMultiInputRadioButton.AutoSize = true;
            pc2RamMultiInputRadioButton.BackColor = System.Drawing.Color.Transparent;
            pc2RamMultiInputRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, 
                    System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            pc2RamMultiInputRadioButton.Location = new System.Drawing.Point(24, 56);
            pc2RamMultiInputRadioButton.Name = "pc2RamMultiInputRadioButton";
            pc2RamMultiInputRadioButton.Size = new System.Drawing.Size(247, 17);
            pc2RamMultiInputRadioButton.TabIndex = 9;
            pc2RamMultiInputRadioButton.TabStop = true;
            pc2RamMultiInputRadioButton.Text = "Input multiple PC2 MESSAGE files into RAM";
            pc2RamMultiInputRadioButton.UseVisualStyleBackColor = false;
            pc2RamAutoCheckBox.AutoSize = true;
            pc2RamAutoCheckBox.Location = new System.Drawing.Point(42, 102);
            pc2RamAutoCheckBox.Name = "pc2RamAutoCheckBox";
            pc2RamAutoCheckBox.Size = new System.Drawing.Size(100, 17);
            pc2RamAutoCheckBox.TabIndex = 13;
            pc2RamAutoCheckBox.Text = "Automatically";
            pc2RamAutoCheckBox.UseVisualStyleBackColor = true;
            pc2RamAutoCheckBox.CheckedChanged += new System.EventHandler(pc2RamAutoCheckBox_CheckedChanged);
            pc2SdAutoCheckBox.AutoSize = true;
            pc2SdAutoCheckBox.Location = new System.Drawing.Point(42, 148);
            pc2SdAutoCheckBox.Name = "pc2SdAutoCheckBox";
            pc2SdAutoCheckBox.Size = new System.Drawing.Size(100, 17);
            pc2SdAutoCheckBox.TabIndex = 14;
            pc2SdAutoCheckBox.Text = "Automatically";
            pc2SdAutoCheckBox.UseVisualStyleBackColor = true;
            pc2SdAutoCheckBox.CheckedChanged += new System.EventHandler(pc2SdAutoCheckBox_CheckedChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(pc2SdAutoCheckBox);
            this.Controls.Add(pc2RamAutoCheckBox);
            this.Controls.Add(pc2RamSingleInputRadioButton);
            this.Controls.Add(sd2PcRadioButton);
            this.Controls.Add(pc2SdRadioButton);
            this.Controls.Add(pc2RamMultiInputRadioButton);
            this.Controls.Add(titleLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, 
                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ConversionTypePage";
            this.Size = new System.Drawing.Size(380, 288);
            this.Load += new System.EventHandler(ConversionTypePage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
