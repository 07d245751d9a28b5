/*
 * Holds firm, user, authentication key and connection identifiers, with Json.NET attributes fixing
 * the serialized property names.
 */
using Newtonsoft.Json;

namespace TimeTracker.API
{
	public class AddMultipleTimersGroupArgs
	{
		[JsonProperty("firmId")]
		public int FirmId { get; set; }

		[JsonProperty("userId")]
		public int UserId { get; set; }

		[JsonProperty("authenticationKey")]
		public string AuthenticationKey { get; set; }

		/// <summary>
		/// This key spells "ID" in capitals, unlike the other camelCase names.
		/// </summary>
		[JsonProperty("connectionID")]
		public string ConnectionID { get; set; }
	}
}
