/*
 * Runs the conversion for one watched job when a file event arrives, and keeps the file watchers
 * in step with the job list. Jobs and Watchers are read as parallel lists: IndexOfWatcher maps a
 * watcher to the job at the same index. ConvertFile takes that index and picks a converter from
 * the job's program type and source type. It then starts the output, moves the input away and, if
 * tray notifications are on, shows the result on the UI thread. ApplyWatcherSettings turns
 * watchers on or off to match each job's Enabled flag, and ReportFileEvent writes a formatted line
 * to the log.
 */
namespace App {
	using System;
	using System.IO;
	using System.Windows.Forms;
	
	public partial class ConversionForm : Form {
		private void ConvertFile(int jobIndex, string filePath) {
			// The lock on the form lets only one conversion run at a time, so calls arriving on
			// several threads cannot work on the same job or move the same files at once.
			lock (this)
			{
				// A negative index is what IndexOfWatcher returns for an unknown watcher; nothing
				// is converted or reported then.
				if (jobIndex < 0)
				{
					return;
				}
				string fileName = Path.GetFileName(filePath);
				string message = null;
				string succeededText;
				string failedText;
				// With no language code the built-in resource texts are used; otherwise both texts
				// are read from the language file named by LanguageCode, from the same section
				// with two different keys.
				if (string.IsNullOrEmpty(LanguageCode))
				{
					succeededText = LocalizedStrings.MsgConversionSucceeded;
					failedText = LocalizedStrings.MsgConversionFailed;
				}
				else
				{
					IniFile languageFile = new IniFile(LanguageCode);
					succeededText = languageFile.ReadValue(StringTable.ReadString(7034), StringTable.ReadString(12797));
					failedText = languageFile.ReadValue(StringTable.ReadString(7034), StringTable.ReadString(12842));
				}
				ConversionJob job = Jobs[jobIndex];
				// An empty or null OutputFile falls back to DefaultOutputFile. The converters take
				// it by ref, so the name handed to LaunchProcess is whatever the converter leaves
				// in it.
				string outputFile = string.IsNullOrEmpty(job.OutputFile) ? job.DefaultOutputFile : job.OutputFile;
				int tableCount = job.TableCount;
				bool succeeded;
				string[] outputFiles;
				int t;
				if (job.ProgramType == ProgramType.CProgramming)
				{
					if (job.SourceType == SourceType.Pc2RamMultiInput)
					{
						// Multi-input jobs wait for a full set: this loop only checks that the
						// changed file is one of the job's tables, and leaves t equal to
						// tableCount when it is not.
						for (t = 0; t < tableCount; t++)
						{
							if (fileName == job.Tables[t].FileName)
							{
								break;
							}
						}
						if (t < tableCount)
						{
							// Every table file must now exist in the same folder. With tables A
							// and B and only A present, the loop breaks at t = 1, so t is not 2
							// and nothing runs; the conversion happens when the last file of the
							// set arrives.
							for (t = 0; t < tableCount; t++)
							{
								if (!File.Exists(Path.GetDirectoryName(filePath) + StringTable.ReadString(12881) + job.Tables[t].FileName))
								{
									break;
								}
							}
							if (t == tableCount)
							{
								// The folder, not the single file, is passed because the export
								// reads all the tables; MoveFiles then handles the whole set for
								// the job rather than just the changed file.
								succeeded = ExportTableByName(Path.GetDirectoryName(filePath), ref outputFile, job);
								if (succeeded)
								{
									LaunchProcess(job, outputFile);
								}
								if (Converter.Properties.Settings.Default.SysTrayNotif)
								{
									message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + Path.GetDirectoryName(filePath);
								}
								MoveFiles(job);
							}
						}
					}
					else if (job.SourceType == SourceType.Pc2RamSingleInput)
					{
						succeeded = ExportTableByName(filePath, ref outputFile, job);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Pc2Sd || job.SourceType == SourceType.Pc2Sd2 || job.SourceType == SourceType.Pc2Ram2)
					{
						// These three source types share one path that can yield several output
						// files, all of which are passed to LaunchProcess.
						succeeded = SplitFileIntoSegments(filePath, ref outputFile, job, out outputFiles);
						if (succeeded)
						{
							LaunchProcess(job, outputFiles);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Sd2Pc)
					{
						succeeded = MoveFile(filePath, ref outputFile);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
				}
				else if (job.ProgramType == ProgramType.BasicProgramming)
				{
					// RenameFile is checked before the source type, so for Basic jobs it takes
					// precedence over every source-type branch below.
					if (job.RenameFile)
					{
						succeeded = RenameAndMoveFile(filePath, ref outputFile, true);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Pc2RamMultiInput)
					{
						for (t = 0; t < tableCount; t++)
						{
							if (fileName == job.Tables[t].FileName)
							{
								break;
							}
						}
						if (t < tableCount)
						{
							for (t = 0; t < tableCount; t++)
							{
								if (!File.Exists(Path.GetDirectoryName(filePath) + StringTable.ReadString(12881) + job.Tables[t].FileName))
								{
									break;
								}
							}
							if (t == tableCount)
							{
								succeeded = ExportBasicTable(Path.GetDirectoryName(filePath), ref outputFile, job);
								if (succeeded)
								{
									LaunchProcess(job, outputFile);
								}
								if (Converter.Properties.Settings.Default.SysTrayNotif)
								{
									message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + Path.GetDirectoryName(filePath);
								}
								MoveFiles(job);
							}
						}
					}
					else if (job.SourceType == SourceType.Pc2RamSingleInput)
					{
						succeeded = ExportBasicTable(filePath, ref outputFile, job);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Pc2Sd || job.SourceType == SourceType.Pc2Sd2 || job.SourceType == SourceType.Pc2Ram2)
					{
						succeeded = ConvertItems(filePath, outputFile, job, out outputFiles);
						if (succeeded)
						{
							LaunchProcess(job, outputFiles);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Sd2Pc)
					{
						// Unlike the RenameFile branch above, the third argument is false here.
						succeeded = RenameAndMoveFile(filePath, ref outputFile, false);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
				}
				else if (job.ProgramType == ProgramType.ForgeAG)
				{
					// ForgeAG jobs have no Sd2Pc branch, so for that source type the file is left
					// in place and message stays null.
					if (job.SourceType == SourceType.Pc2RamMultiInput)
					{
						for (t = 0; t < tableCount; t++)
						{
							if (fileName == job.Tables[t].FileName)
							{
								break;
							}
						}
						if (t < tableCount)
						{
							for (t = 0; t < tableCount; t++)
							{
								if (!File.Exists(Path.GetDirectoryName(filePath) + StringTable.ReadString(12881) + job.Tables[t].FileName))
								{
									break;
								}
							}
							if (t == tableCount)
							{
								succeeded = ExportTable(Path.GetDirectoryName(filePath), ref outputFile, job);
								if (succeeded)
								{
									LaunchProcess(job, outputFile);
								}
								if (Converter.Properties.Settings.Default.SysTrayNotif)
								{
									message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + Path.GetDirectoryName(filePath);
								}
								MoveFiles(job);
							}
						}
					}
					else if (job.SourceType == SourceType.Pc2RamSingleInput)
					{
						succeeded = ExportTable(filePath, ref outputFile, job);
						if (succeeded)
						{
							LaunchProcess(job, outputFile);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
					else if (job.SourceType == SourceType.Pc2Sd || job.SourceType == SourceType.Pc2Sd2 || job.SourceType == SourceType.Pc2Ram2)
					{
						succeeded = ConvertItemsSequential(filePath, outputFile, job, out outputFiles);
						if (succeeded)
						{
							LaunchProcess(job, outputFiles);
						}
						if (Converter.Properties.Settings.Default.SysTrayNotif)
						{
							message = (succeeded ? succeededText : failedText) + StringTable.ReadString(8367) + filePath;
						}
						MoveFileToDirectory(filePath, job.ProcessedFolder);
					}
				}
				// message is still null when no branch produced a result, such as an incomplete
				// multi-input set, and is passed to ShowTrayNotification as it is.
				if (Converter.Properties.Settings.Default.SysTrayNotif)
				{
					// The notification touches the UI, so from a worker thread it goes through
					// Invoke on uiControl, which waits until the UI thread has run it.
					if (uiControl.InvokeRequired)
					{
						uiControl.Invoke(new UiUpdateHandler(ShowTrayNotification), new object[] { message });
					}
					else
					{
						ShowTrayNotification(message);
					}
				}
			}
		}
		
		/// <summary>
		/// Compares by reference over the first Jobs.Count watchers, so Watchers must hold at least
		/// as many entries as Jobs; -1 means the watcher belongs to no job.
		/// </summary>
		private int IndexOfWatcher(FileSystemWatcher watcher) {
			for (int index = 0; index < Jobs.Count; index++)
			{
				if (Watchers[index] == watcher)
				{
					return index;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Only watchers whose state differs from their job's Enabled flag are touched, and
		/// RefreshWatcherList runs once at the end, only if at least one of them changed.
		/// </summary>
		public void ApplyWatcherSettings() {
			bool changed = false;
			for (int i = 0; i < Jobs.Count; i++)
			{
				if (Jobs[i].Enabled != Watchers[i].EnableRaisingEvents)
				{
					SetWatcherEnabled(i, Jobs[i].Enabled);
					changed = true;
				}
			}
			if (changed)
			{
				RefreshWatcherList();
			}
		}
		
		public void ReportFileEvent(string filePath, string eventName, string details) {
			// The format string from StringTable receives the path, event name and details as
			// arguments 0, 1 and 2.
			string text = string.Format(StringTable.ReadString(12884), filePath, eventName, details);
			AppendLog(text);
		}
	}
}
