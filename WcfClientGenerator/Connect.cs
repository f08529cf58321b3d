/*
 * Hooks the add-in into the Visual Studio automation model with one command that opens the
 * configurations window. OnConnection stores the DTE2 object and registers the command in UI setup
 * mode. QueryStatus enables that command, and Exec shows a modal MainWindow built from the shared
 * configuration and that DTE2.
 */
using System;
using EnvDTE;
using EnvDTE80;
using Extensibility;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.UI;

namespace WcfClientGenerator
{
    /// <summary>
    /// The object Visual Studio loads for the add-in (see WcfClientGenerator.AddIn): it registers
    /// one command, which opens the configurations window.
    /// </summary>
    public class Connect : IDTExtensibility2, IDTCommandTarget
    {
        /// <summary>
        /// Registered under this short name; the host reports it back qualified by the add-in
        /// class's full name, which is FullCommandName.
        /// </summary>
        private const string CommandName = "WcfClientGenerator";
        private const string FullCommandName = "WcfClientGenerator.Connect.WcfClientGenerator";

        /// <summary>
        /// Null until OnConnection runs; Exec passes it to the window, so Exec needs a prior
        /// connection.
        /// </summary>
        private DTE2 applicationObject = null;

        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            this.applicationObject = (DTE2)application;
            // Registration happens only in UI setup mode; in every other mode only the DTE2
            // reference is stored.
            if (connectMode == ext_ConnectMode.ext_cm_UISetup)
            {
                object[] contextGuids = new object[] { };
                try
                {
                    this.applicationObject.Commands.AddNamedCommand((AddIn)addInInst, CommandName, "WCF Client Generator", "Generates WCF client contracts and proxies", true, 59, ref contextGuids, 16);
                }
                catch (ArgumentException)
                {
                    // The command is registered already.
                }
            }
        }

        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)
        {
            // Any other command, or a request that wants text, leaves status as the caller passed
            // it.
            if (neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone && commandName == FullCommandName)
                status = vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled;
        }

        public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled)
        {
            // handled is false for any other command or option; ShowDialog blocks, so Exec returns
            // only after the window closes.
            handled = executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault && commandName == FullCommandName;
            if (handled)
                new MainWindow(WcfClientGeneratorConfig.Instance, this.applicationObject).ShowDialog();
        }
    }
}
