// Stand-in for the conversion library of this namespace, which no registry serves: the jobs that
// convert the sinks' input files, their results, and the file transfer.
namespace CipherLab.Data.ConverterLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public enum ErrorMode { Stop, Truncate, Skip }

    /// <summary>Success: every record converted; Warning: done, with messages; Failed: stopped.</summary>
    public enum ResultStatus { Success, Warning, Failed }

    public enum TransferKind { Move, Rename }

    public class ConvertException : Exception
    {
        public ConvertException(string message, string detail)
            : base(message)
        {
            Detail = detail;
        }

        public string Detail { get; private set; }
    }

    public class ResultMessage
    {
        public ResultMessage(int line, int field, string text, bool isError)
        {
            Line = line;
            Field = field;
            Text = text;
            IsError = isError;
        }

        public int Line { get; private set; }
        public int Field { get; private set; }
        public string Text { get; private set; }
        public bool IsError { get; private set; }
    }

    public class ConvertResult
    {
        public ConvertResult(ResultStatus status, string[] outputFiles, List<ResultMessage> messages)
        {
            Status = status;
            OutputFiles = outputFiles;
            Messages = messages;
        }

        public ResultStatus Status { get; private set; }
        public string[] OutputFiles { get; private set; }
        public List<ResultMessage> Messages { get; private set; }
    }

    /// <summary>Converts several tables into one output file, one table after another.</summary>
    public class TableWriter
    {
        private readonly List<IRowSink> sinks;
        private readonly string outputFile;
        private readonly ErrorMode mode;

        public TableWriter(List<IRowSink> sinks, string outputFile, ErrorMode mode)
        {
            this.sinks = sinks;
            this.outputFile = outputFile;
            this.mode = mode;
        }

        public ConvertResult Write()
        {
            List<string> output = new List<string>();
            List<ResultMessage> messages = new List<ResultMessage>();
            foreach (RowSink sink in sinks)
            {
                if (!sink.ConvertRecords(mode, output, messages))
                {
                    return new ConvertResult(ResultStatus.Failed, null, messages);
                }
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputFile)));
                File.WriteAllLines(outputFile, output);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new ConvertException("Cannot write the output", outputFile + ": " + ex.Message);
            }
            return new ConvertResult(messages.Count == 0 ? ResultStatus.Success : ResultStatus.Warning, new[] { outputFile }, messages);
        }
    }

    /// <summary>Converts one sink's input into a file of the same name in the output folder.</summary>
    public class ConvertJob
    {
        private readonly TableWriter writer;

        public ConvertJob(IRowSink sink, string outputFolder, ErrorMode mode)
        {
            writer = new TableWriter(new List<IRowSink> { sink }, Path.Combine(outputFolder, Path.GetFileName(sink.SourcePath)), mode);
        }

        public ConvertResult Execute()
        {
            return writer.Write();
        }
    }

    /// <summary>Writes the target from the source, which stays where it is, for either kind.</summary>
    public class FileTransfer
    {
        private readonly string source;
        private readonly string target;

        public FileTransfer(TransferKind kind, string source, string target)
        {
            this.source = source;
            this.target = target;
        }

        public ConvertResult Execute()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
                File.Copy(source, target, true);
                return new ConvertResult(ResultStatus.Success, new[] { target }, new List<ResultMessage>());
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return new ConvertResult(ResultStatus.Failed, null, new List<ResultMessage> { new ResultMessage(0, 0, ex.Message, true) });
            }
        }
    }
}
