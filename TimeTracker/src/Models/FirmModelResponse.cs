using TimeTracker.API;
using TimeTracker.API.Responses;

namespace TimeTracker.Models
{
    /// <summary>The signed-in firm: the user's entry in it and the firm's settings.</summary>
    public class FirmModelResponse
    {
        public Firm Firm { get; set; }
        public FirmResponse FirmResponse { get; set; }
        public bool IsIntegratedWithGusto { get; set; }
        public bool IsIntegratedWithADP { get; set; }
    }
}
