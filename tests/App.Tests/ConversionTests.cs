/*
 * End-to-end tests of the converting form: most write a rules file through Session, start a
 * ConversionForm on it, drop an input file into a rule's watched folder, and then poll until the
 * form has taken the input away before they check what it wrote. Each rule comes from
 * Session.Rule, so its table has a four-character column at 0 and a six-character column at 4.
 * That layout is why the converted text pads Apple to six characters. Settings that a test changes
 * are set back when its Session is disposed.
 */
namespace App.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Converter.Properties;
    using Xunit;

    public class ConversionTests
    {
        /// <summary>
        /// The expected output for the record A001Apple: each field is padded to its column length
        /// of 4 or 6, so Apple gains one trailing space, and the line ends in a single newline.
        /// </summary>
        private const string Converted = "A001Apple \n";

        /// <summary>Program type, source, rename, input delimiter, output path below the test folder, its text.</summary>
        public static IEnumerable<object[]> Paths()
        {
            // The dropped fixed-width input, unchanged; the rows that expect it leave the file as
            // it came, without any column padding.
            string copy = "A001Apple\n";
            // The output name is built from a string-table entry; the rows with rename set use it,
            // and so does the Basic Sd2Pc row.
            string renamed = Path.Combine("out", "stock." + StringTable.ReadString(13319));
            // Rows with delimiter ',' drop comma-separated input and the others drop fixed-width
            // input; both give the same converted line.
            yield return new object[] { ProgramType.CProgramming, SourceType.Pc2RamSingleInput, false, '\0', Path.Combine("out", "stock"), Converted };
            yield return new object[] { ProgramType.CProgramming, SourceType.Pc2Sd, false, ',', Path.Combine("out", "stock.txt"), Converted };
            yield return new object[] { ProgramType.CProgramming, SourceType.Sd2Pc, false, '\0', "out" + StringTable.ReadString(12881) + "stock.txt", copy };
            yield return new object[] { ProgramType.BasicProgramming, SourceType.Pc2Sd, true, '\0', renamed, copy };
            yield return new object[] { ProgramType.BasicProgramming, SourceType.Pc2RamSingleInput, false, '\0', Path.Combine("out", "stock.txt"), Converted };
            yield return new object[] { ProgramType.BasicProgramming, SourceType.Pc2Sd, false, ',', Path.Combine("out", "stock.txt"), Converted };
            yield return new object[] { ProgramType.BasicProgramming, SourceType.Sd2Pc, false, '\0', renamed, copy };
            yield return new object[] { ProgramType.ForgeAG, SourceType.Pc2RamSingleInput, false, '\0', Path.Combine("out", StringTable.ReadString(14351)), Converted };
            yield return new object[] { ProgramType.ForgeAG, SourceType.Pc2Sd, false, ',', Path.Combine("out", "stock.txt"), Converted };
        }

        [Theory]
        [MemberData(nameof(Paths))]
        public void FileDroppedIntoRuleFolderIsConverted(ProgramType programType, SourceType sourceType, bool rename, char delimiter, string output, string expected)
        {
            using (Session session = new Session())
            {
                // A ',' delimiter makes the rule's table delimited, and '\0' leaves it
                // fixed-width.
                ConversionJob rule = session.Rule(programType, sourceType, delimiter);
                rule.RenameFile = rename;
                session.Start(rule);
                // The content follows the delimiter, so both record layouts yield the fields A001
                // and Apple.
                string input = session.Drop(rule.SourceDirectory, "stock.txt", delimiter == ',' ? "A001,Apple\n" : "A001Apple\n");
                // The input disappearing is the sign that the form has handled it. WaitFor gives
                // up after ten seconds, so the asserts fail instead of hanging.
                Session.WaitFor(() => !File.Exists(input));
                Assert.False(File.Exists(input));
                // The expected paths in the rows are relative to the session root, because that
                // temporary folder is only known here.
                Assert.Equal(expected, File.ReadAllText(Path.Combine(session.Root, output)));
            }
        }

        [Fact]
        public void DefaultOutputFolderAppearingInWatchedFolderIsNoArrivingFile()
        {
            using (Session session = new Session())
            {
                ConversionJob rule = session.Rule(ProgramType.ForgeAG, SourceType.Pc2Sd, '\0');
                // With OutputFile cleared, the rule writes to its DefaultOutputFile, which is
                // where b.txt is read from below.
                rule.OutputFile = null;
                session.Start(rule);
                string first = session.Drop(rule.SourceDirectory, "a.txt", "A001Apple\n");
                Session.WaitFor(() => !File.Exists(first));
                // The first conversion makes the default output folder appear. This second drop
                // shows that conversion still goes on after that.
                string second = session.Drop(rule.SourceDirectory, "b.txt", "A001Apple\n");
                Session.WaitFor(() => !File.Exists(second));
                Assert.Equal(Converted, File.ReadAllText(Path.Combine(rule.DefaultOutputFile, "b.txt")));
                // A log entry that starts with the folder path and a colon would mean the new
                // folder had been taken for an arriving file.
                Assert.DoesNotContain(rule.DefaultOutputFile + ":", session.LogText);
            }
        }

        /// <summary>Without files passed, the program gets the rule's arguments; with them, each output path whole.</summary>
        [Theory]
        [InlineData(ProgramType.ForgeAG, false)]
        [InlineData(ProgramType.CProgramming, true)]
        public void ExportWithoutLogMovesInputAndRunsFollowUpProgram(ProgramType programType, bool passOutputFiles)
        {
            using (Session session = new Session())
            {
                // EnableLog is a shared setting; Session.Dispose sets it back to true for the next
                // test.
                Settings.Default.EnableLog = false;
                ConversionJob rule = session.Rule(programType, SourceType.Pc2RamSingleInput, '\0');
                rule.OutputFile = Path.Combine(session.Root, "out dir");
                rule.ProcessedFolder = Path.Combine(session.Root, "done");
                // touch creates the file named by its argument, so that file shows both that the
                // follow-up program ran and what it was given.
                rule.ProgramPath = "/usr/bin/touch";
                // Without passing files, the argument is a fixed path under the root. With
                // PassOutputFiles set it stays null, and the output path becomes the argument.
                rule.ProgramArguments = passOutputFiles ? null : Path.Combine(session.Root, "ran");
                rule.PassOutputFiles = passOutputFiles;
                session.Start(rule);
                session.Drop(rule.SourceDirectory, "stock.txt", "A001Apple\n");
                // The expected file is the argument path plus a string-table suffix. When files
                // are passed, that argument is the output file stock, which has no extension for
                // Pc2RamSingleInput, as in the Paths rows.
                string ran = (passOutputFiles ? Path.Combine(rule.OutputFile, "stock") : rule.ProgramArguments) + StringTable.ReadString(13131);
                Session.WaitFor(() => File.Exists(ran));
                Assert.True(File.Exists(ran));
                // The input is expected in ProcessedFolder, moved there rather than deleted.
                Assert.True(File.Exists(rule.ProcessedFolder + StringTable.ReadString(12881) + "stock.txt"));
            }
        }

        /// <summary>The second record's name is a character too long; the BASIC format name picks a field kind.</summary>
        [Theory]
        [InlineData(ErrorAction.Stop, null, null)]
        [InlineData(ErrorAction.Truncate, null, Converted + "B002Banana\n")]
        [InlineData(ErrorAction.Skip, null, Converted)]
        [InlineData(ErrorAction.Skip, 1845, "")]
        public void BadRecordIsHandledByRuleErrorAction(ErrorAction action, int? formatName, string expected)
        {
            using (Session session = new Session())
            {
                ConversionJob rule = session.Rule(ProgramType.BasicProgramming, SourceType.Pc2Sd, ',');
                rule.ErrorHandling = action;
                // Only the last row sets a format name, read from the string table; the other rows
                // leave it null.
                rule.Tables[0].FormatName = formatName.HasValue ? StringTable.ReadString(formatName.Value) : null;
                session.Start(rule);
                // Bananas is seven characters in a six-character name column, so the second record
                // has one field that is too long.
                string input = session.Drop(rule.SourceDirectory, "stock.txt", "A001,Apple\nB002,Bananas\n");
                Session.WaitFor(() => !File.Exists(input));
                string output = Path.Combine(rule.OutputFile, "stock.txt");
                // Null stands for no output file at all, which is what Stop expects. Truncate
                // keeps B002Banana, cut to six characters. Skip drops that record, and with the
                // format name set it leaves an empty file.
                Assert.Equal(expected, File.Exists(output) ? File.ReadAllText(output) : null);
            }
        }

        [Theory]
        [InlineData(3, 6)]
        [InlineData(4, 0)]
        public void BadColumnConvertsNothing(int secondStart, int secondLength)
        {
            using (Session session = new Session())
            {
                ConversionJob rule = session.Rule(ProgramType.CProgramming, SourceType.Pc2Sd, '\0');
                // This replaces the second column. Start 3 overlaps the first column, which covers
                // 0 to 3, because 3 < 0 + 4 and 0 < 3 + 6. Length 0 is under 1. In both cases
                // nothing is converted.
                rule.Tables[0].Columns[1] = new ConvertColumn { Start = secondStart, Length = secondLength, DataType = "Name" };
                session.Start(rule);
                string input = session.Drop(rule.SourceDirectory, "stock.txt", "A001Apple\n");
                Session.WaitFor(() => !File.Exists(input));
                // The input is still taken from the folder, but no output folder is created.
                Assert.False(File.Exists(input));
                Assert.False(Directory.Exists(rule.OutputFile));
            }
        }

        [Fact]
        public void UntickedRuleConvertsNothing()
        {
            using (Session session = new Session())
            {
                ConversionJob rule = session.Rule(ProgramType.CProgramming, SourceType.Pc2Sd, '\0');
                session.Start(rule);
                ((ListView)session.Form.Controls.Find("ruleList", true)[0]).Items[0].Checked = false;
                // Unticking the rule's row turns off both the rule and its watcher before the file
                // is dropped.
                Assert.False(session.Form.Jobs[0].Enabled);
                Assert.False(session.Form.Watchers[0].EnableRaisingEvents);
                string input = session.Drop(rule.SourceDirectory, "stock.txt", "A001Apple\n");
                // The condition never holds, so this waits the full ten seconds, giving the form
                // time to pick up the file if it still watched the folder.
                Session.WaitFor(() => false);
                Assert.True(File.Exists(input));
                Assert.False(Directory.Exists(rule.OutputFile));
            }
        }
    }
}
