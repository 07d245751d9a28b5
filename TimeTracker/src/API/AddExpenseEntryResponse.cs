/*
 * Extends ApiResponse with a list of ExpenseEntryResponse items, null until assigned.
 */
using System.Collections.Generic;

namespace TimeTracker.API
{
	public class AddExpenseEntryResponse : ApiResponse
	{
		public List<ExpenseEntryResponse> ExpenseEntries { get; set; }
	}
}
