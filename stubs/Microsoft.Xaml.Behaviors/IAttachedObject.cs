// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf, which is not served here: only what the
// program and its views use.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
