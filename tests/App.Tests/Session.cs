/*
 * A test harness that gives each test its own temporary root folder, writes a list of
 * ConversionJob rules there as XML, and points Settings.Default.RulesFile at it before creating
 * and showing a ConversionForm. Tests build rules with Rule, call Start to write and load them,
 * drop files with Drop, and pump the message loop with WaitFor while the form works. Dispose
 * closes the form, sets the shared settings back and deletes the whole root, so each test wraps
 * its session in using.
 */
namespace App.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Converter.Properties;

    /// <summary>A started ConversionForm on a rules file of its own, in a folder that goes with it.</summary>
    internal sealed class Session : IDisposable
    {
        /// <summary>
        /// A new GUID for each session keeps tests from sharing folders.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "app-tests-" + Guid.NewGuid().ToString("N"));
        public ConversionForm Form;

        public Session()
        {
            Directory.CreateDirectory(Root);
        }

        public string RulesFile
        {
            get { return Path.Combine(Root, "rules.xml"); }
        }

        public string LogText
        {
            get { return Form.Controls.Find("logBox", true)[0].Text; }
        }

        public string Folder(string name)
        {
            // The folder is created if it is absent and its full path is returned, so the same
            // name always gives the same folder.
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        /// <summary>A rule on a new folder "in" that writes to "out", with one table of two columns.</summary>
        public ConversionJob Rule(ProgramType programType, SourceType sourceType, char delimiter)
        {
            ConversionJob job = new ConversionJob { ProgramType = programType, SourceType = sourceType, SourceDirectory = Folder("in"), OutputFile = Path.Combine(Root, "out") };
            // A '\0' delimiter means fixed-width, which matches UseDelimiter being false.
            ConvertTable table = new ConvertTable { UseDelimiter = delimiter != '\0', Delimiter = delimiter };
            table.Columns.Add(new ConvertColumn { Start = 0, Length = 4, DataType = "Code" });
            table.Columns.Add(new ConvertColumn { Start = 4, Length = 6, DataType = "Name" });
            job.Tables.Add(table);
            return job;
        }

        public Session Start(params ConversionJob[] jobs)
        {
            using (FileStream stream = File.Create(RulesFile))
            {
                // The rules file holds a List of ConversionJob serialized with XmlSerializer.
                new XmlSerializer(typeof(List<ConversionJob>)).Serialize(stream, new List<ConversionJob>(jobs));
            }
            return Restart();
        }

        public Session Restart()
        {
            if (Form != null)
            {
                Form.Dispose();
            }
            // The setting is made before the new form is created, so the form opens this session's
            // rules file.
            Settings.Default.RulesFile = RulesFile;
            Form = new ConversionForm();
            Form.Show();
            // This lets the form handle its pending messages before the tests read its state.
            Application.DoEvents();
            return this;
        }

        /// <summary>Writes the file beside the folder, then moves it in whole.</summary>
        public string Drop(string folder, string name, string text)
        {
            // The file is written in the root and then moved in whole, so the watched folder never
            // holds a half-written file.
            string temporary = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            File.WriteAllText(temporary, text);
            File.Move(temporary, Path.Combine(folder, name));
            return Path.Combine(folder, name);
        }

        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // This polls every 20 ms, pumping messages so form events run on this thread, until
            // the condition holds or ten seconds pass. It never throws on timeout; the caller's
            // assert fails instead.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One last pump runs any work queued just as the condition turned true.
            Application.DoEvents();
        }

        public void Dispose()
        {
            if (Form != null)
            {
                Form.Dispose();
            }
            // These are the defaults for the shared settings that Restart and the tests change.
            Settings.Default.RulesFile = "Rules.xml";
            Settings.Default.EnableLog = true;
            Directory.Delete(Root, true);
        }
    }
}
