/*
 * Picks the user or the system bubble template for each chat item from its FromSystem flag.
 */
using TimeTracker.Models.Chatbot;
using Xamarin.Forms;

namespace TimeTracker.Helpers.DataTemplateSelectors
{
    public class ChatbotMessageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate UserMessageTemplate { get; set; }
        public DataTemplate SystemMessageTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var chatbotMessageModel = item as ChatbotMessageModel;
            // Only a FromSystem of false gives the user template; any other value gives the system
            // one.
            return chatbotMessageModel.FromSystem == false
                ? UserMessageTemplate
                : SystemMessageTemplate;
        }
    }
}
