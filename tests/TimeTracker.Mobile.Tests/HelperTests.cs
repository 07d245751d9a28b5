/*
 * Unit tests for the app's helpers and converters, run without any screen: rounding of timer spans
 * and clock times, the rating check, rate source labels, translation fallbacks, and a set of
 * converters and validators. Several tests write static Settings values before calling the code
 * under test, so those values are shared state between tests. Joining the "Service" collection
 * keeps these tests from running in parallel with the screen tests that also change Settings.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using TimeTracker.API.Responses;
using TimeTracker.Converters;
using TimeTracker.Helpers;
using TimeTracker.Models;
using Xunit;

namespace TimeTracker.Mobile.Tests
{
    [Collection("Service")]
    public class HelperTests
    {
        public HelperTests(ServiceFixture service)
        {
        }

        [Theory]
        [InlineData("01:07:30", "01:15:00")] // rounded up to the next quarter
        [InlineData("01:15:00", "01:15:00")] // on a quarter, no seconds: kept
        [InlineData("01:15:10", "01:30:00")] // on a quarter with seconds: the next quarter
        public void Timer_time_is_rounded_up_to_the_firms_minutes(string time, string expected)
        {
            // Both settings are written so that values left by another test cannot change the
            // step; with 0 hours and 15 minutes the step is one quarter hour.
            Settings.FirmTimerRoundingHours = 0;
            Settings.FirmTimerRoundingMinutes = 15;
            var span = TimeSpan.Parse(time, CultureInfo.InvariantCulture);

            // Round takes the span by ref and changes it in place. For example, 01:07:30 becomes
            // 01:15:00, and 01:15:10 becomes 01:30:00 because the extra seconds push it past the
            // quarter.
            TimerHelper.Round(ref span);

            Assert.Equal(TimeSpan.Parse(expected, CultureInfo.InvariantCulture), span);
        }

        /// <summary>
        /// U rounds up, D rounds down and N rounds to the nearest quarter. 10:07 is 7 minutes from
        /// 10:00 and 8 from 10:15, so N gives 10:00. 10:08 is nearer 10:15, so N gives 10:15.
        /// </summary>
        [Theory]
        [InlineData("10:07:00", "U", "10:15:00")]
        [InlineData("10:07:00", "D", "10:00:00")]
        [InlineData("10:07:00", "N", "10:00:00")]
        [InlineData("10:08:00", "N", "10:15:00")]
        [InlineData("10:15:30", "N", "10:15:00")] // on the quarter: only the seconds go
        [InlineData("10:15:30", "U", "10:30:00")]
        public void Clock_times_are_rounded_in_the_given_direction(string time, string direction, string expected)
        {
            // A fixed day is prefixed so that only the time part varies, and the invariant culture
            // keeps parsing independent of the machine's culture.
            var dateTime = DateTime.Parse("2026-12-13 " + time, CultureInfo.InvariantCulture);

            TimerHelper.Round(ref dateTime, direction, 15);

            Assert.Equal(DateTime.Parse("2026-12-13 " + expected, CultureInfo.InvariantCulture), dateTime);
        }

        [Fact]
        public async Task A_rating_check_within_14_days_keeps_the_date_it_was_last_shown()
        {
            // One day ago is inside the 14-day window. Comparing against the exact same value
            // shows that ShowRating did not rewrite the stored date.
            var shown = DateTime.UtcNow.AddDays(-1);
            Settings.LastDateShowRating = shown;

            await RatingHelper.ShowRating();

            Assert.Equal(shown, Settings.LastDateShowRating);
        }

        [Fact]
        public void Rate_source_names_the_firms_own_labels()
        {
            Settings.FirmModel = new FirmModelResponse { FirmResponse = new FirmResponse { ClientLabel = "Customer", ProjectLabel = "Matter", ActivityLabel = "Task", UserLabel = "Staff" } };

            // Per the expected text, the generic "Activity / User" source is replaced by the
            // firm's ActivityLabel and UserLabel, along with the billing type and the entry type.
            var label = RateSourceHelper.GetHumanLabel("Activity / User", BillableType.Hourly, TimeEntryType.OverTime);

            Assert.Equal("Hourly Rate Rate Source OverTime Rate from Task / Staff)", label);
        }

        [Fact]
        public void Translate_reads_the_chosen_language_and_falls_back_to_english_then_the_key()
        {
            // With "de" chosen, the first key is expected to read "Please fill all fields", and an
            // unknown key comes back as the key itself.
            Settings.Language = "de";
            try
            {
                Assert.Equal("Please fill all fields", Translate("AddClient_FieldCannotEmpty"));
                Assert.Equal("Approved", Translate("Common_Approved"));
                Assert.Equal("No_Such_Key", Translate("No_Such_Key"));
            }
            finally
            {
                // Reset inside finally so that a failed assert cannot leave the language set for
                // later tests that read Settings.
                Settings.Language = null;
            }
            // With no language set, the same key is expected to give different text than under
            // "de".
            Assert.Equal("Field cannot be empty", Translate("AddClient_FieldCannotEmpty"));
        }

        /// <summary>
        /// The markup extension is called directly, as XAML would call it, with no service
        /// provider.
        /// </summary>
        private static object Translate(string key) => new TranslateExtension { Text = key }.ProvideValue(null);

        [Fact]
        public void Converters_and_small_helpers_follow_their_rules()
        {
            // A "true" parameter makes true convert to 0, while no parameter makes it convert to
            // 1.
            Assert.Equal(0, new BoolToIntConverter().Convert(true, typeof(int), "true", CultureInfo.InvariantCulture));
            Assert.Equal(1, new BoolToIntConverter().Convert(true, typeof(int), null, CultureInfo.InvariantCulture));
            Assert.Equal("PreBill", new BillingStatusConverter().Convert(BillingStatus.PreBill, typeof(string), null, CultureInfo.InvariantCulture));
            // 86400 seconds is exactly one day past the Unix epoch; the next line checks the
            // conversion in the other direction.
            Assert.Equal(new DateTime(1970, 1, 2), DateTimeHelper.UnixTimeStampToDateTime(86400));
            Assert.Equal(86400, new DateTime(1970, 1, 2).DateTimeToUnixTimestamp());
            Assert.False(PasswordValidationHelper.PasswordValidation("Secret"));
            Assert.True(PasswordValidationHelper.PasswordValidation("secret"));
            Assert.True("Acme Web".IsClientNameValid());
            // A name containing " : " is rejected, while the same words with a plain space pass.
            Assert.False("Acme : Web".IsClientNameValid());
        }
    }
}
