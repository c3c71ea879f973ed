// Stand-in for Xamarin.Forms' Android renderers (Xamarin.Forms.Platform.Android, with FormsViewGroup):
// the renderer base types the Android head derives from and the attributes that export them. A
// renderer gets its element, its native control (a plain Android view that keeps its state) and
// the element's property changes; nothing is drawn.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using StandIn;

namespace Xamarin.Forms
{
    /// <summary>Exports a renderer for an element type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    /// <summary>Exports a renderer for a cell type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The Android view a renderer is.</summary>
    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    /// <summary>A renderer's old and new element.</summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }

        public TElement OldElement { get; }
    }

    /// <summary>
    /// Shows an element: it is given the element, and hears of its property changes.
    /// </summary>
    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : base(Forms.Context)
        {
        }

        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public virtual TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        void IRenderer.SetElement(VisualElement element) => SetElement((TElement)element);
    }

    /// <summary>Shows a view through a native control.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer()
        {
        }

        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => null;

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }
            base.OnElementChanged(e);
        }
    }

    /// <summary>A date picker: an edit text showing the date in the picker's format.</summary>
    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer()
        {
        }

        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl() => new EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                UpdateDate();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == DatePicker.DateProperty.PropertyName || e.PropertyName == DatePicker.FormatProperty.PropertyName)
            {
                UpdateDate();
            }
        }

        void UpdateDate() => Control.Text = Element.Date.ToString(Element.Format);
    }

    /// <summary>A picker: an edit text.</summary>
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer()
        {
        }

        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl() => new EditText(Context);
    }

    /// <summary>A page.</summary>
    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer()
        {
        }

        public PageRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>Shows a cell of a list: a row with an image and the cell's text.</summary>
    public class CellRenderer : IRegisterable
    {
        public global::Android.Views.View GetCell(Cell item, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent, Context context)
        {
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent, Context context)
        {
            var row = new LinearLayout(context);
            row.AddView(new ImageView(context));
            row.AddView(new TextView(context) { Text = (item as TextCell)?.Text });
            return row;
        }
    }

    /// <summary>Shows a text cell.</summary>
    public class TextCellRenderer : CellRenderer
    {
    }

    /// <summary>Shows an image cell.</summary>
    public class ImageCellRenderer : TextCellRenderer
    {
    }
}
