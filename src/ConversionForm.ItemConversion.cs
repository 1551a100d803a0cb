/*
 * Runs a one-file conversion for a ConversionJob, in two variants that differ in the sink type
 * they build and in how the table's FormatName is mapped. Each variant builds the sink from the
 * first table's delimiter and column layout, maps the job's format name and error action onto
 * library values, and gives the sink the source path. It then executes a ConvertJob that writes
 * into the output path. Both variants write to the form's ReportFileEvent only when
 * Settings.Default.EnableLog is set. Both return true for a Success or Warning result and false
 * for a Failed result or a ConvertException, with outputFiles null on every false return.
 */
using CipherLab.Data.ConverterLib;
using Converter.Properties;
using System;
using System.Timers;
using System.Windows.Forms;

namespace App
{
    public partial class ConversionForm : Form
    {
        /// <summary>
        /// Converts one source file using only the first table of the job. Returns true on a
        /// Success or Warning result. On a Failed result or a ConvertException, it returns false and
        /// outputFiles is null.
        /// </summary>
        private bool ConvertItems(string sourcePath, string outputPath, ConversionJob job, out string[] outputFiles)
        {
            // The ReaderSettings object collects the delimiter, column layout, format and source
            // path, and ConvertJob later receives it as the description of its input.
            ReaderSettings sink = new ReaderSettings();
            // When the table does not use a delimiter, the null character is passed instead.
            sink.Delimiter = job.Tables[0].UseDelimiter ? job.Tables[0].Delimiter : '\0';
            // Columns are added in index order from 0 to ColumnCount-1, so Columns must hold at
            // least ColumnCount entries. For example, with ColumnCount 3 and column 2 rejected,
            // columns 0 and 1 are already added, but the method returns false before any
            // conversion runs.
            for (int i = 0; i < job.Tables[0].ColumnCount; i++)
            {
                try
                {
                    sink.AddValue(new RowValue(job.Tables[0].Columns[i].Start, job.Tables[0].Columns[i].Length, job.Tables[0].Columns[i].DataType));
                }
                catch (ConvertException ex)
                {
                    // The out parameter must be assigned before any return, so outputFiles is set to
                    // null on every failure path.
                    outputFiles = null;
                    if (Settings.Default.EnableLog)
                    {
                        // The log type for a column error depends on Detail: one string-table
                        // entry when it is null and another when it is set. The catch around
                        // Execute below uses the same pair.
                        string logType = (ex.Detail == null) ? StringTable.ReadString(13910) : StringTable.ReadString(13845);
                        string message;
                        if (ex.Detail != null)
                        {
                            // When Detail is present, the message and the detail are combined
                            // through a format string from the string table; otherwise the plain
                            // message is logged.
                            message = string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail);
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        this.ReportFileEvent(sourcePath, logType, message);
                    }
                    // Returning here skips the format mapping and Execute, so a rejected column
                    // layout produces no output.
                    return false;
                }
            }
            // FormatName is compared against five string-table entries in turn, and the first
            // match sets the FieldKind. If none matches, Format is not assigned and keeps whatever
            // value ReaderSettings starts with.
            if (job.Tables[0].FormatName == StringTable.ReadString(1840))
            {
                sink.Format = FieldKind.Char;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1845))
            {
                sink.Format = FieldKind.Integer;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1850))
            {
                sink.Format = FieldKind.Decimal;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1855))
            {
                sink.Format = FieldKind.Date;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1860))
            {
                sink.Format = FieldKind.Time;
            }
            // Stop is the fallback when ErrorHandling matches none of the three actions.
            ErrorMode errorMode = ErrorMode.Stop;
            // Each ErrorAction maps to the ErrorMode of the same name. For example, Truncate gives
            // ErrorMode.Truncate, which ConvertJob receives together with the sink and the output
            // path.
            if (job.ErrorHandling == ErrorAction.Stop)
            {
                errorMode = ErrorMode.Stop;
            }
            else if (job.ErrorHandling == ErrorAction.Truncate)
            {
                errorMode = ErrorMode.Truncate;
            }
            else if (job.ErrorHandling == ErrorAction.Skip)
            {
                errorMode = ErrorMode.Skip;
            }
            // The sink carries the source path, while the output path goes to ConvertJob as a
            // separate argument.
            sink.SourcePath = sourcePath;
            ConvertJob convertJob = new ConvertJob(sink, outputPath, errorMode);
            try
            {
                // Execute is the call that runs the conversion, and any ConvertException it raises
                // is handled by the catch below.
                ConvertResult result = convertJob.Execute();
                // OutputFiles is taken only from a non-Failed result, so callers get null exactly when the
                // status is Failed.
                if (result.Status == ResultStatus.Failed)
                {
                    outputFiles = null;
                }
                else
                {
                    outputFiles = result.OutputFiles;
                }
                // With logging on, the status is checked case by case and each branch returns
                // directly. With logging off, the expression at the end gives the same true/false
                // answer without reporting anything.
                if (Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13977), StringTable.ReadString(13502));
                        return true;
                    }
                    if (result.Status == ResultStatus.Warning)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13977), StringTable.ReadString(13543));
                        // The whole Messages collection is walked. A Warning result with no error
                        // entries logs only the summary line above.
                        foreach (ResultMessage message in result.Messages)
                        {
                            // In the warning case only entries flagged as errors are logged,
                            // each with its line and column.
                            if (message.IsError)
                            {
                                this.ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), message.Line, message.Field, message.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        // A Failed result is expected to carry at least one message; only the first
                        // one is written to the log.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14018), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                    // Reached for Failed and for any status other than Success or Warning, all of
                    // which count as failure.
                    return false;
                }
                // Logging-off path, which returns true only for Success or Warning, matching the
                // branches above.
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                // Exceptions from Execute are handled the same way as column errors: no output files, result
                // false.
                outputFiles = null;
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13845), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        // Without Detail, the plain exception message is logged under the other
                        // log type of the pair.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13910), ex.Message);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a RowBuffer instead of a ReaderSettings but otherwise follows ConvertItems step
        /// by step: only the first table is used, the error-mode mapping is the same, and the
        /// return values and the null outputFiles on every false return match.
        /// </summary>
        private bool ConvertItemsSequential(string sourcePath, string outputPath, ConversionJob job, out string[] outputFiles)
        {
            RowBuffer sink = new RowBuffer();
            sink.Delimiter = job.Tables[0].UseDelimiter ? job.Tables[0].Delimiter : '\0';
            for (int i = 0; i < job.Tables[0].ColumnCount; i++)
            {
                try
                {
                    sink.AddValue(new RowValue(job.Tables[0].Columns[i].Start, job.Tables[0].Columns[i].Length, job.Tables[0].Columns[i].DataType));
                }
                catch (ConvertException ex)
                {
                    outputFiles = null;
                    if (Settings.Default.EnableLog)
                    {
                        // Unlike ConvertItems, a column error uses one log type whatever Detail
                        // holds, and that same type is used for exceptions from Execute.
                        string logType = StringTable.ReadString(14089);
                        string message;
                        if (ex.Detail != null)
                        {
                            message = string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail);
                        }
                        else
                        {
                            message = ex.Message;
                        }
                        this.ReportFileEvent(sourcePath, logType, message);
                    }
                    return false;
                }
            }
            // FormatName is matched against three string-table entries, each selecting a
            // QuoteMode. On no match, Format is left as RowBuffer sets it.
            if (job.Tables[0].FormatName == StringTable.ReadString(1865))
            {
                sink.Format = QuoteMode.Single;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1874))
            {
                sink.Format = QuoteMode.Double;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1883))
            {
                sink.Format = QuoteMode.Both;
            }
            // Stop is again the fallback for an unmatched ErrorHandling value.
            ErrorMode errorMode = ErrorMode.Stop;
            if (job.ErrorHandling == ErrorAction.Stop)
            {
                errorMode = ErrorMode.Stop;
            }
            else if (job.ErrorHandling == ErrorAction.Truncate)
            {
                errorMode = ErrorMode.Truncate;
            }
            else if (job.ErrorHandling == ErrorAction.Skip)
            {
                errorMode = ErrorMode.Skip;
            }
            sink.SourcePath = sourcePath;
            // ConvertJob takes a RowBuffer here and a ReaderSettings in ConvertItems, with the
            // same output-path and error-mode arguments.
            ConvertJob convertJob = new ConvertJob(sink, outputPath, errorMode);
            try
            {
                ConvertResult result = convertJob.Execute();
                if (result.Status == ResultStatus.Failed)
                {
                    outputFiles = null;
                }
                else
                {
                    outputFiles = result.OutputFiles;
                }
                if (Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        // Success and Warning are reported under a log type that differs from the
                        // one ConvertItems uses, while the summary messages are the same entries.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14162), StringTable.ReadString(13502));
                        return true;
                    }
                    if (result.Status == ResultStatus.Warning)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14162), StringTable.ReadString(13543));
                        foreach (ResultMessage message in result.Messages)
                        {
                            if (message.IsError)
                            {
                                this.ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), message.Line, message.Field, message.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        // As in ConvertItems, a Failed result must hold at least one message, and
                        // only the first is logged.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14209), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                    return false;
                }
                // Logging-off path, which returns true only for Success or Warning.
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                outputFiles = null;
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        // Both exception branches use the same log type, and only the message text
                        // changes with Detail.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14089), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14089), ex.Message);
                    }
                }
                return false;
            }
        }
    }
}
