namespace App
{
    using CipherLab.Data.ConverterLib;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public partial class ConversionForm : Form
    {
        private bool ExportTable(string sourcePath, ref string outputPath, ConversionJob job)
        {
            List<IRowSink> layerInfos = new List<IRowSink>();
            for (int i = 0; i < job.TableCount; i++)
            {
                RowBuffer item = new RowBuffer {
                    Delimiter = job.Tables[i].UseDelimiter ? job.Tables[i].Delimiter : '\0'
                };
                for (int j = 0; j < job.Tables[i].ColumnCount; j++)
                {
                    try
                    {
                        item.AddValue(new RowValue(job.Tables[i].Columns[j].Start, job.Tables[i].Columns[j].Length, job.Tables[i].Columns[j].DataType));
                    }
                    catch (ConvertException ex)
                    {
                        if (global::Converter.Properties.Settings.Default.EnableLog)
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
                        // One column that cannot be added aborts the whole export, and no table is
                        // written. The error reaches the log only when logging is enabled.
                        return false;
                    }
                }
                // A null or unrecognised format name leaves item.Format as RowBuffer sets it. Names
                // are compared exactly, case included.
                string str = job.Tables[i].FormatName;
                if (str != null)
                {
                    if (str == StringTable.ReadString(0x749))
                    {
                        item.Format = QuoteMode.Single;
                    }
                    else if (str == StringTable.ReadString(0x752))
                    {
                        item.Format = QuoteMode.Double;
                    }
                    else if (str == StringTable.ReadString(0x75b))
                    {
                        item.Format = QuoteMode.Both;
                    }
                }
                // Each table's file is inside the sourcePath folder. A null or empty FileName reads
                // sourcePath itself.
                item.SourcePath = !string.IsNullOrEmpty(job.Tables[i].FileName) ? Path.Combine(sourcePath, job.Tables[i].FileName) : sourcePath;
                layerInfos.Add(item);
            }
            // Stop is the fallback. An ErrorHandling value outside the three handled cases is
            // written as Stop.
            ErrorMode mepFmStatus = ErrorMode.Stop;
            switch (job.ErrorHandling)
            {
                case ErrorAction.Stop:
                    mepFmStatus = ErrorMode.Stop;
                    break;

                case ErrorAction.Truncate:
                    mepFmStatus = ErrorMode.Truncate;
                    break;

                case ErrorAction.Skip:
                    mepFmStatus = ErrorMode.Skip;
                    break;
            }
            // outputPath is a ref parameter. The caller's directory is replaced with the full
            // target path before writing starts, so the caller sees the new value even when the
            // write fails.
            outputPath = Path.Combine(outputPath, StringTable.ReadString(14351));
            try
            {
                // The writer is built inside the try, so a ConvertException from its constructor
                // is logged the same way as one from Write.
                TableWriter writer = new TableWriter(layerInfos, outputPath, mepFmStatus);
                ConvertResult result = writer.Write();
                if (global::Converter.Properties.Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14360), StringTable.ReadString(13502));
                        return true;
                    }
                    if (result.Status == ResultStatus.Warning)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14360), StringTable.ReadString(13543));
                        foreach (ResultMessage item in result.Messages)
                        {
                            // Messages not flagged as errors are left out of the log.
                            if (item.IsError)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), item.Line, item.Field, item.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        // Only the first message of a failed result is logged, so a failed result
                        // must carry at least one message.
                        ReportFileEvent(sourcePath, StringTable.ReadString(14399), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                }
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                if (global::Converter.Properties.Settings.Default.EnableLog)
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
                // Any exception other than ConvertException is logged whether or not logging is
                // enabled, with its type name and message.
                ReportFileEvent(sourcePath, StringTable.ReadString(14286), StringTable.ReadString(14424) + exception.GetType().Name + StringTable.ReadString(14487) + exception.Message);
                return false;
            }
        }
        private bool ExportTableByName(string sourcePath, ref string outputPath, ConversionJob job)
        {
            List<IRowSink> layerInfos = new List<IRowSink>();
            for (int i = 0; i < job.TableCount; i++)
            {
                SegmentCollector item = new SegmentCollector {
                    Delimiter = job.Tables[i].UseDelimiter ? job.Tables[i].Delimiter : '\0'
                };
                for (int j = 0; j < job.Tables[i].ColumnCount; j++)
                {
                    try
                    {
                        item.AddValue(new RowValue(job.Tables[i].Columns[j].Start, job.Tables[i].Columns[j].Length, job.Tables[i].Columns[j].DataType));
                    }
                    catch (ConvertException ex)
                    {
                        if (global::Converter.Properties.Settings.Default.EnableLog)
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
                        // As in ExportTable, one bad column stops every table, not just its own.
                        return false;
                    }
                }
                // Here the mode name is passed through unchecked, so SegmentCollector receives
                // null or unrecognised names as they are.
                item.Mode = job.Tables[i].FormatName;
                item.SourcePath = !string.IsNullOrEmpty(job.Tables[i].FileName) ? Path.Combine(sourcePath, job.Tables[i].FileName) : sourcePath;
                layerInfos.Add(item);
            }
            ErrorMode mepFmStatus = ErrorMode.Stop;
            switch (job.ErrorHandling)
            {
                case ErrorAction.Stop:
                    mepFmStatus = ErrorMode.Stop;
                    break;

                case ErrorAction.Truncate:
                    mepFmStatus = ErrorMode.Truncate;
                    break;

                case ErrorAction.Skip:
                    mepFmStatus = ErrorMode.Skip;
                    break;
            }
            // A null or empty OutputName falls back to the source file's own name.
            string str = string.IsNullOrEmpty(job.OutputName) ? Path.GetFileName(sourcePath) : job.OutputName;
            // The output stem is cut to its first eight characters and loses its extension:
            // "warehouse_stock.txt" gives "warehous", while "items.dat" keeps "items" whole. No
            // extension is added here.
            string path = (Path.GetFileNameWithoutExtension(str).Length <= 8) ? Path.GetFileNameWithoutExtension(str) : Path.GetFileNameWithoutExtension(str).Substring(0, 8);
            outputPath = Path.Combine(outputPath, path);
            try
            {
                TableWriter writer = new TableWriter(layerInfos, outputPath, mepFmStatus);
                ConvertResult result = writer.Write();
                if (global::Converter.Properties.Settings.Default.EnableLog)
                {
                    if (result.Status == ResultStatus.Success)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14581), StringTable.ReadString(13502));
                        return true;
                    }
                    if (result.Status == ResultStatus.Warning)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14581), StringTable.ReadString(13543));
                        foreach (ResultMessage item in result.Messages)
                        {
                            if (item.IsError)
                            {
                                ReportFileEvent(sourcePath, StringTable.ReadString(13656), string.Format(StringTable.ReadString(13685), item.Line, item.Field, item.Text));
                            }
                        }
                        return true;
                    }
                    if (result.Status == ResultStatus.Failed)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14399), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
                    }
                }
                return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
            }
            catch (ConvertException ex)
            {
                if (global::Converter.Properties.Settings.Default.EnableLog)
                {
                    if (ex.Detail != null)
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14506), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
                    }
                    else
                    {
                        ReportFileEvent(sourcePath, StringTable.ReadString(14506), ex.Message);
                    }
                    return false;
                }
                return false;
            }
        }

    }
}
