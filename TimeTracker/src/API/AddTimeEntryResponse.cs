/*
 * Extends ApiResponse with a list of TimeEntryResponse items, null until assigned.
 */
using System.Collections.Generic;

namespace TimeTracker.API
{
	public class AddTimeEntryResponse : ApiResponse
	{
		public List<TimeEntryResponse> TimeEntries { get; set; }
	}
}
