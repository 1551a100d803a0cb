using System;
using System.Data;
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
		private void LaunchProcess(ConversionJob job, string[] outputFiles)
		{
			if (!string.IsNullOrEmpty(job.ProgramPath))
			{
				string text = "";
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.UseShellExecute = false;
				processStartInfo.FileName = job.ProgramPath;
				processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
				if (!string.IsNullOrEmpty(job.ProgramArguments))
				{
					text = job.ProgramArguments + StringTable.ReadString(13131);
				}
				if (job.PassOutputFiles)
				{
					foreach (string text2 in outputFiles)
					{
						// Quoted, so a path with spaces reaches the program as one argument.
						text += "\"" + text2 + "\"";
						// The string-table suffix follows every file name, including the last.
						text += StringTable.ReadString(13131);
					}
				}
				processStartInfo.Arguments = text;
				try
				{
					// The process is not waited for. Disposing only releases the handle, and start
					// failures are ignored.
					using (Process process = Process.Start(processStartInfo))
					{
					}
				}
				catch
				{
				}
			}
		}

		private void MoveFiles(ConversionJob job)
		{
			for (int i = 0; i < job.TableCount; i++)
			{
				string text = job.SourceDirectory;
				// SourceDirectory must not be empty, because its last character is read.
				if (job.SourceDirectory[job.SourceDirectory.Length - 1] != '\\')
				{
					text += StringTable.ReadString(12881);
				}
				string text2 = text;
				ConvertTable table = job.Tables[i];
				text = text2 + table.FileName;
				this.MoveFileToDirectory(text, job.ProcessedFolder);
			}
		}

		private void MoveFileToDirectory(string filePath, string targetDirectory)
		{
			// An empty backup directory means the original is deleted rather than kept.
			if (string.IsNullOrEmpty(targetDirectory))
			{
				File.Delete(filePath);
				return;
			}
			if (!Directory.Exists(targetDirectory))
			{
				DirectoryInfo directoryInfo = Directory.CreateDirectory(targetDirectory);
			}
			string text;
			string fileName = Path.GetFileName(filePath);
			text = targetDirectory;
			if (text[text.Length - 1] != '\\')
			{
				text += StringTable.ReadString(12881);
			}
			// When the name is taken, the new copy gets one more than the highest number already
			// in use. Copies numbered 1 and 3 give 4, so gaps are never filled. With no numbered
			// copies, num stays 0 and the first copy becomes 1.
			if (File.Exists(text + fileName))
			{
				string searchPattern = string.Format(StringTable.ReadString(13134), Path.GetFileNameWithoutExtension(filePath), Path.GetExtension(filePath));
				string[] files = Directory.GetFiles(targetDirectory, searchPattern);
				int num = 0;
				foreach (string text2 in files)
				{
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(text2);
					// Only the part from the last '(' onward is checked, so brackets earlier in
					// the base name do not affect the number.
					fileNameWithoutExtension = fileNameWithoutExtension.Substring(fileNameWithoutExtension.LastIndexOf('('));
					if (Regex.IsMatch(fileNameWithoutExtension, StringTable.ReadString(13153)))
					{
						int num2 = Convert.ToInt32(Regex.Match(fileNameWithoutExtension, StringTable.ReadString(13170)).Groups[1].Value);
						if (num2 > num)
						{
							num = num2;
						}
					}
				}
				text += string.Format(StringTable.ReadString(13193), Path.GetFileNameWithoutExtension(filePath), num + 1, Path.GetExtension(filePath));
			}
			else
			{
				text += fileName;
			}
			File.Move(filePath, text);
		}

		private bool MoveFile(string sourcePath, ref string targetPath)
		{
			// targetPath must not be empty. It comes back holding the full destination file path.
			if (targetPath[targetPath.Length - 1] != '\\')
			{
				targetPath = targetPath + StringTable.ReadString(12881);
			}
			targetPath = targetPath + Regex.Replace(Path.GetFileName(sourcePath), StringTable.ReadString(13216), StringTable.ReadString(13225), RegexOptions.IgnoreCase);
			// Polls every 300 ms for as long as IsFileLocked reports the source as locked.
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

		private bool SplitFileIntoSegments(string sourcePath, ref string targetPath, ConversionJob job, out string[] outputFiles)
		{
			SegmentCollector collector = new SegmentCollector();
			((IRowSink)collector).Delimiter = ((!job.Tables[0].UseDelimiter) ? '\0' : job.Tables[0].Delimiter);
			int num = 0;
			// Only the first table's column layout is used for the split.
			while (num < job.Tables[0].ColumnCount)
			{
				try
				{
					((IRowSink)collector).AddValue(new RowValue(job.Tables[0].Columns[num].Start, job.Tables[0].Columns[num].Length, job.Tables[0].Columns[num].DataType));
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
				num++;
			}
			collector.RecordFormat = job.Tables[0].RecordFormat;
			// Any ErrorHandling value not matched below stays Stop.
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
			((IRowSink)collector).SourcePath = sourcePath;
			ConvertJob convertJob = new ConvertJob(collector, targetPath, errorMode);
			ConvertResult result;
			try
			{
				result = convertJob.Execute();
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
				if (Settings.Default.EnableLog)
				{
					if (result.Status == ResultStatus.Success)
					{
						this.ReportFileEvent(sourcePath, StringTable.ReadString(13469), StringTable.ReadString(13502));
						// Returns the same value as the final return; it only ends early once the
						// log entry is written.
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
					return false;
				}
			}
			return false;
		}
	}
}
