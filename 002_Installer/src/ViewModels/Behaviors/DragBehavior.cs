using Microsoft.Xaml.Behaviors;

using System.Windows;
using System.Windows.Input;

namespace Installer.ViewModels.Behaviors
{
    /// <summary>
    /// Behaviour that allows moving a window by clicking and holding LPM on one of 
    /// the elements.
    /// Use example: 1) Add namespace "xmlns:b="clr-namespace:Installer.ViewModels.Behaviors""
    ///              2) <i:Interaction.Behaviors><b:DragBehavior /></i:Interaction.Behaviors>
    /// </summary>
    public class DragBehavior : Behavior<FrameworkElement>
    {
        private Window _window;


        protected override void OnAttached()
        {
            // The window is looked up at attach time, and again on the first click if the element
            // was not yet inside a window then.
            _window = Window.GetWindow(AssociatedObject);

            // The preview event is used so that dragging starts even when a child element handles
            // the click.
            AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_MouseLeftButtonDown;
            _window = null;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (_window ??= Window.GetWindow(AssociatedObject))?.DragMove();
        }
    }
}
