/*
 * Extends ApiResponse with one settable ClientProject, exposed as Client.
 */
namespace TimeTracker.API
{
	public class AddClientResponse : ApiResponse
	{
		public ClientProject Client { get; set; }
	}
}
