/*
 * Provides a wizard page that asks for a DBF file name, either by picking from a drop-down list or
 * by typing a new name, depending on the program type. ApplyProgramType rebuilds the page for one
 * program type and records it in currentProgram, which SelectedVersionText later uses to turn the
 * combo box index back into a name. The combo box's change handler keeps selectedIndex in step
 * with it, and IsSelectionModified compares that with baselineIndex, which the caller resets by
 * assigning false. Typing in the text box enables or disables the owning dialog's Next button.
 */
using System.Windows.Forms;
using System.Drawing;

namespace App
{
    public partial class DeviceFilePage : UserControl
    {
        ProgramType currentProgram;
        /// <summary>
        /// Index the caller last accepted; -1 means nothing has been accepted yet, so the page
        /// reports a change until IsSelectionModified is set to false.
        /// </summary>
        int baselineIndex;
        /// <summary>
        /// Mirror of the combo box index, kept current by its change handler; it starts at the int
        /// default of 0.
        /// </summary>
        int selectedIndex;

        public DeviceFilePage(Form dialog)
        {
            InitializeComponent();

            // The page attaches itself to the dialog and starts hidden, leaving the dialog to
            // decide when it appears.
            this.Parent = dialog;
            this.Visible = false;

            baselineIndex = -1;

            // Only inside AddFormatPageDialog is the side image replaced; other parents keep the
            // designer image.
            if (this.Parent is AddFormatPageDialog)
                pictureBox1.Image = LocalizedStrings.RuleWizard00;
            
            UpdatePage();
        }

        public bool IsSelectionModified
        {
            // Example: after PopulateVersions, selectedIndex is 0 and baselineIndex is -1, so this
            // is true; after the caller assigns false the baseline becomes 0, and picking index 2
            // makes it true again.
            get { return baselineIndex != selectedIndex; }
            set
            {
                // Assigning true does nothing; assigning false makes the current selection the new
                // baseline.
                if (!value)
                    baselineIndex = selectedIndex;
            }
        }

        public string TitleText
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public ProgramType CurrentProgram
        {
            get { return currentProgram; }
            set { currentProgram = value; }
        }

        public string SelectedVersionText
        {
            get
            {
                // These indices map to the same string-table entries ApplyProgramType adds for
                // Basic programming, so index 2 yields the third list entry.
                if (currentProgram == ProgramType.BasicProgramming)
                {
                    switch (dbfFileNameExisting.SelectedIndex)
                    {
                        case 0:
                            return StringTable.ReadString(1840);
                        case 1:
                            return StringTable.ReadString(1845);
                        case 2:
                            return StringTable.ReadString(1850);
                        case 3:
                            return StringTable.ReadString(1855);
                        case 4:
                            return StringTable.ReadString(1860);
                    }
                }
                else if (currentProgram == ProgramType.ForgeAG)
                {
                    switch (dbfFileNameExisting.SelectedIndex)
                    {
                        case 0:
                            return StringTable.ReadString(1865);
                        case 1:
                            return StringTable.ReadString(1874);
                        case 2:
                            return StringTable.ReadString(1883);
                    }
                }
                else if (currentProgram == ProgramType.CProgramming)
                {
                    // For C programming the name is whatever was typed, which may be empty.
                    return dbfFileNameNew.Text;
                }

                // Reached for any other program type, or for an index outside the listed cases,
                // such as -1 when nothing is selected.
                return null;
            }
        }

        public int SelectedVersionIndex
        {
            get { return dbfFileNameExisting.SelectedIndex; }
        }

        private void UpdatePage()
        {
            // Without a language code the built-in resource title is used; otherwise the title is
            // read from the language's INI file, with section and key taken from the string table.
            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
                label1.Text = LocalizedStrings.WizardDeviceFileNamePageTitle;
            else
            {
                IniFile languageFile = new IniFile(ConversionForm.LanguageCode);

                label1.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(10640));
            }
        }

        // Updates the controls depending on which program type has been selected.
        public void ApplyProgramType(ProgramType programType)
        {
            // The combo box's designer position is kept so whichever control is shown lands in the
            // same place.
            Point location = dbfFileNameExisting.Location;

            // Both input controls are hidden first, so a program type not handled below leaves
            // neither visible.
            dbfFileNameExisting.Items.Clear();
            dbfFileNameExisting.Visible = false;
            dbfFileNameNew.Visible = false;

            if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
                label2.Text = LocalizedStrings.WizardDeviceFileNamePageSelectDBF;
            else
            {
                IniFile languageFile = new IniFile(ConversionForm.LanguageCode);
                label2.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(1892));
            }

