using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Runtime.InteropServices;
namespace Addins.UI.Windows
{
    /// <summary>
    /// Base window for add-in dialogs: dragged by clicking Rectangle shapes, system close is greyed
    /// out, and it closes only through ForceClose.
    /// </summary>
    public class WindowBase : Window
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;
        const uint SC_CLOSE = 0xF060;
        const int WM_SHOWWINDOW = 0x00000018;
        const int WM_CLOSE = 0x10;
        /// <summary>
        /// Stays false until ForceClose, so every WM_CLOSE from the system menu, Alt+F4 or the
        /// close button is swallowed.
        /// </summary>
        private bool allowClosing = false;

        List<DependencyObject> hitTestResults = new List<DependencyObject>();

        public WindowBase()
        {
            FontFamily = new FontFamily("Segoe UI");

            MouseDown += (_, e) =>
            {
                // The list is shared across clicks, so it is cleared before each hit test or
                // earlier Rectangles would still allow a drag.
                hitTestResults.Clear();
                VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(GatherHitTestResults), new PointHitTestParameters(e.GetPosition(this)));

                if (hitTestResults.Count > 0 && Mouse.LeftButton == MouseButtonState.Pressed)    //Move only when clicked (components like Rectangles) within the actual body of the window
                {
                    // DragMove throws unless the left button is down, so other buttons over a
                    // Rectangle don't drag.
                    DragMove();
                }
                
            };
        }

        // Callback for every hit test against the visual tree, in this case we only want to gather Rectangles
        public HitTestResultBehavior GatherHitTestResults(HitTestResult result)
        {
            // Only Rectangles count, so clicks on other elements never start a drag.
            if (result.VisualHit is Rectangle)     //remove rectangles to disable moving
            {
                hitTestResults.Add(result.VisualHit);
            }
            // Continue keeps testing the shapes underneath, so a Rectangle covered by another
            // element still counts.
            return HitTestResultBehavior.Continue;
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook needs the window handle, which exists only from OnSourceInitialized onward.
            var source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(HwndSourceHook);
            }
        }
        /// <summary>
        /// Close the Window and enable it to be closed
        /// </summary>
        protected void ForceClose()
        {
            // Set before Close so the hook lets the WM_CLOSE through.
            allowClosing = true;
            Close();
        }
        private IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SHOWWINDOW:
                    // Passing false returns the window's own system menu rather than resetting it.
                    IntPtr hMenu = GetSystemMenu(hwnd, false);
                    if (hMenu != IntPtr.Zero)
                    {
                        // The item is greyed again each time the window is shown.
                        EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
                    }
                    break;
                case WM_CLOSE:
                    if (!allowClosing)
                    {
                        // Marking the message handled stops WPF from closing the window.
                        handled = true;
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Same logic as the MouseDown handler in the constructor.
        /// </summary>
        private void OnWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            hitTestResults.Clear();
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(GatherHitTestResults), new PointHitTestParameters(e.GetPosition(this)));

            if (hitTestResults.Count > 0 && Mouse.LeftButton == MouseButtonState.Pressed)    //Move only when clicked (components like Rectangles) within the actual body of the window
            {
                DragMove();
            }
        }
    }
}
