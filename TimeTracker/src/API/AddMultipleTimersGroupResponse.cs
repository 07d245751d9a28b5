/*
 * Adds no members and carries only what ApiResponse itself defines.
 */
namespace TimeTracker.API
{
	public class AddMultipleTimersGroupResponse : ApiResponse
	{
	}
}
