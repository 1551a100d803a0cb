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
        /// lines is null.
        /// </summary>
        private bool ConvertItems(string sourcePath, string outputPath, ConversionJob job, out string[] lines)
        {
            ReaderSettings templatesAsciiSetting2 = new ReaderSettings();
            ((IRowSink)templatesAsciiSetting2).Delimiter = (char)((job.Tables[0].UseDelimiter ? job.Tables[0].Delimiter : 0));
            for (int m = 0; m < job.Tables[0].ColumnCount; m++)
            {
                // The first column the sink rejects ends the whole conversion. Columns added
                // before it are not used.
                try
                {
                    ((IRowSink)templatesAsciiSetting2).AddValue(new RowValue(job.Tables[0].Columns[m].Start, job.Tables[0].Columns[m].Length, job.Tables[0].Columns[m].DataType));
                }
                catch (ConvertException ex)
                {
                    // The out parameter must be assigned before any return, so lines is set to
                    // null on every failure path.
                    lines = null;
                    if (Settings.Default.EnableLog)
                    {
                        // The log type and the message shape both depend on whether the exception
                        // carries Detail. With Detail, the message is formatted from both Message
                        // and Detail.
                        string logType = (ex.Detail == null) ? StringTable.ReadString(13910) : StringTable.ReadString(13845);
                        System.Exception error = ex;
                        string message;
                        if (ex.Detail != null)
                        {
                            message = string.Format(StringTable.ReadString(13452), error.Message, ex.Detail);
                        }
                        else
                        {
                            message = error.Message;
                        }
                        this.ReportFileEvent(sourcePath, logType, message);
                    }
                    bool result = false;
                    return result;
                }
            }
            // The format name is matched against string table entries. If none matches, Format
            // keeps whatever value ReaderSettings starts with.
            if (job.Tables[0].FormatName == StringTable.ReadString(1840))
            {
                templatesAsciiSetting2.Format = FieldKind.Char;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1845))
            {
                templatesAsciiSetting2.Format = FieldKind.Integer;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1850))
            {
                templatesAsciiSetting2.Format = FieldKind.Decimal;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1855))
            {
                templatesAsciiSetting2.Format = FieldKind.Date;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1860))
            {
                templatesAsciiSetting2.Format = FieldKind.Time;
            }
            // Stop is the fallback when ErrorHandling matches none of the three actions.
            ErrorMode eRRHANDLE = ErrorMode.Stop;
            if (job.ErrorHandling == ErrorAction.Stop)
            {
                eRRHANDLE = ErrorMode.Stop;
            }
            else if (job.ErrorHandling == ErrorAction.Truncate)
            {
                eRRHANDLE = ErrorMode.Truncate;
            }
            else if (job.ErrorHandling == ErrorAction.Skip)
            {
                eRRHANDLE = ErrorMode.Skip;
            }
            ((IRowSink)templatesAsciiSetting2).SourcePath = sourcePath;
            // Delimiter, columns, format and source path are all set before the job is built from
            // the sink.
            ConvertJob convertJob2 = new ConvertJob((IRowSink)templatesAsciiSetting2, outputPath, eRRHANDLE);
            try
            {
                ConvertResult txtToBusinessData2 = convertJob2.Execute();
                // OutputFiles is taken only from a non-Failed result, so callers get null exactly when the
                // status is Failed.
                if (txtToBusinessData2.Status == ResultStatus.Failed)
                {
                    lines = null;
                }
                else
                {
                    lines = txtToBusinessData2.OutputFiles;
                }
                if (Settings.Default.EnableLog)
                {
                    if (txtToBusinessData2.Status == ResultStatus.Success)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13977), StringTable.ReadString(13502));
                        return true;
                    }
                    if (txtToBusinessData2.Status == ResultStatus.Warning)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13977), StringTable.ReadString(13543));
                        foreach (ResultMessage errorInfo in txtToBusinessData2.Messages)
                        {
                            // In the warning case only entries flagged as errors are logged,
                            // each with its line and column.
                            if (errorInfo.IsError)
                            {
                                this.ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), errorInfo.Line, errorInfo.Field, errorInfo.Text));
                            }
                        }
                        return true;
                    }
                    if (txtToBusinessData2.Status == ResultStatus.Failed)
                    {
                        // A Failed result is expected to carry at least one message; only the first
                        // one is written to the log.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14018), string.Format(StringTable.ReadString(13685), txtToBusinessData2.Messages[0].Line, txtToBusinessData2.Messages[0].Field, txtToBusinessData2.Messages[0].Text));
                    }
                    return false;
                }
                return txtToBusinessData2.Status == ResultStatus.Success || txtToBusinessData2.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                // Exceptions from Execute are handled the same way as column errors: no lines, result
                // false.
                lines = null;
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13845), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(13910), ex.Message);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same steps as ConvertItems, but through a RowBuffer. Here the format name chooses a
        /// quote mode instead of a field kind.
        /// </summary>
        private bool ConvertItemsSequential(string sourcePath, string outputPath, ConversionJob job, out string[] lines)
        {
            RowBuffer templatesAsciiSetting = new RowBuffer();
            ((IRowSink)templatesAsciiSetting).Delimiter = (job.Tables[0].UseDelimiter ? job.Tables[0].Delimiter : '\0');
            for (int m = 0; m < job.Tables[0].ColumnCount; m++)
            {
                try
                {
                    ((IRowSink)templatesAsciiSetting).AddValue(new RowValue(job.Tables[0].Columns[m].Start, job.Tables[0].Columns[m].Length, job.Tables[0].Columns[m].DataType));
                }
                catch (ConvertException ex)
                {
                    lines = null;
                    if (Settings.Default.EnableLog)
                    {
                        // Unlike ConvertItems, column errors here use a single log type, whether
                        // or not Detail is present.
                        string logType2 = StringTable.ReadString(14089);
                        System.Exception error = ex;
                        string message2;
                        if (ex.Detail != null)
                        {
                            message2 = string.Format(StringTable.ReadString(13452), error.Message, ex.Detail);
                        }
                        else
                        {
                            message2 = error.Message;
                        }
                        this.ReportFileEvent(sourcePath, logType2, message2);
                    }
                    bool result = false;
                    return result;
                }
            }
            // Only three quote names are recognised. Any other name leaves Format as RowBuffer
            // sets it.
            if (job.Tables[0].FormatName == StringTable.ReadString(1865))
            {
                templatesAsciiSetting.Format = QuoteMode.Single;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1874))
            {
                templatesAsciiSetting.Format = QuoteMode.Double;
            }
            else if (job.Tables[0].FormatName == StringTable.ReadString(1883))
            {
                templatesAsciiSetting.Format = QuoteMode.Both;
            }
            // Stop is again the fallback for an unmatched ErrorHandling value.
            ErrorMode eRRHANDLE = ErrorMode.Stop;
            if (job.ErrorHandling == ErrorAction.Stop)
            {
                eRRHANDLE = ErrorMode.Stop;
            }
            else if (job.ErrorHandling == ErrorAction.Truncate)
            {
                eRRHANDLE = ErrorMode.Truncate;
            }
            else if (job.ErrorHandling == ErrorAction.Skip)
            {
                eRRHANDLE = ErrorMode.Skip;
            }
            ((IRowSink)templatesAsciiSetting).SourcePath = sourcePath;
            ConvertJob convertJob = new ConvertJob((IRowSink)templatesAsciiSetting, outputPath, eRRHANDLE);
            try
            {
                ConvertResult txtToBusinessData = convertJob.Execute();
                if (txtToBusinessData.Status == ResultStatus.Failed)
                {
                    lines = null;
                }
                else
                {
                    lines = txtToBusinessData.OutputFiles;
                }
                if (Settings.Default.EnableLog)
                {
                    if (txtToBusinessData.Status == ResultStatus.Success)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14162), StringTable.ReadString(13502));
                        return true;
                    }
                    if (txtToBusinessData.Status == ResultStatus.Warning)
                    {
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14162), StringTable.ReadString(13543));
                        foreach (ResultMessage errorInfo in txtToBusinessData.Messages)
                        {
                            if (errorInfo.IsError)
                            {
                                this.ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), errorInfo.Line, errorInfo.Field, errorInfo.Text));
                            }
                        }
                        return true;
                    }
                    if (txtToBusinessData.Status == ResultStatus.Failed)
                    {
                        // As in ConvertItems, a Failed result must hold at least one message, and
                        // only the first is logged.
                        this.ReportFileEvent(sourcePath, StringTable.ReadString(14209), string.Format(StringTable.ReadString(13685), txtToBusinessData.Messages[0].Line, txtToBusinessData.Messages[0].Field, txtToBusinessData.Messages[0].Text));
                    }
                    return false;
                }
                // Without logging, success means Success or Warning, matching the logged paths
                // above.
                return txtToBusinessData.Status == ResultStatus.Success || txtToBusinessData.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                lines = null;
                if (Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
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
