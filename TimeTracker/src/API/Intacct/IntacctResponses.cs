/*
 * Replies of the mobile REST service that each add one list, of tasks, classes, departments or
 * locations, to the success, error and ServerTime fields shared through ApiResponse.
 */
using System.Collections.Generic;
using TimeTracker.Models.Intacct;

namespace TimeTracker.API.Intacct
{
    public class GetIntacctTasksResponse : ApiResponse
    {
        public List<IntacctTaskModel> Tasks { get; set; }
    }

    public class GetIntacctClassesResponse : ApiResponse
    {
        public List<IntacctClassModel> Classes { get; set; }
    }

    public class GetIntacctDepartmentsResponse : ApiResponse
    {
        public List<IntacctDepartmentModel> Departments { get; set; }
    }

    public class GetIntacctLocationsResponse : ApiResponse
    {
        public List<IntacctLocationModel> Locations { get; set; }
    }
}
