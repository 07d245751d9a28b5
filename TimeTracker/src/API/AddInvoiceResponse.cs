/*
 * Extends ApiResponse with an invoice id, an error id and message, and lists of time entries and
 * updated expenses.
 */
using System.Collections.Generic;

namespace TimeTracker.API
{
	public class AddInvoiceResponse:ApiResponse
	{
		public int ErrorId { get; set; }
		public string ErrorMessage { get; set; }
		public int InvoiceId { get; set; }
		public List<TimeEntryResponse> TimeEntries { get; set; }
		public List<UpdatedExpense> ExpenseEntries { get; set; }
	}
}
