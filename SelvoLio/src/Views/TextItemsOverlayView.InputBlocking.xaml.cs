using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Controls;
using SkiaSharp;
using System.Diagnostics;
#if WINDOWS
using Microsoft.UI.Xaml.Media;
using Windows.UI.Input.Preview.Injection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Input;
using static SelvoLio.Views.TextItemsOverlayView;
using CommunityToolkit.Mvvm.Input;
#endif

namespace SelvoLio.Views
{
    public partial class TextItemsOverlayView : ContentView
    {
#if WINDOWS
        private Microsoft.UI.Xaml.UIElement _nativeBlocker;
        public void EnableInputBlocking()
        {
            if (this.Handler is null)
                return;

            var platformView = this.Handler.PlatformView as Microsoft.UI.Xaml.UIElement;
            if (platformView is null)
                return;

            var pointerArgs = new WrapperPointerEventArgs
            {
                NativePointerAction = PointerAction.Pressed
            };
            runPointerPressed(this.Handler.PlatformView as Microsoft.UI.Xaml.FrameworkElement, pointerArgs);

            // Create native blocker
            var blocker = new Microsoft.UI.Xaml.Controls.Canvas
            {
                Width = platformView.ActualSize.X,
                Height = platformView.ActualSize.Y,
                Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Transparent)
            };
            blocker.IsHitTestVisible = true;
            blocker.IsDoubleTapEnabled = true;

            // Fully consume WinUI 3 input
            blocker.PointerPressed += (s, e) =>
            {
                e.Handled = true;     // Prevent bubbling
                System.Diagnostics.Debug.WriteLine("Tap blocked!");
            };


            // Optional: consume other events
            blocker.PointerReleased += (s, e) => e.Handled = true;
            blocker.PointerMoved += (s, e) => e.Handled = true;
            blocker.Tapped += (s, e) => e.Handled = true;
            blocker.DoubleTapped += (s, e) => { e.Handled = true; System.Diagnostics.Debug.WriteLine("DoubleTap blocked!"); };
            blocker.RightTapped += (s, e) => e.Handled = true;

            // Add blocker as child of ContentView
            if (platformView is Microsoft.UI.Xaml.Controls.Panel stack)
            {
                blocker.Opacity = 0.3; // make it visible for testing
                stack.Children.Add(blocker);
                _nativeBlocker = blocker;
            }

            // Bring native blocker to front
            (_nativeBlocker as Microsoft.UI.Xaml.UIElement)?.BringToFront();
        }

        public void DisableInputBlocking()
        {
            // Return if native blocker is not set
            if (_nativeBlocker is null)
                return;

            // Find winUI Objects
            var platformView = this.Handler?.PlatformView as Microsoft.UI.Xaml.UIElement;
            if (platformView is null)
                return;

            // Removing native blocker with pointer action Released
            var pointerArgs = new WrapperPointerEventArgs
            {
                NativePointerAction = PointerAction.Released
            };
            runPointerReleased(this.Handler.PlatformView as Microsoft.UI.Xaml.FrameworkElement, pointerArgs);

            // Remove native blocker from the UI directly
            if (_nativeBlocker.Parent is Microsoft.UI.Xaml.Controls.Panel parent)
            {
                parent.Children.Remove(_nativeBlocker);
            }

            _nativeBlocker = null;
        }

        //Fire event on PointerReleased after UI is loaded
        private void runPointerReleased(FrameworkElement systemUIelement, WrapperPointerEventArgs args)
        {
            if (systemUIelement != null)
            {
                // Ensure the views are loaded
                systemUIelement.Loaded += (s, e) =>
                {
                    systemUIelement.XamlRoot.Content.PointerReleased += (a, b) =>
                    {
                        args.OriginalArgs = b;
                    };
                };
            }
        }

        //Fire event on PointerPressed after UI is loaded
        private void runPointerPressed(FrameworkElement systemUIelement, WrapperPointerEventArgs args)
        {
            if (systemUIelement != null)
            {
                // Ensure the views are loaded
                systemUIelement.Loaded += (s, e) =>
                {
                    systemUIelement.XamlRoot.Content.PointerPressed += (a, b) =>
                    {
                        args.OriginalArgs = b;
                    };
                };
            }
        }

#endif

    }
}
