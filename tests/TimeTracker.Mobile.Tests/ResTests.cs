/*
 * Checks the generated English and German resource classes. Each returns its own text, multi-line
 * and quoted texts come back intact, and a German culture doesn't switch the English class to
 * German.
 */
using System.Globalization;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    public class ResTests
    {
        [Fact]
        public void Both_resource_sets_give_their_own_text()
        {
            Assert.Equal("Field cannot be empty", TimeTracker.Res.Res.AddClient_FieldCannotEmpty);
            Assert.Equal("Please fill all fields", TimeTracker.Res.Res_de.AddClient_FieldCannotEmpty);
        }

        [Fact]
        public void Multi_line_and_escaped_texts_come_back_whole()
        {
            // Line endings are normalised, so the check holds whichever newline the resource
            // stores.
            Assert.Equal("Create finalized invoices directly.\nYou will still need to email your client your invoice.",
                TimeTracker.Res.Res.AddInvoice_CreateFinalizedInvoice.Replace("\r\n", "\n"));
            Assert.Equal("You must tap \"Done\" before adding new entries", TimeTracker.Res.Res.AddInvoice_MustBeSelectedBeforeAddNewEntries);
        }

        [Fact]
        public void German_set_is_read_by_name_not_as_a_satellite_culture()
        {
            var german = new CultureInfo("de");
            // Even with a German culture, the English set answers in English, so no satellite
            // lookup takes place.
            Assert.Equal("Field cannot be empty", TimeTracker.Res.Res.ResourceManager.GetString("AddClient_FieldCannotEmpty", german));
            Assert.Equal("Please fill all fields", TimeTracker.Res.Res_de.ResourceManager.GetString("AddClient_FieldCannotEmpty", german));
        }
    }
}
