/*
 * Turns the tables described by a ConversionJob into output written by a TableWriter, and logs
 * progress through ReportFileEvent when Settings.Default.EnableLog is set. Both methods follow the
 * same path. They build one sink per table from that table's columns, delimiter, format name and
 * file name, then map the job's ErrorAction onto the writer's ErrorMode. Next they extend
 * outputPath through the ref parameter, run the writer, and reduce its ResultStatus to a bool.
 * ExportTable uses RowBuffer sinks with a QuoteMode chosen from the format name and a string-table
 * output name. ExportTableByName uses SegmentCollector sinks and names the output after the source
 * or the job's OutputName, cut to eight characters.
 */
namespace App
{
    using CipherLab.Data.ConverterLib;
    using Converter.Properties;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public partial class ConversionForm : Form
    {
        /// <summary>
        /// Returns true only when the writer reports Success or Warning. A rejected column, a
        /// Failed result or a caught exception gives false. outputPath is rewritten once every
        /// column has been accepted, so the caller sees the combined path even if the write then
        /// fails.
        /// </summary>
        private bool ExportTable(string sourcePath, ref string outputPath, ConversionJob job)
        {
            List<IRowSink> sinks = new List<IRowSink>();
            // TableCount, not the size of Tables, bounds the loop, and sinks are added in table
            // order, so the writer receives them in the same order as job.Tables.
            for (int i = 0; i < job.TableCount; i++)
            {
                // A table with UseDelimiter off gets '\0' as its delimiter, and its own Delimiter
                // value is ignored.
                RowBuffer sink = new RowBuffer {
                    Delimiter = job.Tables[i].UseDelimiter ? job.Tables[i].Delimiter : '\0'
                };
                for (int j = 0; j < job.Tables[i].ColumnCount; j++)
                {
                    try
                    {
                        // Each column becomes a RowValue built from its start, length and data
                        // type, added in column order; building or adding it may throw a
                        // ConvertException.
                        sink.AddValue(new RowValue(job.Tables[i].Columns[j].Start, job.Tables[i].Columns[j].Length, job.Tables[i].Columns[j].DataType));
                    }
                    catch (ConvertException ex)
                    {
                        // One rejected column ends the whole export with false before any writer
                        // exists, leaving outputPath as the caller passed it. The log text
                        // includes ex.Detail only when it is not null.
                        if (Settings.Default.EnableLog)
                        {
                            if (ex.Detail != null)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(14286), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                            }
                            else
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(14286), ex.Message);
                            }
                        }
                        return false;
                    }
                }
                // A null or unrecognised format name leaves sink.Format as RowBuffer sets it. Names
                // are compared exactly, case included.
                string formatName = job.Tables[i].FormatName;
                if (formatName != null)
                {
                    if (formatName == StringTable.ReadString(1865))
                    {
                        sink.Format = QuoteMode.Single;
                    }
                    else if (formatName == StringTable.ReadString(1874))
                    {
                        sink.Format = QuoteMode.Double;
                    }
                    else if (formatName == StringTable.ReadString(1883))
                    {
                        sink.Format = QuoteMode.Both;
                    }
                }
                // Each table's file is inside the sourcePath folder. A null or empty FileName reads
                // sourcePath itself.
                sink.SourcePath = !string.IsNullOrEmpty(job.Tables[i].FileName) ? Path.Combine(sourcePath, job.Tables[i].FileName) : sourcePath;
                sinks.Add(sink);
            }
            // Stop is the starting value, so an ErrorHandling value outside the three cases below
            // also stops on error.
            ErrorMode errorMode = ErrorMode.Stop;
            switch (job.ErrorHandling)
            {
                case ErrorAction.Stop:
                    errorMode = ErrorMode.Stop;
                    break;

                case ErrorAction.Truncate:
                    errorMode = ErrorMode.Truncate;
                    break;

                case ErrorAction.Skip:
                    errorMode = ErrorMode.Skip;
                    break;
            }
            // The file name comes from the string table, so every ExportTable call writes the same
            // name inside the given folder.
            outputPath = Path.Combine(outputPath, StringTable.ReadString(14351));
            try
            {
                // Construction and Write both sit inside the try, so a ConvertException from
                // either one is logged and turned into false.
                TableWriter writer = new TableWriter(sinks, outputPath, errorMode);
                ConvertResult result = writer.Write();
                // With logging off none of these branches run, and the return after them decides
                // the result from the status alone.
                if (Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14360), StringTable.ReadString(13502));
                        return true;
                    }
                    // A Warning still counts as success: it is logged with each error message,
                    // then returns true.
                    if (result.Status == ResultStatus.Warning)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14360), StringTable.ReadString(13543));
                        foreach (ResultMessage message in result.Messages)
                        {
                            // Messages not flagged as errors are left out of the log.
                            if (message.IsError)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), message.Line, message.Field, message.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        // Only the first message of a Failed result is logged, and control falls
                        // through to return false.
                        ReportFileEvent(sourcePath, StringTable.ReadString(14399), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                }
                // Reached when logging is off or after a Failed result; any status other than
                // Success or Warning yields false.
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14286), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14286), ex.Message);
                    }
                    return false;
                }
                return false;
            }
            catch (Exception exception)
            {
                // Any other exception is logged even when EnableLog is off, as its type name
                // followed by its message, and the export returns false.
                ReportFileEvent(sourcePath, StringTable.ReadString(14286), StringTable.ReadString(14424) + exception.GetType().Name + StringTable.ReadString(14487) + exception.Message);
                return false;
            }
        }
        /// <summary>
        /// Works like ExportTable but differs in sink type, format handling, output naming and log
        /// captions. Exceptions other than ConvertException pass up to the caller instead of being
        /// logged.
        /// </summary>
        private bool ExportTableByName(string sourcePath, ref string outputPath, ConversionJob job)
        {
            List<IRowSink> sinks = new List<IRowSink>();
            for (int i = 0; i < job.TableCount; i++)
            {
                // As in ExportTable, a table without UseDelimiter gets '\0' as its delimiter.
                SegmentCollector sink = new SegmentCollector {
                    Delimiter = job.Tables[i].UseDelimiter ? job.Tables[i].Delimiter : '\0'
                };
                for (int j = 0; j < job.Tables[i].ColumnCount; j++)
                {
                    try
                    {
                        sink.AddValue(new RowValue(job.Tables[i].Columns[j].Start, job.Tables[i].Columns[j].Length, job.Tables[i].Columns[j].DataType));
                    }
                    catch (ConvertException ex)
                    {
                        if (Settings.Default.EnableLog)
                        {
                            if (ex.Detail != null)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(14506), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                            }
                            else
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(14506), ex.Message);
                            }
                        }
                        // A rejected column stops the export before outputPath is touched.
                        return false;
                    }
                }
                // The format name goes to the sink unchanged, null included, and the sink is left
                // to interpret it, unlike the QuoteMode mapping in ExportTable.
                sink.Mode = job.Tables[i].FormatName;
                sink.SourcePath = !string.IsNullOrEmpty(job.Tables[i].FileName) ? Path.Combine(sourcePath, job.Tables[i].FileName) : sourcePath;
                sinks.Add(sink);
            }
            // Defaults to Stop, so unlisted ErrorHandling values behave like Stop.
            ErrorMode errorMode = ErrorMode.Stop;
            switch (job.ErrorHandling)
            {
                case ErrorAction.Stop:
                    errorMode = ErrorMode.Stop;
                    break;

                case ErrorAction.Truncate:
                    errorMode = ErrorMode.Truncate;
                    break;

                case ErrorAction.Skip:
                    errorMode = ErrorMode.Skip;
                    break;
            }
            // Without an OutputName the final component of sourcePath is used, for example
            // inventory.txt for a source ending in data/inventory.txt.
            string outputName = string.IsNullOrEmpty(job.OutputName) ? Path.GetFileName(sourcePath) : job.OutputName;
            // The stem drops the extension and keeps at most eight characters: inventory.txt gives
            // inventory, nine characters, cut to inventor, while sales.csv stays sales.
            string stem = (Path.GetFileNameWithoutExtension(outputName).Length <= 8) ? Path.GetFileNameWithoutExtension(outputName) : Path.GetFileNameWithoutExtension(outputName).Substring(0, 8);
            // No extension is appended here; the writer receives the folder combined with the bare
            // stem.
            outputPath = Path.Combine(outputPath, stem);
            try
            {
                TableWriter writer = new TableWriter(sinks, outputPath, errorMode);
                ConvertResult result = writer.Write();
                if (Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14581), StringTable.ReadString(13502));
                        return true;
                    }
                    if (result.Status == ResultStatus.Warning)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14581), StringTable.ReadString(13543));
                        foreach (ResultMessage message in result.Messages)
                        {
                            // As in ExportTable, only messages flagged as errors are written to
                            // the log.
                            if (message.IsError)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), message.Line, message.Field, message.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        // Logs the first message of the Failed result, then falls through to
                        // return false.
                        ReportFileEvent(sourcePath, StringTable.ReadString(14399), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                }
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14506), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14506), ex.Message);
                    }
                    // The result is false whether or not logging is enabled.
                    return false;
                }
                return false;
            }
        }

    }
}
