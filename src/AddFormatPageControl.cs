namespace App
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// AddFormatPageControl contains UI elements for adding a label format.
    /// </summary>
    public class AddFormatPageControl : UserControl
    {
        // External control references
        private AddFormatPageDialog addFormatDialog;

        // Winform Designer variables
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in InitializeComponent; UpdateTexts needs both fields set, so it must run after
        /// it.
        /// </summary>
        private System.Windows.Forms.Label prompt;
        private System.Windows.Forms.Button addFormat;

        /// <summary>
        /// Create a new AddFormatPageControl with the passed wizard as the parent.
        /// </summary>
        public AddFormatPageControl(WizardForm wizard)
        {
            // C# Designer Initialization
            InitializeComponent();

            // Set the page's parent to the passed wizard
            this.Parent = wizard;

            // Hide the page by default
            this.Visible = false;

            // Initial UI Update
            UpdateTexts();
        }

        /// <summary>
        /// Enable/Disable the Add Format Button.
        /// </summary>
        public void SetAddButtonEnabled(bool enabled)
        {
            // Update the button state
            addFormat.Enabled = enabled;
        }
        
        /// <summary>
        /// Display the add format dialog.
        /// </summary>
        private void addFormat_Click(object sender, EventArgs e)
        {
            // Initialize the add format dialog
            addFormatDialog = new AddFormatPageDialog(Parent as WizardForm, ((WizardForm)Parent).Document);
            // CenterParent takes effect because the dialog is opened with ShowDialog below.
            addFormatDialog.StartPosition = FormStartPosition.CenterParent;
            // The modal dialog gets no taskbar button of its own.
            addFormatDialog.ShowInTaskbar = false;

            // Point the conversion form's mode handle to the dialog
            ((Parent as WizardForm).Host.Host as ConversionForm).ModeHandle = addFormatDialog.Handle;

            // Show the modal dialog
            if (addFormatDialog.ShowDialog() == DialogResult.OK)
            {
                // Notify the parent
                ((WizardForm)Parent).AddFormat(addFormatDialog.FormatCount);
            }

            // Restore the mode handle
            ((Parent as WizardForm).Host.Host as ConversionForm).ModeHandle = (Parent as WizardForm).Handle;
            addFormatDialog.Dispose();
        }

        /// <summary>
        /// Set the prompt and button texts for the current language.
        /// </summary>
        private void UpdateTexts()
        {
            // Without a language file, use the built-in texts
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
            {
                // The constructor calls this after InitializeComponent, so the designer's default
                // texts are always overwritten here or in the else branch.
                prompt.Text = LocalizedStrings.EditAddFormatPagePrompt;
                addFormat.Text = LocalizedStrings.EditAddFormatPageAddFormat;
            }
            // Otherwise, read the texts from the language file
            else
            {
                // The language code itself is passed to IniFile as the file to read; it is reread
                // on every call.
                IniFile iniFile = new IniFile(ConversionForm.LanguageCode);
                // Both texts come from the same "$1" section, keyed by "MODIFY FORMAT" and
                // "MODIFY".
                prompt.Text = iniFile.ReadValue("$1", "MODIFY FORMAT");
                addFormat.Text = iniFile.ReadValue("$1", "MODIFY");
            }
        }
        
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it stays null unless set
            // elsewhere; the null check keeps disposal from throwing.
            if (disposing) { if (components != null) { components.Dispose(); } }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.prompt = new System.Windows.Forms.Label();
            this.addFormat = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // prompt
            // 
            this.prompt.AutoSize = true;
            this.prompt.BackColor = System.Drawing.Color.Transparent;
            this.prompt.Location = new System.Drawing.Point(21, 17);
            this.prompt.Name = "prompt";
            this.prompt.Size = new System.Drawing.Size(303, 13);
            this.prompt.TabIndex = 8;
            this.prompt.Text = "No FORMAT association exists, adding one will append it to the document.";
            // 
            // addFormat
            // 
            this.addFormat.Location = new System.Drawing.Point(24, 43);
            this.addFormat.Name = "addFormat";
            this.addFormat.Size = new System.Drawing.Size(127, 23);
            this.addFormat.TabIndex = 9;
            this.addFormat.Text = "ADD FORMAT";
            this.addFormat.UseVisualStyleBackColor = true;
            this.addFormat.Click += new System.EventHandler(this.addFormat_Click);
            // 
            // EditAddFormatPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.addFormat);
            this.Controls.Add(this.prompt);
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EditAddFormatPage";
            this.Size = new System.Drawing.Size(380, 288);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    } // Type: AddFormatPageControl
} // Namespace: App
