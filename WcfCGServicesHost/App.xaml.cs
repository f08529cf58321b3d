namespace WcfCGServicesHost {
    using System.Configuration;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// Class App.
    /// </summary>
    public partial class App : Application {
        private const string PackageFolderPrefix = "tmp.";

        private string TempFolder {
            get {
                return ConfigurationManager.AppSettings["TempFolder"];
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.StartupEventArgs" /> that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs e) {
            base.OnStartup(e);
            this.Cleanup();
        }

        /// <summary>
        /// Cleanups this instance.
        /// </summary>
        private void Cleanup() {
            // Only folders named "tmp." followed by anything are removed, such as "tmp.1234".
            string searchPattern = string.Format("{0}*", PackageFolderPrefix);
            // Leftover folders are cleared at every startup. A missing TempFolder setting makes
            // the enumeration throw here and stops startup.
            foreach(var delFolder in Directory.EnumerateDirectories(this.TempFolder, searchPattern)) {
                try {
                    // Failures are ignored so that one locked folder does not stop the others or
                    // the start of the application.
                    Directory.Delete(delFolder, true);
                }
                catch { }
            }
        }
    }
}
