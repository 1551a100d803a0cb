namespace App
{
    using System.Collections.Generic;
    using System.IO;

    public enum ProgramType { CProgramming, BasicProgramming, ForgeAG }

    public enum SourceType { Pc2RamMultiInput, Pc2RamSingleInput, Pc2Ram2, Pc2Sd, Pc2Sd2, Sd2Pc }

    public enum ErrorAction { Stop, Truncate, Skip, Unknown }

    /// <summary>
    /// A conversion rule: the watched folder, what its files hold and where their conversion goes.
    /// The rules file is the XML form of a list of these.
    /// </summary>
    public class ConversionJob
    {
        public ConversionJob()
        {
            Enabled = true;
            Tables = new List<ConvertTable>();
        }

        public ProgramType ProgramType { get; set; }
        public SourceType SourceType { get; set; }
        public string SourceDirectory { get; set; }
        public bool Enabled { get; set; }
        public ErrorAction ErrorHandling { get; set; }

        /// <summary>The output folder; empty for DefaultOutputFile.</summary>
        public string OutputFile { get; set; }

        /// <summary>Where inputs go once converted; empty to delete them.</summary>
        public string ProcessedFolder { get; set; }

        public bool RenameFile { get; set; }
        public string ProgramPath { get; set; }
        public string ProgramArguments { get; set; }
        public bool PassOutputFiles { get; set; }
        public string OutputName { get; set; }
        public bool IsTransactionFile { get; set; }
        public string RamBaseAddress { get; set; }
        public List<ConvertTable> Tables { get; set; }

        public int TableCount
        {
            get { return Tables.Count; }
        }

        /// <summary>The Output folder inside the watched folder: its watcher reports files only, so the folder is never converted.</summary>
        public string DefaultOutputFile
        {
            get { return Path.Combine(SourceDirectory, "Output"); }
        }
    }

    /// <summary>A table of the rule: its file, delimiter, columns and format.</summary>
    public class ConvertTable
    {
        public ConvertTable()
        {
            Columns = new List<ConvertColumn>();
        }

        /// <summary>The table's file in a multi-input folder.</summary>
        public string FileName { get; set; }

        public bool UseDelimiter { get; set; }
        public char Delimiter { get; set; }
        public List<ConvertColumn> Columns { get; set; }
        public string RecordFormat { get; set; }

        /// <summary>The device file or version that DeviceFilePage gives.</summary>
        public string FormatName { get; set; }

        public int ColumnCount
        {
            get { return Columns.Count; }
        }
    }

    public class ConvertColumn
    {
        public int Start { get; set; }
        public int Length { get; set; }
        public string DataType { get; set; }
    }
}