            if (programType == ProgramType.BasicProgramming)
            {
                dbfFileNameExisting.Location = location;
                dbfFileNameExisting.Width = 50;
                dbfFileNameExisting.Items.Add(StringTable.ReadString(1840));
                dbfFileNameExisting.Items.Add(StringTable.ReadString(1845));
                dbfFileNameExisting.Items.Add(StringTable.ReadString(1850));
                dbfFileNameExisting.Items.Add(StringTable.ReadString(1855));
                dbfFileNameExisting.Items.Add(StringTable.ReadString(1860));
                // Moving from no selection to index 0 raises SelectedIndexChanged, which sets
                // selectedIndex to 0; baselineIndex is not reset on this path, unlike in
                // PopulateVersions.
                dbfFileNameExisting.SelectedIndex = 0;
                dbfFileNameExisting.Visible = true;
            }

            if (programType == ProgramType.ForgeAG)
            {
                dbfFileNameExisting.Location = location;
                dbfFileNameExisting.Width = 150;
                PopulateVersions(3);
                dbfFileNameExisting.Visible = true;
            }
            // C programming swaps the prompt for an enter-a-name text and shows the text box,
            // whose designer MaxLength caps names at 8 characters.
            if (programType == ProgramType.CProgramming)
            {
                if (string.IsNullOrEmpty(ConversionForm.LanguageCode))
                    label2.Text = LocalizedStrings.WizardDeviceFileNamePageEnterDBF;
                else
                {
                    IniFile languageFile = new IniFile(ConversionForm.LanguageCode);
                    label2.Text = languageFile.ReadValue(StringTable.ReadString(503), StringTable.ReadString(1959));
                }

                dbfFileNameNew.Location = location;
                dbfFileNameNew.Visible = true;
            }
            
            // Recorded so SelectedVersionText knows how to interpret the current selection.
            currentProgram = programType;
        }

        public void PopulateVersions(int count)
        {
            // Counts outside 1 to 3 leave the list and both indices untouched; for example, count
            // 2 adds the first two entries and selects index 0.
            if (count > 0 && count <= 3)
            {
                dbfFileNameExisting.Items.Clear();
                // Resetting the baseline makes IsSelectionModified report true after every
                // repopulation until the caller accepts it.
                baselineIndex = -1;

                for (int index = 0; index < count; index++)
                {
                    switch (index)
                    {
                        case 0:
                            dbfFileNameExisting.Items.Add(StringTable.ReadString(2024));
                            break;
                        case 1:
                            dbfFileNameExisting.Items.Add(StringTable.ReadString(2069));
                            break;
                        case 2:
                            dbfFileNameExisting.Items.Add(StringTable.ReadString(2114));
                            break;
                    }
                }

                // The chained assignment selects the first entry and also stores 0 in
                // selectedIndex directly.
                selectedIndex = dbfFileNameExisting.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Keeps the dialog's Next button enabled only while the text box holds at least one
        /// character.
        /// </summary>
        private void dbfFileNameNew_TextChanged(object sender, System.EventArgs e)
        {
            // May not enter an empty file name.
            
            if (dbfFileNameNew.Text.Length == 0)
            {
                // Parent must be a WizardForm or an AddFormatPageDialog. For any other parent the as
                // cast yields null.
                if (this.Parent is WizardForm)
                    ((WizardForm)this.Parent).NextPageButton.Enabled = false;
                else
                    (this.Parent as AddFormatPageDialog).NextPageButton.Enabled = false;
            }
            else
            {
                if (this.Parent is WizardForm)
                    ((WizardForm)this.Parent).NextPageButton.Enabled = true;
                else
                    (this.Parent as AddFormatPageDialog).NextPageButton.Enabled = true;
            }
        }
        
        private void dbfFileNameExisting_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Runs for user picks and for code that sets SelectedIndex, so selections made by
            // ApplyProgramType are tracked too.
            selectedIndex = dbfFileNameExisting.SelectedIndex;
        }
    }
}
