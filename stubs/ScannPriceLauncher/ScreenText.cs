// Part of the stand-in launcher: what the phone's screen shows, as text. It reads the page the user
// sees (and the popup above it) the way a screen draws it: labels, buttons, fields, switches, the
// toolbar, and each list's rows made from the list's own templates.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;

namespace ScannPriceLauncher
{
    /// <summary>
    /// The text of the screen: one line for each thing that shows text.
    /// </summary>
    public static class ScreenText
    {
        /// <summary>The page the user sees, then the popups above it, as lines of text.</summary>
        public static List<string> Read()
        {
            var lines = new List<string>();
            foreach (var page in new[] { Screen.Page }.Concat(PopupNavigation.PopupStack).Where(p => p != null))
            {
                lines.Add(page is Rg.Plugins.Popup.Pages.PopupPage ? "== popup " + page.GetType().Name : "== " + page.Title);
                lines.AddRange(page.ToolbarItems.Select(item => "[" + item.Text + "]"));
                Add(lines, (page as ContentPage)?.Content);
            }
            return lines;
        }

        static void Add(List<string> lines, Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case Label label:
                    Line(lines, label.FormattedText?.ToString() ?? label.Text);
                    return;
                case Button button:
                    Line(lines, "[" + button.Text + "]");
                    return;
                case InputView input:
                    Line(lines, "<" + (string.IsNullOrEmpty(input.Text) ? (input as Entry)?.Placeholder ?? (input as SearchBar)?.Placeholder : input.Text) + ">");
                    return;
                case Switch toggle:
                    Line(lines, toggle.IsToggled ? "(on)" : "(off)");
                    return;
                case ListView list:
                    Add(lines, list.Header as View);
                    foreach (var item in list.ItemsSource ?? new object[0])
                    {
                        if (list.IsGroupingEnabled)
                        {
                            Row(lines, list.GroupHeaderTemplate, item, list);
                            foreach (var child in (IEnumerable)item)
                            {
                                Row(lines, list.ItemTemplate, child, list);
                            }
                        }
                        else
                        {
                            Row(lines, list.ItemTemplate, item, list);
                        }
                    }
                    return;
                case CarouselView carousel:
                    var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    if (carousel.Position < items.Count)
                    {
                        Row(lines, carousel.ItemTemplate, items[carousel.Position], carousel);
                    }
                    return;
            }
            foreach (var child in ((IElementController)element)?.LogicalChildren ?? Enumerable.Empty<Element>())
            {
                Add(lines, child);
            }
        }

        /// <summary>A list's row: the template's view made for the item, as the list shows it.</summary>
        static void Row(List<string> lines, DataTemplate template, object item, BindableObject list)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, list);
            }
            switch (template?.CreateContent())
            {
                case ViewCell cell:
                    cell.BindingContext = item;
                    Add(lines, cell.View);
                    break;
                case TextCell cell:
                    cell.BindingContext = item;
                    Line(lines, cell.Text);
                    Line(lines, cell.Detail);
                    break;
                case View view:
                    view.BindingContext = item;
                    Add(lines, view);
                    break;
                default:
                    Line(lines, item?.ToString());
                    break;
            }
        }

        static void Line(List<string> lines, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                lines.Add(text.Trim());
            }
        }
    }
}
