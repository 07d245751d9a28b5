/*
 * Pairs one customer with a list of job sites. Both are null after the parameterless constructor.
 */
using System.Collections.Generic;
using TimeTracker.Models.Customer;
using TimeTracker.Models.Jobsite;

namespace TimeTracker.Models.Schedule
{
    public class JobAndSiteDataModel
    {
        public Customer.Customer Customer { get; set; }
        public List<JobsiteAll> Sites { get; set; }

        public JobAndSiteDataModel()
        { }
    }
}
