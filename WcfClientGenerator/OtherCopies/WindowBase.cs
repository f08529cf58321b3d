/*
 * Window base class that blocks ordinary closing and drags the window when the left button presses
 * on a Rectangle. A message hook, attached once the native handle exists, grays the system menu
 * Close item on show and swallows WM_CLOSE until ForceClose sets the closing flag and calls Close.
 * Mouse-down hit tests share one list of rectangles.
 */
namespace WcfClientGenerator.UI
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Shapes;

    public class WindowBase : Window
    {
        /// <summary>
        /// Win32 flags for EnableMenuItem: name the item by its command ID and gray it; SC_CLOSE is
        /// the system menu's Close command.
        /// </summary>
        const UInt32 MF_BYCOMMAND = 0x00000000;
        const UInt32 MF_GRAYED = 0x00000001;
        const UInt32 SC_CLOSE = 0xF060;
        const int WM_SHOWWINDOW = 0x00000018;
        const int WM_CLOSE = 16;

	    /// <summary>
	    /// False until ForceClose runs; while false, the hook swallows every WM_CLOSE.
	    /// </summary>
	    bool allowClosing;
	    /// <summary>
	    /// Reused across clicks and cleared before each hit test; it holds the Rectangle elements
	    /// under the click point.
	    /// </summary>
	    List<DependencyObject> hitTestResults;

	    [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

	    [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, UInt32 uIDEnableItem, UInt32 uEnable);

        /// <summary>
        /// Constructor of WindowBase
        /// </summary>
        public WindowBase()
        {
            this.allowClosing = false;
            this.hitTestResults = new List<DependencyObject>();
            this.FontFamily = new FontFamily("Segoe UI");
            this.MouseDown += new MouseButtonEventHandler((s,e) =>
            {
                hitTestResults.Clear();
                VisualTreeHelper.HitTest(this, null, new HitTestResultCallback((r) => this.GatherHitTestResults(r)), new PointHitTestParameters(e.GetPosition(this)));

                // The window is dragged only when the left button lands on a rectangle; other
                // clicks are ignored, since DragMove throws unless the left button is down.
                if (hitTestResults.Count > 0 && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            });
        }

        /// <summary>
        /// Hit test callback: collects Rectangle hits and returns Continue, so every visual under
        /// the point is examined, not just the topmost.
        /// </summary>
        public HitTestResultBehavior GatherHitTestResults(HitTestResult result)
        {
            if (result.VisualHit is Rectangle)
            {
                hitTestResults.Add(result.VisualHit);
            }
            return HitTestResultBehavior.Continue;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook can only be added once the window has an HWND, which is why this runs in
            // OnSourceInitialized rather than in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(HwndSourceHook);
            }
        }

	    protected void ForceClose()
	    {
		    this.allowClosing = true;
		    this.Close();
	    }

        private IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SHOWWINDOW:
                    IntPtr hMenu = GetSystemMenu(hwnd, false);
                    if (hMenu != IntPtr.Zero)
                    {
                        EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
                    }
                    break;
                case WM_CLOSE:
                    // Setting handled keeps the message from being processed further, so the
                    // window stays open.
                    if (!this.allowClosing)
                        handled = true;
                break;
            }
        
            return IntPtr.Zero;
        }

        private void WindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            hitTestResults.Clear();
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback((r) => this.GatherHitTestResults(r)), new PointHitTestParameters(e.GetPosition(this)));

            if (hitTestResults.Count > 0 && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
