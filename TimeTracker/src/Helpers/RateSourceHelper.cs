/*
 * Builds a rate-source label from the billing kind, an optional overtime prefix and the source
 * text, with default entity names swapped for the firm's own labels.
 */
namespace TimeTracker.Helpers
{
    public static class RateSourceHelper
    {
        public static string GetHumanLabel(string rateSource, BillableType billableType, TimeEntryType timeEntryType)
        {
            if (rateSource == null)
            {
                rateSource = "";
            }

            var str = billableType == BillableType.Hourly ? Res.Res.RateSourceHelper_HourlyRate : Res.Res.RateSourceHelper_FlatFee;
            // Non-overtime entries get an empty prefix, which leaves two adjacent spaces in the
            // result.
            var str2 = timeEntryType == TimeEntryType.OverTime ? Res.Res.RateSourceHelper_OvertimeRateFrom : "";

            // Needs Settings.FirmModel.FirmResponse to be loaded. Replacements run in order, so a
            // firm label containing a later default word is replaced again.
            rateSource = rateSource
                .Replace(Res.Res.Common_Client, Settings.FirmModel.FirmResponse.ClientLabel)
                .Replace(Res.Res.RateSourceHelper_Activity, Settings.FirmModel.FirmResponse.ActivityLabel)
                .Replace(Res.Res.Common_Projects, Settings.FirmModel.FirmResponse.ProjectLabel)
                .Replace(Res.Res.RateSourceHelper_User, Settings.FirmModel.FirmResponse.UserLabel);

            // For example, Hourly, regular time and source "Client" give HourlyRate + " " +
            // RateSource + "  " + the firm's client label + ")".
            return str + " " + Res.Res.RateSourceHelper_RateSource + " " + str2 + " " + rateSource + ")";
        }

    }
}
