/*
 * Tests how ConversionForm loads the rules file written by Session. Each rule gets a watcher and a
 * row in the ruleList view. A file that does not load leaves the form with no rules and a log
 * entry naming the file.
 */
namespace App.Tests
{
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class RulesTests
    {
        [Fact]
        public void StartedOnRulesFileHasEachRuleWithItsWatcher()
        {
            using (Session session = new Session())
            {
                ConversionJob watched = session.Rule(ProgramType.CProgramming, SourceType.Pc2Sd, ',');
                // Besides the watched rule, there is a disabled rule and a rule whose folder is
                // never created.
                ConversionJob disabled = new ConversionJob { ProgramType = ProgramType.ForgeAG, SourceType = SourceType.Pc2Sd, SourceDirectory = session.Folder("off"), Enabled = false };
                ConversionJob missing = new ConversionJob { ProgramType = ProgramType.BasicProgramming, SourceType = SourceType.Sd2Pc, SourceDirectory = Path.Combine(session.Root, "missing") };
                session.Start(watched, disabled, missing);

                Assert.Equal(3, session.Form.Jobs.Count);
                Assert.Equal(',', session.Form.Jobs[0].Tables[0].Delimiter);
                Assert.Equal(6, session.Form.Jobs[0].Tables[0].Columns[1].Length);
                // There is one watcher per rule, in rule order, and only the enabled rule with an
                // existing folder raises events.
                Assert.Equal(new[] { true, false, false }, session.Form.Watchers.ConvertAll(watcher => watcher.EnableRaisingEvents));
                Assert.Equal(watched.SourceDirectory, session.Form.Watchers[0].Path);
                // The folder that does not exist is reported in the log.
                Assert.Contains(missing.SourceDirectory, session.LogText);
                ListView list = (ListView)session.Form.Controls.Find("ruleList", true)[0];
                // The ticks follow Enabled rather than whether the watcher runs, so the rule with
                // the missing folder stays ticked.
                Assert.Equal(new[] { true, false, true }, new[] { list.Items[0].Checked, list.Items[1].Checked, list.Items[2].Checked });
                Assert.Equal("ForgeAG", list.Items[1].SubItems[1].Text);
            }
        }

        [Fact]
        public void UnreadableRulesFileIsLoggedAndGivesNoRules()
        {
            using (Session session = new Session())
            {
                // This overwrites the rules file with text that is not XML and reloads with
                // Restart instead of Start, because Start would write a valid file again.
                File.WriteAllText(session.RulesFile, "not a rules file");
                session.Restart();
                Assert.Empty(session.Form.Jobs);
                Assert.Contains(session.RulesFile, session.LogText);
            }
        }
    }
}
