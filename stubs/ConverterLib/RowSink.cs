// Stand-in for the conversion library of this namespace, which no registry serves: the sinks that
// hold a table's column layout and turn the records of their input file into output lines.
namespace CipherLab.Data.ConverterLib
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    public enum QuoteMode { Single, Double, Both }

    public enum FieldKind { Char, Integer, Decimal, Date, Time }

    public interface IRowSink
    {
        /// <summary>'\0' for fixed-width records; otherwise the character that splits a record into fields.</summary>
        char Delimiter { get; set; }
        string SourcePath { get; set; }
        void AddValue(RowValue value);
    }

    /// <summary>One column: where it starts in a fixed-width record, its length and its data type.</summary>
    public class RowValue
    {
        public RowValue(int start, int length, string dataType)
        {
            Start = start;
            Length = length;
            DataType = dataType;
        }

        public int Start { get; private set; }
        public int Length { get; private set; }
        public string DataType { get; private set; }
    }

    public abstract class RowSink : IRowSink
    {
        private readonly List<RowValue> values = new List<RowValue>();

        public char Delimiter { get; set; }
        public string SourcePath { get; set; }

        public void AddValue(RowValue value)
        {
            string column = "column " + (values.Count + 1);
            if (value.Length < 1)
            {
                throw new ConvertException("Invalid column", column + ": length " + value.Length + " is under 1");
            }
            if (value.Start < 0)
            {
                throw new ConvertException("Invalid column", column + ": start " + value.Start + " is negative");
            }
            if (Delimiter == '\0')
            {
                foreach (RowValue other in values)
                {
                    if (value.Start < other.Start + other.Length && other.Start < value.Start + value.Length)
                    {
                        throw new ConvertException("Invalid column", column + " overlaps the column at " + other.Start);
                    }
                }
            }
            values.Add(value);
        }

        /// <summary>
        /// Converts the records of SourcePath into output lines. A record with a field that doesn't fit
        /// is left out (Skip), kept with its fields cut to length (Truncate), or ends the conversion
        /// (Stop, the result is then false); each such field adds a message.
        /// </summary>
        internal bool ConvertRecords(ErrorMode mode, List<string> output, List<ResultMessage> messages)
        {
            string[] records;
            try
            {
                records = File.ReadAllLines(SourcePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                throw new ConvertException("Cannot read the input", SourcePath + ": " + ex.Message);
            }
            if (!string.IsNullOrEmpty(Header))
            {
                output.Add(Header);
            }
            for (int line = 0; line < records.Length; line++)
            {
                if (records[line].Length == 0)
                {
                    continue;
                }
                string[] parts = records[line].Split(Delimiter);
                string[] fields = new string[values.Count];
                int problems = 0;
                for (int c = 0; c < values.Count; c++)
                {
                    string field = Delimiter == '\0' ? FixedField(records[line], values[c]) : (c < parts.Length ? parts[c] : null);
                    string problem = null;
                    if (field == null)
                    {
                        problem = "missing field";
                        field = "";
                    }
                    else if (field.Length > values[c].Length)
                    {
                        problem = "longer than " + values[c].Length;
                        field = field.Substring(0, values[c].Length);
                    }
                    else if (!Fits(field.Trim()))
                    {
                        problem = "not of the kind of its table";
                    }
                    if (problem != null)
                    {
                        messages.Add(new ResultMessage(line + 1, c + 1, values[c].DataType + ": " + problem, true));
                        problems++;
                    }
                    fields[c] = FormatField(field, values[c].Length);
                }
                if (problems > 0 && mode == ErrorMode.Stop)
                {
                    return false;
                }
                if (problems == 0 || mode == ErrorMode.Truncate)
                {
                    output.Add(FormatRecord(fields));
                }
            }
            return true;
        }

        private static string FixedField(string record, RowValue value)
        {
            return value.Start >= record.Length ? "" : record.Substring(value.Start, Math.Min(value.Length, record.Length - value.Start));
        }

        /// <summary>A line written before the sink's records, or null.</summary>
        protected virtual string Header
        {
            get { return null; }
        }

        protected virtual bool Fits(string field)
        {
            return true;
        }

        protected virtual string FormatField(string field, int length)
        {
            return field.PadRight(length);
        }

        protected virtual string FormatRecord(string[] fields)
        {
            return string.Concat(fields);
        }
    }

    /// <summary>Writes each field in the quotes that Format names; no quotes while it is unset.</summary>
    public class RowBuffer : RowSink
    {
        public QuoteMode? Format { get; set; }

        protected override string FormatField(string field, int length)
        {
            field = base.FormatField(field, length);
            switch (Format)
            {
                case QuoteMode.Single:
                    return "'" + field + "'";
                case QuoteMode.Double:
                    return "\"" + field + "\"";
                case QuoteMode.Both:
                    return "'\"" + field + "\"'";
            }
            return field;
        }
    }

    /// <summary>
    /// Heads its records with the Mode name, and writes each record through RecordFormat, a composite
    /// format whose arguments are the fields, when one is set.
    /// </summary>
    public class SegmentCollector : RowSink
    {
        public string Mode { get; set; }
        public string RecordFormat { get; set; }

        protected override string Header
        {
            get { return Mode; }
        }

        protected override string FormatRecord(string[] fields)
        {
            if (string.IsNullOrEmpty(RecordFormat))
            {
                return base.FormatRecord(fields);
            }
            try
            {
                return string.Format(CultureInfo.InvariantCulture, RecordFormat, fields);
            }
            catch (FormatException ex)
            {
                throw new ConvertException("Invalid record format", RecordFormat + ": " + ex.Message);
            }
        }
    }

    /// <summary>Takes only fields of its Format kind; numbers are aligned to the right of their column.</summary>
    public class ReaderSettings : RowSink
    {
        private static readonly string[] DateFormats = { "yyyyMMdd", "yyyy-MM-dd", "yyyy/MM/dd" };
        private static readonly string[] TimeFormats = { "HHmmss", "HH:mm:ss", "HHmm", "HH:mm" };

        public FieldKind Format { get; set; }

        protected override bool Fits(string field)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            long integer;
            decimal number;
            DateTime moment;
            switch (field.Length == 0 ? FieldKind.Char : Format)
            {
                case FieldKind.Integer:
                    return long.TryParse(field, NumberStyles.AllowLeadingSign, invariant, out integer);
                case FieldKind.Decimal:
                    return decimal.TryParse(field, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, invariant, out number);
                case FieldKind.Date:
                    return DateTime.TryParseExact(field, DateFormats, invariant, DateTimeStyles.None, out moment);
                case FieldKind.Time:
                    return DateTime.TryParseExact(field, TimeFormats, invariant, DateTimeStyles.None, out moment);
            }
            return true;
        }

        protected override string FormatField(string field, int length)
        {
            return Format == FieldKind.Integer || Format == FieldKind.Decimal ? field.Trim().PadLeft(length) : base.FormatField(field, length);
        }
    }
}
