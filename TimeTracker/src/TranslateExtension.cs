using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TimeTracker
{
    /// <summary>
    /// {local:Translate Key}: the text of the resource Key in the language the user chose in
    /// Settings.Language (the German set for "de", else the English one); the key itself when
    /// neither set has it.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            var german = Settings.Language == "de";
            var manager = german ? Res.Res_de.ResourceManager : Res.Res.ResourceManager;
            return manager.GetString(Text, CultureInfo.InvariantCulture)
                ?? Res.Res.ResourceManager.GetString(Text, CultureInfo.InvariantCulture)
                ?? Text;
        }
    }
}
