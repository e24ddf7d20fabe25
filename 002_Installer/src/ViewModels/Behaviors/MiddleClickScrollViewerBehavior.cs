/*
 * Adds middle-button auto-scrolling to a ScrollViewer. A middle press records the start point,
 * captures the mouse and starts a 100 ms timer for each axis whose scrollbar is visible at that
 * moment. Mouse moves update the offset vector and choose a directional cursor, and each timer
 * tick shifts the scroll offset by that vector. Releasing the middle button disposes both timers,
 * clears the start point and cursor, and releases the capture. If the behavior is attached to
 * anything other than a ScrollViewer, _scrollViewer stays null and the press and move handlers
 * return early.
 */
using Installer.Models.Extensions;

using Microsoft.Xaml.Behaviors;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Timer = System.Timers.Timer;

namespace Installer.ViewModels.Behaviors
{
    /// <summary>
    /// Behaviour that scrolls a ScrollViewer while the middle mouse button is held,
    /// in the direction the mouse is moved away from the point of the click.
    /// Use example: 1) Add namespace "xmlns:b="clr-namespace:Installer.ViewModels.Behaviors""
    ///              2) <i:Interaction.Behaviors><b:MiddleClickScrollViewerBehavior /></i:Interaction.Behaviors>
    /// </summary>
    public class MiddleClickScrollViewerBehavior : Behavior<FrameworkElement>, IDisposable
    {
        #region <----- Private fields area start ----->

        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Pointer position at the middle press, relative to the ScrollViewer. It is null when no
        /// middle-button scroll is running, which makes OnMouseMove ignore movement.
        /// </summary>
        private Point? _actualPosPoint;
        /// <summary>
        /// Start point minus current pointer. For example, start (100,100) with the pointer at
        /// (130,80) gives (-30,20). Timer ticks read it, and it keeps its last value after release.
        /// </summary>
        private Vector _actualPosVector;
        private Timer _horizontalTimer;
        private Timer _verticalTimer;
        private bool _disposedValue;

        #endregion <----- Private fields area end ----->



        #region <----- Properties area start ----->

        /// <summary>
        /// Setting a new timer disposes the previous one, so replacing or nulling it stops its
        /// ticks. Reading it creates an idle timer when none is held, which is why OnMouseMove
        /// checks the field instead.
        /// </summary>
        private Timer HorizontalTimer
        {
            get
            {
                return _horizontalTimer ??= new Timer() { Interval = 100 };
            }
            set
            {
                _horizontalTimer?.Dispose();
                _horizontalTimer = value;
            }
        }

        /// <summary>
        /// Follows the same replace-and-dispose rule as HorizontalTimer, for the vertical axis.
        /// </summary>
        private Timer VerticalTimer
        {
            get
            {
                return _verticalTimer ??= new Timer() { Interval = 100 };
            }
            set
            {
                _verticalTimer?.Dispose();
                _verticalTimer = value;
            }
        }

        #endregion <----- Properties area end ----->

        #region <----- IDisposable area start ----->


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion <----- IDisposable area end ----->


        #region <----- Attaching and detaching area start ----->

        protected override void OnAttached()
        {
            base.OnAttached();
            // This is null unless the element is a ScrollViewer; every handler checks it.
            _scrollViewer = AssociatedObject as ScrollViewer;
            AssociatedObject.MouseDown += OnMouseDown;
            AssociatedObject.MouseUp += OnMouseUp;
            AssociatedObject.MouseMove += OnMouseMove;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= OnMouseDown;
            AssociatedObject.MouseUp -= OnMouseUp;
            AssociatedObject.MouseMove -= OnMouseMove;
            _scrollViewer = null;

            base.OnDetaching();
        }

        #endregion <----- Attaching and detaching area end ----->


        #region <----- Events area start ----->

        protected void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e is null || _scrollViewer is null)
                return;

            if (e.MouseDevice.MiddleButton != MouseButtonState.Pressed)
                return;

            _actualPosPoint = e.MouseDevice.GetPosition(_scrollViewer);
            // The capture brings the button release here even when the pointer has left the
            // ScrollViewer.
            _scrollViewer.CaptureMouse();

            // Assigning a fresh timer also disposes any timer left from an earlier press. Only
            // axes that can scroll right now get one.
            if (_scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                HorizontalTimer = new Timer() { Interval = 100 };
                HorizontalTimer.Elapsed += ScrollTickX;
                HorizontalTimer.Enabled = true;
            }

            if (_scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                VerticalTimer = new Timer() { Interval = 100 };
                VerticalTimer.Elapsed += ScrollTickY;
                VerticalTimer.Enabled = true;
            }
        }

        protected void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release of another button while the middle button is still held leaves
            // MiddleButton pressed, so scrolling continues.
            if (e is not null && e.MouseDevice.MiddleButton == MouseButtonState.Released)
            {
                // Disposing the timers stops the scroll ticks; clearing them keeps OnMouseMove from
                // showing cursors for an axis the next click does not scroll.
                HorizontalTimer = null;
                VerticalTimer = null;

                if (_scrollViewer is not null)
                {
                    _actualPosPoint = null;
                    _scrollViewer.Cursor = null;
                    _scrollViewer.ReleaseMouseCapture();
                }
            }
        }

        protected void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e is null || _scrollViewer is null || _actualPosPoint is null)
                return;

            // A pointer left of or above the start point gives positive components, which select
            // the West or North cursors.
            _actualPosVector = _actualPosPoint.Value - e.MouseDevice.GetPosition(_scrollViewer);

            // When both axes scroll and Y is nonzero, the vertical cursor set below replaces the
            // horizontal one. A zero component leaves the cursor unchanged.
            if (_horizontalTimer != null)
            {
                if (_actualPosVector.X > 0)
                    _scrollViewer.Cursor = Cursors.ScrollW;

                else if (_actualPosVector.X < 0)
                    _scrollViewer.Cursor = Cursors.ScrollE;
            }

            if (_verticalTimer != null)
            {
                if (_actualPosVector.Y > 0)
                    _scrollViewer.Cursor = Cursors.ScrollN;

                if (_actualPosVector.Y < 0)
                    _scrollViewer.Cursor = Cursors.ScrollS;
            }
        }

        #endregion <----- Events area end ----->

        /// <summary>
        /// _disposedValue makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    HorizontalTimer?.Dispose();
                    VerticalTimer?.Dispose();
                }

                _disposedValue = true;
            }
        }

        private void ScrollTickX(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the scroll goes
            // through the application dispatcher. If Application.Current is null, the tick is
            // skipped.
            Application.Current?.Dispatcher.InvokeIfRequired(() =>
            {
                // Subtracting the vector moves toward the pointer. With the pointer 30 px right of
                // the start, X is -30, so each 100 ms tick adds 30 to the horizontal offset.
                _scrollViewer?.ScrollToHorizontalOffset(_scrollViewer.HorizontalOffset - _actualPosVector.X);
            });
        }

        private void ScrollTickY(object sender, System.Timers.ElapsedEventArgs e)
        {
            Application.Current?.Dispatcher.InvokeIfRequired(() =>
            {
                // Same rule vertically: a pointer 20 px above the start gives Y = 20, so each tick
                // lowers the vertical offset by 20.
                _scrollViewer?.ScrollToVerticalOffset(_scrollViewer.VerticalOffset - _actualPosVector.Y);
            });
        }
    }
}
