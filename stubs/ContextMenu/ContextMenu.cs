// Stand-in for the ContextMenu package: cells whose context view (built from ContextTemplate)
// is revealed by swiping the content, on Xamarin.Forms' SwipeView; and ContextMenus.Items, menu
// items on a cell that run the command their CommandName names on the nearest binding context.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ContextMenu
{
    /// <summary>
    /// Builds each action cell's View as a SwipeView holding Content, with the view made from
    /// ContextTemplate as its right-side item, and rebuilds it whenever either property changes.
    /// ContextMenus.Items is created per cell on first read. Menu items added to it join the cell's
    /// ContextActions and, when clicked, run the ICommand property named by CommandName on the
    /// nearest binding context that has one, passing the cell's BindingContext.
    /// </summary>
    public class BaseActionViewCell : ViewCell
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(BaseActionViewCell), null, propertyChanged: (b, o, n) => ((BaseActionViewCell)b).Build());

        public static readonly BindableProperty ContextTemplateProperty =
            BindableProperty.Create(nameof(ContextTemplate), typeof(DataTemplate), typeof(BaseActionViewCell), null, propertyChanged: (b, o, n) => ((BaseActionViewCell)b).Build());

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public DataTemplate ContextTemplate
        {
            get => (DataTemplate)GetValue(ContextTemplateProperty);
            set => SetValue(ContextTemplateProperty, value);
        }

        private void Build()
        {
            var swipeView = new SwipeView { Content = Content };
            if (ContextTemplate?.CreateContent() is View context)
                swipeView.RightItems = new SwipeItems { new SwipeItemView { Content = context } };
            View = swipeView;
        }
    }

    /// <summary>The context view slides in from the side of the content.</summary>
    public class SideActionBarCell : BaseActionViewCell
    {
    }

    public class MenuItem : Xamarin.Forms.MenuItem
    {
        public static readonly BindableProperty CommandNameProperty =
            BindableProperty.Create(nameof(CommandName), typeof(string), typeof(MenuItem), null);

        public string CommandName
        {
            get => (string)GetValue(CommandNameProperty);
            set => SetValue(CommandNameProperty, value);
        }
    }

    public static class ContextMenus
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.CreateAttached("Items", typeof(ObservableCollection<MenuItem>), typeof(ContextMenus), null,
                defaultValueCreator: CreateItems);

        public static ObservableCollection<MenuItem> GetItems(BindableObject cell) => (ObservableCollection<MenuItem>)cell.GetValue(ItemsProperty);

        private static object CreateItems(BindableObject bindable)
        {
            var items = new ObservableCollection<MenuItem>();
            if (bindable is Cell cell)
            {
                items.CollectionChanged += (s, e) =>
                {
                    foreach (var item in e.NewItems?.Cast<MenuItem>() ?? Enumerable.Empty<MenuItem>())
                    {
                        item.Clicked += (sender, args) => Execute(cell, item);
                        cell.ContextActions.Add(item);
                    }
                    foreach (var item in e.OldItems?.Cast<MenuItem>() ?? Enumerable.Empty<MenuItem>())
                        cell.ContextActions.Remove(item);
                };
            }
            return items;
        }

        /// <summary>Runs the ICommand property named CommandName of the nearest binding context that has it, with the cell's item.</summary>
        private static void Execute(Cell cell, MenuItem item)
        {
            for (Element element = cell; element != null; element = element.Parent)
            {
                var context = element.BindingContext;
                if (context?.GetType().GetProperty(item.CommandName)?.GetValue(context) is ICommand command)
                {
                    if (command.CanExecute(cell.BindingContext))
                        command.Execute(cell.BindingContext);
                    return;
                }
            }
        }
    }
}
