using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Jalrovo.ScannPriceXamarin.Mobile.Helper
{
    /// <summary>
    /// A group of a grouped list under its Key. An empty group is a retracted one: clearing and
    /// refilling it collapses and opens its header, whose arrows follow IsExpanded/IsRetracted.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public bool IsExpanded => Count > 0;

        public bool IsRetracted => !IsExpanded;

        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsExpanded)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsRetracted)));
        }
    }
}
