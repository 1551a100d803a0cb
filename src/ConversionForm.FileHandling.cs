/*
 * Handles files after a conversion: it runs an optional external program, moves or deletes source
 * table files, moves or renames single files once they are unlocked, and splits a file into
 * segment outputs. MoveFiles builds each table's source path and passes it to MoveFileToDirectory,
 * which deletes the file or moves it under a numbered name. MoveFile and RenameAndMoveFile both
 * poll IsFileLocked before a FileTransfer. When Settings.Default.EnableLog is set, each of these
 * steps reports its outcome through ReportFileEvent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CipherLab.Data.ConverterLib;
using Converter.Properties;

namespace App
{
	public partial class ConversionForm : Form
	{
		/// <summary>
		/// Does nothing when ProgramPath is empty. Otherwise the argument string is the job's own
		/// arguments plus a separator string, then, if PassOutputFiles is set, each output file
		/// followed by that same separator. Any error from Process.Start is swallowed, so the
		/// caller never sees a launch failure. Disposing the Process object right away releases the
		/// handle only; the program keeps running and is not waited on.
		/// </summary>
		private void LaunchProcess(ConversionJob job, string[] outputFiles)
		{
			if (!string.IsNullOrEmpty(job.ProgramPath))
			{
				string arguments = "";
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				// With shell execute off, FileName must name an executable that can be started
				// directly; it cannot be a document opened through a file association.
				processStartInfo.UseShellExecute = false;
				processStartInfo.FileName = job.ProgramPath;
				processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
				if (!string.IsNullOrEmpty(job.ProgramArguments))
				{
					arguments = job.ProgramArguments + StringTable.ReadString(13131);
				}
				if (job.PassOutputFiles)
				{
					foreach (string outputFile in outputFiles)
					{
						// Quoted, so a path with spaces reaches the program as one argument.
						arguments += "\"" + outputFile + "\"";
						arguments += StringTable.ReadString(13131);
					}
				}
				processStartInfo.Arguments = arguments;
				try
				{
					using (Process process = Process.Start(processStartInfo))
					{
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Handles only the first TableCount entries of Tables. SourceDirectory must be non-empty,
		/// because its last character is read. If ProcessedFolder is empty, MoveFileToDirectory
		/// deletes every table file instead of moving it.
		/// </summary>
		private void MoveFiles(ConversionJob job)
		{
			for (int i = 0; i < job.TableCount; i++)
			{
				string path = job.SourceDirectory;
				if (job.SourceDirectory[job.SourceDirectory.Length - 1] != '\\')
				{
					path += StringTable.ReadString(12881);
				}
				path += job.Tables[i].FileName;
				this.MoveFileToDirectory(path, job.ProcessedFolder);
			}
		}

		/// <summary>
		/// A null or empty target deletes the file. Otherwise the target directory is created if
		/// missing. The file keeps its name, or gets a numbered name when one with that name is
		/// already there.
		/// </summary>
		private void MoveFileToDirectory(string filePath, string targetDirectory)
		{
			if (string.IsNullOrEmpty(targetDirectory))
			{
				File.Delete(filePath);
				return;
			}
			if (!Directory.Exists(targetDirectory))
			{
				Directory.CreateDirectory(targetDirectory);
			}
			string fileName = Path.GetFileName(filePath);
			string targetPath = targetDirectory;
			if (targetPath[targetPath.Length - 1] != '\\')
			{
				targetPath += StringTable.ReadString(12881);
			}
			// When the name is taken, the new copy gets one more than the highest number already
			// in use. Copies numbered 1 and 3 give 4, so gaps are never filled. With no numbered
			// copies, highest stays 0 and the first copy becomes 1.
			if (File.Exists(targetPath + fileName))
			{
				// The search pattern is built from the base name and extension and collects
				// candidate copies. Each candidate must still pass the regex test below before its
				// number counts.
				string searchPattern = string.Format(StringTable.ReadString(13134), Path.GetFileNameWithoutExtension(filePath), Path.GetExtension(filePath));
				string[] files = Directory.GetFiles(targetDirectory, searchPattern);
				int highest = 0;
				foreach (string file in files)
				{
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
					// Cutting at the last '(' means parentheses inside the base name itself are
					// not read as the counter.
					fileNameWithoutExtension = fileNameWithoutExtension.Substring(fileNameWithoutExtension.LastIndexOf('('));
					if (Regex.IsMatch(fileNameWithoutExtension, StringTable.ReadString(13153)))
					{
						int number = Convert.ToInt32(Regex.Match(fileNameWithoutExtension, StringTable.ReadString(13170)).Groups[1].Value);
						if (number > highest)
						{
							highest = number;
						}
					}
				}
				targetPath += string.Format(StringTable.ReadString(13193), Path.GetFileNameWithoutExtension(filePath), highest + 1, Path.GetExtension(filePath));
			}
			else
			{
				targetPath += fileName;
			}
			// File.Move does not overwrite an existing file, which is why the collision check
			// above computes a free numbered name first.
			File.Move(filePath, targetPath);
		}

		/// <summary>
		/// The target directory gets a separator if needed, then the source name after a
		/// case-insensitive regex replacement. The final path is written back through ref for the
		/// caller. The method keeps polling every 300 ms for as long as the source stays locked. It
		/// returns true only on Success.
		/// </summary>
		private bool MoveFile(string sourcePath, ref string targetPath)
		{
			if (targetPath[targetPath.Length - 1] != '\\')
			{
				targetPath = targetPath + StringTable.ReadString(12881);
			}
			targetPath = targetPath + Regex.Replace(Path.GetFileName(sourcePath), StringTable.ReadString(13216), StringTable.ReadString(13225), RegexOptions.IgnoreCase);
			while (this.IsFileLocked(new FileInfo(sourcePath)))
			{
				Thread.Sleep(300);
			}
			FileTransfer transfer = new FileTransfer(TransferKind.Move, sourcePath, targetPath);
			ConvertResult result = transfer.Execute();
			if (Settings.Default.EnableLog)
			{
				this.ReportFileEvent(sourcePath, StringTable.ReadString(13234), (result.Status != ResultStatus.Success) ? StringTable.ReadString(13291) : StringTable.ReadString(13304));
			}
			return result.Status == ResultStatus.Success;
		}

		/// <summary>
		/// Path.Combine adds any separator that is needed, and the file name gets its extension
		/// replaced. Like MoveFile, it waits out the lock, passes the final path back through ref,
		/// and succeeds only on Success.
		/// </summary>
		private bool RenameAndMoveFile(string sourcePath, ref string targetPath, bool useAlternateExtension)
		{
			targetPath = Path.Combine(targetPath, Path.ChangeExtension(Path.GetFileName(sourcePath), useAlternateExtension ? StringTable.ReadString(13319) : StringTable.ReadString(13319)));
			while (this.IsFileLocked(new FileInfo(sourcePath)))
			{
				Thread.Sleep(300);
			}
			FileTransfer transfer = new FileTransfer(TransferKind.Rename, sourcePath, targetPath);
			ConvertResult result = transfer.Execute();
			if (Settings.Default.EnableLog)
			{
				this.ReportFileEvent(sourcePath, StringTable.ReadString(13328), (result.Status != ResultStatus.Success) ? StringTable.ReadString(13291) : StringTable.ReadString(13304));
			}
			return result.Status == ResultStatus.Success;
		}

		/// <summary>
		/// Only Tables[0] configures the collector. When delimiters are off, '\0' is used as the
		/// delimiter, and each column adds one RowValue. A ConvertException while adding a column
		/// ends the method with null outputFiles and false.
		/// </summary>
		private bool SplitFileIntoSegments(string sourcePath, ref string targetPath, ConversionJob job, out string[] outputFiles)
		{
			SegmentCollector collector = new SegmentCollector();
			collector.Delimiter = !job.Tables[0].UseDelimiter ? '\0' : job.Tables[0].Delimiter;
			for (int i = 0; i < job.Tables[0].ColumnCount; i++)
			{
				try
				{
					collector.AddValue(new RowValue(job.Tables[0].Columns[i].Start, job.Tables[0].Columns[i].Length, job.Tables[0].Columns[i].DataType));
				}
				catch (ConvertException ex)
				{
					outputFiles = null;
					if (Settings.Default.EnableLog)
					{
						if (ex.Detail != null)
						{
							this.ReportFileEvent(sourcePath, StringTable.ReadString(13393), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
						}
						else
						{
							this.ReportFileEvent(sourcePath, StringTable.ReadString(13393), ex.Message);
						}
					}
					return false;
				}
			}
			collector.RecordFormat = job.Tables[0].RecordFormat;
			// Stop is the starting value, so any ErrorHandling other than the three checked values
			// still converts in Stop mode.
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
			collector.SourcePath = sourcePath;
			// targetPath is handed to ConvertJob as is; this method never reassigns it.
			ConvertJob convertJob = new ConvertJob(collector, targetPath, errorMode);
			try
			{
				ConvertResult result = convertJob.Execute();
				if (result.Status == ResultStatus.Failed)
				{
					// Callers get null output files on a failed result or exception and must check before
					// using them.
					outputFiles = null;
				}
				else
				{
					outputFiles = result.OutputFiles;
				}
				// With logging off, none of the branches below run, and the combined check after
				// them decides the result.
				if (Settings.Default.EnableLog)
				{
					if (result.Status == ResultStatus.Success)
					{
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13469), StringTable.ReadString(13502));
						return true;
					}
					if (result.Status == ResultStatus.Warning)
					{
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13469), StringTable.ReadString(13543));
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
						// A failed result is expected to carry at least one message.
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13782), string.Format(StringTable.ReadString(13685), result.Messages[0].Line, result.Messages[0].Field, result.Messages[0].Text));
					}
				}
				// Warning still counts as converted: output was written and the per-line errors
				// were logged. Only Failed or a ConvertException returns false.
				return result.Status == ResultStatus.Success || result.Status == ResultStatus.Warning;
			}
			catch (ConvertException ex)
			{
				outputFiles = null;
				if (Settings.Default.EnableLog)
				{
					if (ex.Detail != null)
					{
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13393), string.Format(StringTable.ReadString(13452), ex.Message, ex.Detail));
					}
					else
					{
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13393), ex.Message);
					}
					// With logging off, this catch falls through to the final return, which is
					// also false.
					return false;
				}
			}
			return false;
		}
	}
}
