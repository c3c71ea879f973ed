using System;

namespace Jalrovo.ScannPriceXamarin.Model.Annotations
{
    /// <summary>
    /// Marks the method that raises PropertyChanged, as the app's own Annotations file does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
