namespace App
{
    using CipherLab.Data.ConverterLib;
    using Converter.Properties;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    public partial class ConversionForm : Form
    {
        public delegate void UiUpdateHandler(string text);

        /// <summary>The language file that the pages read their texts from; empty for the built-in texts.</summary>
        public static string LanguageCode = Settings.Default.LanguageFile;

        private static readonly XmlSerializer RulesSerializer = new XmlSerializer(typeof(List<ConversionJob>));

        public List<ConversionJob> Jobs = new List<ConversionJob>();

        /// <summary>One watcher for each rule, at the rule's index in Jobs.</summary>
        public List<FileSystemWatcher> Watchers = new List<FileSystemWatcher>();

        private Control uiControl;

        /// <summary>The handle of the window that is modal now.</summary>
        public IntPtr ModeHandle { get; set; }

        public ConversionForm()
        {
            InitializeComponent();
            uiControl = this;
            LoadRules();
            for (int i = 0; i < Jobs.Count; i++)
            {
                FileSystemWatcher watcher = new FileSystemWatcher { NotifyFilter = NotifyFilters.FileName };
                watcher.Created += new FileSystemEventHandler(Watcher_Created);
                Watchers.Add(watcher);
                SetWatcherEnabled(i, Jobs[i].Enabled);
                ruleList.Items.Add(new ListViewItem(new string[] { Jobs[i].SourceDirectory, Jobs[i].ProgramType.ToString(), Jobs[i].SourceType.ToString(), "" })).Checked = Jobs[i].Enabled;
            }
            RefreshWatcherList();
            ruleList.ItemChecked += new ItemCheckedEventHandler(ruleList_ItemChecked);
        }

        private static string RulesFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.RulesFile); }
        }

        /// <summary>A missing rules file gives no rules; one that can't be read is reported in the log.</summary>
        private void LoadRules()
        {
            if (!File.Exists(RulesFile))
            {
                return;
            }
            try
            {
                using (FileStream stream = File.OpenRead(RulesFile))
                {
                    Jobs = (List<ConversionJob>)RulesSerializer.Deserialize(stream);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                AppendLog("The rules file " + RulesFile + " can't be read: " + ex.Message);
            }
        }

        public void SaveRules()
        {
            try
            {
                using (FileStream stream = File.Create(RulesFile))
                {
                    RulesSerializer.Serialize(stream, Jobs);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                AppendLog("The rules file " + RulesFile + " can't be written: " + ex.Message);
            }
        }

        private void Watcher_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                ConvertFile(IndexOfWatcher((FileSystemWatcher)sender), e.FullPath);
            }
            catch (Exception ex)
            {
                AppendLog(e.FullPath + ": " + ex.Message);
            }
        }

        /// <summary>A rule whose folder doesn't exist keeps its watcher off.</summary>
        public void SetWatcherEnabled(int index, bool enabled)
        {
            if (enabled && !Directory.Exists(Jobs[index].SourceDirectory))
            {
                AppendLog("The folder " + Jobs[index].SourceDirectory + " doesn't exist; its rule is not watched.");
                enabled = false;
            }
            else if (enabled)
            {
                Watchers[index].Path = Jobs[index].SourceDirectory;
            }
            Watchers[index].EnableRaisingEvents = enabled;
        }

        public void RefreshWatcherList()
        {
            for (int i = 0; i < Watchers.Count; i++)
            {
                ruleList.Items[i].SubItems[3].Text = Watchers[i].EnableRaisingEvents ? "On" : "Off";
            }
        }

        private void ruleList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            Jobs[e.Item.Index].Enabled = e.Item.Checked;
            ApplyWatcherSettings();
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            if (ruleList.SelectedIndices.Count == 0)
            {
                return;
            }
            using (WizardForm wizard = new WizardForm(Jobs[ruleList.SelectedIndices[0]], this))
            {
                ModeHandle = wizard.Handle;
                wizard.ShowDialog(this);
                ModeHandle = Handle;
            }
        }

        public void AppendLog(string text)
        {
            if (logBox.InvokeRequired)
            {
                logBox.BeginInvoke(new UiUpdateHandler(AppendLog), text);
                return;
            }
            logBox.AppendText(text + Environment.NewLine);
        }

        /// <summary>Shows the message as a balloon of the tray icon; a null message shows nothing.</summary>
        public void ShowTrayNotification(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            trayIcon.BalloonTipText = message;
            trayIcon.ShowBalloonTip(5000);
        }

        /// <summary>True while the file can't be opened for exclusive reading; false once it is gone.</summary>
        private bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        private void LaunchProcess(ConversionJob job, string outputFile)
        {
            LaunchProcess(job, new string[] { outputFile });
        }

        /// <summary>
        /// The BASIC export to RAM: like ExportTable, through ReaderSettings sinks whose field kind the
        /// table's format names as in ConvertItems. The output file takes the rule's OutputName, or
        /// the source's name.
        /// </summary>
        private bool ExportBasicTable(string sourcePath, ref string outputPath, ConversionJob job)
        {
            int[] kindNames = { 1840, 1845, 1850, 1855, 1860 };
            FieldKind[] kinds = { FieldKind.Char, FieldKind.Integer, FieldKind.Decimal, FieldKind.Date, FieldKind.Time };
            List<IRowSink> sinks = new List<IRowSink>();
            try
            {
                foreach (ConvertTable table in job.Tables)
                {
                    ReaderSettings sink = new ReaderSettings { Delimiter = table.UseDelimiter ? table.Delimiter : '\0' };
                    foreach (ConvertColumn column in table.Columns)
                    {
                        sink.AddValue(new RowValue(column.Start, column.Length, column.DataType));
                    }
                    for (int k = 0; k < kinds.Length; k++)
                    {
                        if (table.FormatName == StringTable.ReadString(kindNames[k]))
                        {
                            sink.Format = kinds[k];
                        }
                    }
                    sink.SourcePath = !string.IsNullOrEmpty(table.FileName) ? Path.Combine(sourcePath, table.FileName) : sourcePath;
                    sinks.Add(sink);
                }
                ErrorMode mode = job.ErrorHandling == ErrorAction.Truncate ? ErrorMode.Truncate : job.ErrorHandling == ErrorAction.Skip ? ErrorMode.Skip : ErrorMode.Stop;
                outputPath = Path.Combine(outputPath, string.IsNullOrEmpty(job.OutputName) ? Path.GetFileName(sourcePath) : job.OutputName);
                ConvertResult result = new TableWriter(sinks, outputPath, mode).Write();
                if (Settings.Default.EnableLog)
                {
                    ReportFileEvent(sourcePath, "BASIC export", result.Status.ToString());
                    foreach (ResultMessage message in result.Messages)
                    {
                        ReportFileEvent(sourcePath, "Record", "line " + message.Line + ", field " + message.Field + ": " + message.Text);
                    }
                }
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                if (Settings.Default.EnableLog)
                {
                    ReportFileEvent(sourcePath, "BASIC export", ex.Message + ": " + ex.Detail);
                }
                return false;
            }
        }
    }
}
