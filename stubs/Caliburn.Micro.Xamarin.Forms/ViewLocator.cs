// Stand-in for Caliburn.Micro.Xamarin.Forms (ViewLocator, ViewModelBinder): finds a view model's
// view by name (X.ViewModels.FooViewModel -> X.Views.FooView) and binds the two.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Caliburn.Micro.Xamarin.Forms
{
    /// <summary>
    /// Maps a view model type name to view names (ViewModels to Views, FooViewModel to FooView,
    /// then FooPage), creates the first Element type found and binds it to the model.
    /// </summary>
    public static class ViewLocator
    {
        /// <summary>The view type names tried for a view model type name, in order.</summary>
        public static IEnumerable<string> TransformName(string viewModelTypeName)
        {
            var lastDot = viewModelTypeName.LastIndexOf('.');
            var ns = lastDot < 0 ? "" : viewModelTypeName.Substring(0, lastDot + 1);
            var name = viewModelTypeName.Substring(lastDot + 1);
            var viewNs = (("." + ns).Replace(".ViewModels.", ".Views.")).Substring(1);

            var names = new List<string>();
            if (name.EndsWith("ViewModel"))
            {
                var stem = name.Substring(0, name.Length - "ViewModel".Length);
                names.Add(viewNs + stem + "View");
                names.Add(viewNs + stem + "Page");
            }
            else if (name.EndsWith("PageModel"))
            {
                names.Add(viewNs + name.Substring(0, name.Length - "Model".Length));
            }
            return names.Distinct();
        }

        public static Type LocateTypeForModelType(Type modelType)
        {
            var assemblies = new[] { modelType.Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct();
            foreach (var name in TransformName(modelType.FullName))
            {
                foreach (var assembly in assemblies)
                {
                    var type = assembly.GetType(name);
                    if (type != null && typeof(Element).IsAssignableFrom(type))
                        return type;
                }
            }
            return null;
        }

        /// <summary>A new view for the model; a label naming the missing view when none is found.</summary>
        public static Element LocateForModel(object model)
        {
            var viewType = LocateTypeForModelType(model.GetType());
            if (viewType == null)
                return new ContentPage { Content = new Label { Text = "Cannot find view for " + model.GetType() + "." } };
            // A new view is made on every call, whereas Caliburn.Micro first reuses a view cached
            // by an IViewAware model.
            return (Element)Activator.CreateInstance(viewType);
        }
    }

    public static class ViewModelBinder
    {
        public static void Bind(object viewModel, BindableObject view)
        {
            view.BindingContext = viewModel;
            if (viewModel is IViewAware viewAware)
                viewAware.AttachView(view);
        }
    }
}
