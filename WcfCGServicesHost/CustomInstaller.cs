namespace WcfCGServicesHost {
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration;
    using System.Configuration.Install;
    using System.IO;

    /// <summary>
    /// Class CustomInstaller.
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : Installer {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomInstaller"/> class.
        /// </summary>
        public CustomInstaller() {
            InitializeComponent();
        }

        /// <summary>
        /// Performs the installation.
        /// </summary>
        /// <param name="stateSaver">An <see cref="T:System.Collections.IDictionary"/> used to save information needed to perform a commit, rollback, or uninstall operation.</param>
        public override void Install(IDictionary stateSaver) {
            base.Install(stateSaver);

            // The target directory is concatenated directly with the file name below, so it must
            // end with a separator. For example, "C:\App\" gives "C:\App\WcfCGServicesHost.exe".
            string targetDirectory = Context.Parameters["targetdir"];
            string tempFolder = Context.Parameters["TempFolder"];

            // IsNullOrWhiteSpace already covers the empty case. A blank value falls back to the
            // user's temp path, which is not created here.
            if(string.IsNullOrEmpty(tempFolder) || string.IsNullOrWhiteSpace(tempFolder))
                tempFolder = Path.GetTempPath();
            else {
                if(!Directory.Exists(tempFolder))
                    Directory.CreateDirectory(tempFolder);
            }

            string exePath = string.Format(@"{0}WcfCGServicesHost.exe", targetDirectory);
            var configuration = ConfigurationManager.OpenExeConfiguration(exePath);
            // The TempFolder key must already exist in the shipped config, or this indexer yields
            // null and the assignment throws.
            configuration.AppSettings.Settings["TempFolder"].Value = tempFolder;
            // The setting is written into the installed exe's own config file, and App reads it
            // from there at startup.
            configuration.Save();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
        }
        #endregion

    }
}
