/*
 * Drives the WizardForm that edits a session's first rule by clicking its Next, Finish and Cancel
 * buttons, then restarts the form to check what reached the rules file. OpenAt clicks Next the
 * given number of times, pumping messages after each click, and Page and Find then locate controls
 * on the current page. A modal format dialog is handled from a callback queued with BeginInvoke,
 * because the click that opens it does not return until the dialog closes.
 */
namespace App.Tests
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class WizardTests
    {
        private static T Page<T>(WizardForm wizard) where T : Control
        {
            // Single throws unless exactly one control of that type is among the wizard's
            // controls.
            return wizard.Controls.OfType<T>().Single();
        }

        private static Control Find(Control parent, string name)
        {
            // Find searches all descendants, and indexing [0] throws when the name is not found.
            return parent.Controls.Find(name, true)[0];
        }

        private static WizardForm OpenAt(Session session, int page)
        {
            WizardForm wizard = new WizardForm(session.Form.Jobs[0], session.Form);
            wizard.Show();
            for (int i = 0; i < page; i++)
            {
                // The page counts in the tests assume that each click moves one page forward.
                wizard.NextPageButton.PerformClick();
                Application.DoEvents();
            }
            return wizard;
        }

        private static void Finish(WizardForm wizard)
        {
            ((Button)Find(wizard, "finishButton")).PerformClick();
            wizard.Dispose();
        }

        [Fact]
        public void FinishedEditReachesRuleAndRulesFile()
        {
            using (Session session = new Session())
            {
                session.Start(session.Rule(ProgramType.CProgramming, SourceType.Pc2RamMultiInput, '\0'));
                WizardForm wizard = OpenAt(session, 2);
                DelimiterPage delimiter = Page<DelimiterPage>(wizard);
                // A custom ';' delimiter switches the rule away from the fixed-width table that
                // Session.Rule built.
                delimiter.UseCustomDelimiter = true;
                delimiter.Delimiter = ';';
                wizard.NextPageButton.PerformClick();
                Application.DoEvents();
                Page<ActionPage>(wizard).Action = ErrorAction.Skip;
                wizard.NextPageButton.PerformClick();
                Application.DoEvents();
                DestinationPageControl destination = Page<DestinationPageControl>(wizard);
                // The Browse button and the page must lie inside the wizard and above its Next
                // button.
                Assert.InRange(destination.Left + Find(destination, "btnBrowse").Right, 0, wizard.ClientSize.Width);
                Assert.InRange(destination.Bottom, 0, wizard.NextPageButton.Top);
                ((RadioButton)Find(destination, "rbOutputNewLocation")).Checked = true;
                Find(destination, "txtOutputDir").Text = Path.Combine(session.Root, "elsewhere");
                Find(destination, "txtRAMbase").Text = "8000";
                wizard.NextPageButton.PerformClick();
                wizard.NextPageButton.PerformClick();
                Finish(wizard);

                // Restart reloads from the rules file, so these asserts check what Finish saved.
                session.Restart();
                ConversionJob edited = session.Form.Jobs[0];
                Assert.Equal(ErrorAction.Skip, edited.ErrorHandling);
                Assert.True(edited.Tables[0].UseDelimiter);
                Assert.Equal(';', edited.Tables[0].Delimiter);
                Assert.Equal(Path.Combine(session.Root, "elsewhere"), edited.OutputFile);
                Assert.Equal("8000", edited.RamBaseAddress);

                // Page 3 is the action page. The action is changed and then cancelled, so the rule
                // must keep Skip.
                wizard = OpenAt(session, 3);
                Page<ActionPage>(wizard).Action = ErrorAction.Truncate;
                ((Button)Find(wizard, "cancelButton")).PerformClick();
                wizard.Dispose();
                Assert.Equal(ErrorAction.Skip, session.Form.Jobs[0].ErrorHandling);
            }
        }

        [Theory]
        [InlineData(ProgramType.CProgramming, 0)]
        [InlineData(ProgramType.BasicProgramming, 1840)]
        [InlineData(ProgramType.ForgeAG, 1865)]
        public void FormatAddedThroughDialogReachesRuleAndDeleteRemovesIt(ProgramType programType, int formatName)
        {
            using (Session session = new Session())
            {
                // For the C rule the test types ITEMS itself; the other program types expect a
                // string-table name to be given in advance.
                string expected = formatName == 0 ? "ITEMS" : StringTable.ReadString(formatName);
                session.Start(session.Rule(programType, SourceType.Pc2Sd, '\0'));
                WizardForm wizard = OpenAt(session, 5);
                bool? okEnabledAtStart = null;
                bool pageFits = false;
                // The callback is queued before the click because the dialog opens modally inside
                // PerformClick. It runs in the dialog's message loop, records the dialog's state
                // and leaves the dialog with Next.
                wizard.BeginInvoke(new MethodInvoker(() =>
                {
                    AddFormatPageDialog dialog = Application.OpenForms.OfType<AddFormatPageDialog>().First();
                    okEnabledAtStart = dialog.NextPageButton.Enabled;
                    pageFits = dialog.Controls.OfType<DeviceFilePage>().Single().Bottom <= dialog.NextPageButton.Top;
                    if (formatName == 0)
                    {
                        Find(dialog, "dbfFileNameNew").Text = "ITEMS";
                    }
                    dialog.NextPageButton.PerformClick();
                }));
                Button add = (Button)Find(Page<AddFormatPageControl>(wizard), "addFormat");
                add.PerformClick();
                // OK starts enabled only where a name was given in advance.
                Assert.Equal(formatName != 0, okEnabledAtStart);
                Assert.True(pageFits);
                // Adding disables the button but leaves the rule unchanged until Finish.
                Assert.False(add.Enabled);
                Assert.Null(session.Form.Jobs[0].Tables[0].FormatName);
                wizard.NextPageButton.PerformClick();
                Finish(wizard);
                session.Restart();
                Assert.Equal(expected, session.Form.Jobs[0].Tables[0].FormatName);

                wizard = OpenAt(session, 6);
                // The delete button is found by a name read from the string table; deleting
                // disables it, and Finish clears the rule's format name.
                Button delete = (Button)Find(Page<DeleteFormatPage>(wizard), StringTable.ReadString(20834));
                delete.PerformClick();
                Assert.False(delete.Enabled);
                Finish(wizard);
                Assert.Null(session.Form.Jobs[0].Tables[0].FormatName);
            }
        }
    }
}
