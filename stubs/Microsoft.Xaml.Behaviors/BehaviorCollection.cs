// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf, which is not served here: only what the
// program and its views use.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The behaviours of one object: each behaviour added is attached to it, each removed is detached.
    /// </summary>
    public sealed class BehaviorCollection : Collection<IAttachedObject>
    {
        private readonly DependencyObject _owner;


        public BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, IAttachedObject item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }
}
