using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A Label whose platform renderer resizes the text to fit.</summary>
    public class DynamicLabel : Label
    {
    }
}
