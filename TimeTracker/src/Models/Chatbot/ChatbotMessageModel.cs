namespace TimeTracker.Models.Chatbot
{
    /// <summary>One message of the help chat; FromSystem tells the bot's from the user's.</summary>
    public class ChatbotMessageModel
    {
        public string Message { get; set; }
        public bool FromSystem { get; set; }
    }
}
