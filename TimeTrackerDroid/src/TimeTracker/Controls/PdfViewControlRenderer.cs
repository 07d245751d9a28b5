/*
 * Shows a PdfViewControl's document on Android by pointing the native WebView at a pdf.js viewer
 * page bundled in the app's assets. Each time the control's Uri property changes, the Uri is
 * URL-encoded, joined to the app's personal folder path, and passed to the viewer as its file
 * query parameter.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android.Webkit;
using TimeTracker.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static System.Environment;

[assembly: ExportRenderer(typeof(PdfViewControl), typeof(TimeTracker.Controls.PdfViewControlRenderer))]

namespace TimeTracker.Controls
{
    public class PdfViewControlRenderer : WebViewRenderer
    {
        public PdfViewControlRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "Uri")
            {
                var pdfViewer = Element as PdfViewControl;

                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.AllowFileAccess = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                Control.Settings.AllowContentAccess = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.BuiltInZoomControls = true;
                Control.SetWebChromeClient(new WebChromeClient());

                // Only the Uri value is encoded, not the folder path, so "a b.pdf" becomes
                // "a+b.pdf" before it is joined to the folder.
                string url = System.Net.WebUtility.UrlEncode(pdfViewer.Uri);
                string filename = Path.Combine(GetFolderPath(SpecialFolder.Personal), url);
                Control.LoadUrl(String.Format("file:///android_asset/pdfjs/web/viewer.html?file={0}", filename));
            }
        }
    }
}
