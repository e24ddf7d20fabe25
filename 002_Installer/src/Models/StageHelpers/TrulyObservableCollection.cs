namespace Installer.Models.StageHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    /// <summary>
    /// Custom observable collection to work with MVVM.
    /// </summary>
    /// <typeparam name="T">Type for collection.</typeparam>
    public sealed class TrulyObservableCollection<T> : ObservableCollection<T>
        where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrulyObservableCollection{T}"/> class.
        /// </summary>
        /// <param name="items">Source collection to convert.</param>
        public TrulyObservableCollection(IEnumerable<T> items) : this()
        {
            // A null source yields an empty collection.
            if (items is { })
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrulyObservableCollection{T}"/> class.
        /// </summary>
        private TrulyObservableCollection()
        {
            // Subscribed in the private constructor, which runs before the public one adds items,
            // so initial items get their PropertyChanged hooked too.
            CollectionChanged += TrulyObservableCollectionCollectionChanged;
        }

        /// <summary>
        /// Clear raises a Reset that carries no old items, so the items are unhooked here first.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.PropertyChanged -= ItemPropertyChanged;
            }

            base.ClearItems();
        }

        private void TrulyObservableCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems is { })
            {
                foreach (var newItem in e.NewItems)
                {
                    if (newItem is INotifyPropertyChanged newNotifier)
                    {
                        // Each added item is hooked so its property changes surface as collection
                        // changes.
                        newNotifier.PropertyChanged += ItemPropertyChanged;
                    }
                }
            }

            if (e.OldItems is { })
            {
                foreach (var oldItem in e.OldItems)
                {
                    if (oldItem is INotifyPropertyChanged oldNotifier)
                    {
                        // Removed items are unhooked so they stop raising events on this
                        // collection.
                        oldNotifier.PropertyChanged -= ItemPropertyChanged;
                    }
                }
            }
        }

        private void ItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Reported as a Replace of the item with itself at its index, which makes bound views
            // refresh that row.
            var args = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Replace,
                sender,
                sender,
                IndexOf((T)sender!));

            OnCollectionChanged(args);
        }
    }
}
