/*
 * Checks that wizard pages take their texts from the language file that
 * ConversionForm.LanguageCode names. LanguageCode is reset and the file is deleted afterwards, so
 * other tests see the default texts.
 */
namespace App.Tests
{
    using System.IO;
    using Xunit;

    public class LanguageTests
    {
        [Fact]
        public void PagesShowLanguageFileTexts()
        {
            string file = Path.GetTempFileName();
            // A sample file with a comment line, two sections, a value with a trailing space, a
            // key in different case, a quoted value and a 300-character value.
            File.WriteAllText(file, "; wizard texts\n[string_8]\nWizardDestinationPageDefaultLocation = Default folder \nBrowse=Find\n"
                + "[editconversiontypepageinputsource]\nWizardConversionPageSd2Pc=\"From card\"\nEditConversionTypePageNotEditable=" + new string('x', 300) + "\n");
            ConversionForm.LanguageCode = file;
            try
            {
                DestinationPageControl destination = new DestinationPageControl(null);
                // The expected texts show the trailing space trimmed, "..." appended to the
                // button, an empty text for a key absent from the file, the quotes stripped, and
                // the long value cut to 254 characters.
                Assert.Equal("Default folder", destination.Controls["rbOutputDefaultLocation"].Text);
                Assert.Equal("Find...", destination.Controls["btnBrowse"].Text);
                Assert.Equal("", destination.Controls["rbOutputNewLocation"].Text);
                ConversionTypePage conversionType = new ConversionTypePage(null);
                Assert.Equal("From card", conversionType.Controls["sd2PcRadioButton"].Text);
                Assert.Equal(new string('x', 254), conversionType.Controls["titleLabel"].Text);
            }
            finally
            {
                ConversionForm.LanguageCode = "";
                File.Delete(file);
            }
        }
    }
}
