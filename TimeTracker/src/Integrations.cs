/*
 * Integration targets numbered from 0, and IntegrationStatus with explicit values where InQueue is
 * the default 0.
 */
namespace TimeTracker
{
    public enum Integration
    {
        WebConnector,
        Qbo,
        Gusto,
        MyOB,
        Xero,
        XeroPayroll,
        Concur,
        ADP
    }

    public enum IntegrationStatus
    {
        InQueue = 0,
        Synced = 1,
        NotInQueue = 2
    }
}
