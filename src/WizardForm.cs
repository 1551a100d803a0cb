namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    public delegate void ActionCallback(WizardAction action);

    public enum WizardAction { UseCustomDelimiter, NoDelimiter, NoDelimiterBasic }

    /// <summary>Receives the delimiter choice that DelimiterPage reports; Finish applies the last one.</summary>
    public class WizardContext
    {
        public WizardAction? DelimiterAction { get; private set; }

        public void OnWizardAction(WizardAction action)
        {
            DelimiterAction = action;
        }
    }

    /// <summary>Holds the main window that opened the wizard.</summary>
    public class SessionHolder
    {
        public Form Host { get; set; }
    }

    /// <summary>
    /// The dialog that edits one rule, one page at a time. Finish writes what the pages hold back to
    /// the rule and saves the rules file; Cancel changes nothing.
    /// </summary>
    public class WizardForm : Form
    {
        private readonly WizardContext context = new WizardContext();
        private readonly List<UserControl> pages = new List<UserControl>();
        private DelimiterPage delimiterPage;
        private ActionPage actionPage;
        private DestinationPageControl destinationPage;
        private AddFormatPageControl addFormatPage;
        private DeleteFormatPage deleteFormatPage;
        private int currentPage;
        private Button backButton;
        private Button finishButton;
        private Button cancelButton;
        public Button NextPageButton;

        public WizardForm(ConversionJob job, ConversionForm host)
        {
            Job = job;
            Document = Copy(job);
            Host = new SessionHolder { Host = host };
            InitializeComponent();
            pages.Add(new ConversionTypePage(this));
            pages.Add(new FileTypePage(this));
            pages.Add(delimiterPage = new DelimiterPage(this, context));
            pages.Add(actionPage = new ActionPage(this));
            pages.Add(destinationPage = new DestinationPageControl(this));
            pages.Add(addFormatPage = new AddFormatPageControl(this));
            pages.Add(deleteFormatPage = new DeleteFormatPage(this));
            if (job.TableCount > 0)
            {
                delimiterPage.UseCustomDelimiter = job.Tables[0].UseDelimiter;
                if (job.Tables[0].UseDelimiter)
                {
                    delimiterPage.Delimiter = job.Tables[0].Delimiter;
                }
            }
            AddFormat(Document.Tables.FindAll(table => !string.IsNullOrEmpty(table.FormatName)).Count);
            ShowPage(0);
        }

        /// <summary>The rule being edited.</summary>
        public ConversionJob Job { get; private set; }

        /// <summary>The working copy of the rule that the format pages change; Finish hands its formats to Job.</summary>
        public ConversionJob Document { get; private set; }

        public SessionHolder Host { get; private set; }

        /// <summary>Called once the dialog has given count tables a format.</summary>
        public void AddFormat(int count)
        {
            addFormatPage.SetAddButtonEnabled(count == 0);
            deleteFormatPage.SetDeleteEnabled(count > 0);
        }

        public void DeleteFormat()
        {
            foreach (ConvertTable table in Document.Tables)
            {
                table.FormatName = null;
            }
            AddFormat(0);
        }

        private static ConversionJob Copy(ConversionJob job)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ConversionJob));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, job);
            return (ConversionJob)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        private void ShowPage(int index)
        {
            pages[currentPage].Visible = false;
            currentPage = index;
            pages[index].Visible = true;
            backButton.Enabled = index > 0;
            NextPageButton.Enabled = index < pages.Count - 1;
            finishButton.Enabled = index == pages.Count - 1;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            ShowPage(currentPage - 1);
        }

        private void NextPageButton_Click(object sender, EventArgs e)
        {
            ShowPage(currentPage + 1);
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            Job.ErrorHandling = actionPage.Action;
            if (context.DelimiterAction != null)
            {
                foreach (ConvertTable table in Job.Tables)
                {
                    table.UseDelimiter = context.DelimiterAction == WizardAction.UseCustomDelimiter;
                    table.Delimiter = table.UseDelimiter ? delimiterPage.Delimiter : '\0';
                }
            }
            Job.OutputFile = destinationPage.CustomPath;
            Job.RamBaseAddress = destinationPage.RamBaseAddress;
            for (int t = 0; t < Job.TableCount; t++)
            {
                Job.Tables[t].FormatName = Document.Tables[t].FormatName;
            }
            ((ConversionForm)Host.Host).SaveRules();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.backButton = new System.Windows.Forms.Button();
            this.NextPageButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // backButton
            // 
            this.backButton.Location = new System.Drawing.Point(62, 298);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 0;
            this.backButton.Text = "< &Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // NextPageButton
            // 
            this.NextPageButton.Location = new System.Drawing.Point(143, 298);
            this.NextPageButton.Name = "NextPageButton";
            this.NextPageButton.Size = new System.Drawing.Size(75, 23);
            this.NextPageButton.TabIndex = 1;
            this.NextPageButton.Text = "&Next >";
            this.NextPageButton.Click += new System.EventHandler(this.NextPageButton_Click);
            // 
            // finishButton
            // 
            this.finishButton.Location = new System.Drawing.Point(224, 298);
            this.finishButton.Name = "finishButton";
            this.finishButton.Size = new System.Drawing.Size(75, 23);
            this.finishButton.TabIndex = 2;
            this.finishButton.Text = "&Finish";
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(305, 298);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // WizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(392, 333);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.NextPageButton);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit rule";
            this.ResumeLayout(false);
        }
    }
}
