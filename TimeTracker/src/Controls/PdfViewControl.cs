using Xamarin.Forms;

namespace TimeTracker.Controls
{
    /// <summary>A WebView the platform renderers use to show a PDF file.</summary>
    public class PdfViewControl : WebView
    {
    }
}
