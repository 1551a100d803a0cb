namespace App
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for the format (device file or version) of a rule on DeviceFilePage; OK gives it to
    /// every table of the document.
    /// </summary>
    public class AddFormatPageDialog : Form
    {
        private readonly ConversionJob document;
        private DeviceFilePage deviceFilePage;
        private Button cancelButton;
        public Button NextPageButton;

        public AddFormatPageDialog(WizardForm wizard, ConversionJob document)
        {
            this.document = document;
            InitializeComponent();
            deviceFilePage = new DeviceFilePage(this);
            deviceFilePage.ApplyProgramType(wizard.Job.ProgramType);
            deviceFilePage.Visible = true;
            NextPageButton.Enabled = !string.IsNullOrEmpty(deviceFilePage.SelectedVersionText);
        }

        /// <summary>How many tables got the format.</summary>
        public int FormatCount { get; private set; }

        private void NextPageButton_Click(object sender, EventArgs e)
        {
            foreach (ConvertTable table in document.Tables)
            {
                table.FormatName = deviceFilePage.SelectedVersionText;
            }
            FormatCount = document.TableCount;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.NextPageButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NextPageButton
            // 
            this.NextPageButton.Location = new System.Drawing.Point(382, 298);
            this.NextPageButton.Name = "NextPageButton";
            this.NextPageButton.Size = new System.Drawing.Size(75, 23);
            this.NextPageButton.TabIndex = 0;
            this.NextPageButton.Text = "OK";
            this.NextPageButton.Click += new System.EventHandler(this.NextPageButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(463, 298);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            // 
            // AddFormatPageDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.NextPageButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(550, 333);
            this.Controls.Add(this.NextPageButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFormatPageDialog";
            this.Text = "Add format";
            this.ResumeLayout(false);
        }
    }
}
