/*
 * Holds the top-level generator configuration: the list of client configurations, the index of the
 * one in use, and the generator service binding settings. It is stored as an XML file next to the
 * executing assembly. Instance reads that file whenever it is accessed, and Save writes a given
 * object back to it after first copying the old file to a backup. Of the properties, only a change
 * to CurrentConfiguration raises PropertyChanged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using WcfClientGenerator.Model.Common;

namespace WcfClientGenerator.Model.Config
{
    /// <summary>
    /// Defines the main configuration of wcf client generator.
    /// </summary>
    [XmlRoot("wcfClientGeneratorConfig")]
    public class WcfClientGeneratorConfig
        : INotifyPropertyChanged
    {
        #region fields

        private List<WcfClientConfiguration> clientConfigurations = new List<WcfClientConfiguration> ();
        /// <summary>
        /// -1 is the starting value. Neither this class nor its setter checks the index against the
        /// ClientConfigurations count.
        /// </summary>
        private int currentConfiguration = -1;
        private GeneratorServiceConfiguration generatorServiceConfiguration = new GeneratorServiceConfiguration ();

        /// <summary>
        /// Both Instance and Save resolve this name inside the directory of the executing assembly.
        /// </summary>
        private const string CONFIG_FILE_NAME = "WcfClientGeneratorConfig.v2.config";
        /// <summary>
        /// Notify current configuration changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion fields

        #region properties

        /// <summary>
        /// Gets or sets the configuration of generator service.
        /// </summary>
        [XmlElement ("generatorServiceConfiguration")]
        public GeneratorServiceConfiguration GeneratorServiceConfiguration
        {
            get { return generatorServiceConfiguration; }
            set { generatorServiceConfiguration = value; }
        }

        /// <summary>
        /// Gets the singlenton instance of this object.
        /// </summary>
        public static WcfClientGeneratorConfig Instance
        {
            // Each access builds a new object, either from the file or from the defaults, so two
            // reads return separate instances and changes reach disk only through Save. If the
            // file exists but is empty, XmlDeserialize returns null and so does this property.
            // Deserialization exceptions are not caught.
            get
            {
                WcfClientGeneratorConfig obj = null;

                string configFilePath = Path.Combine (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location), CONFIG_FILE_NAME);
                if (File.Exists (configFilePath))
                    obj = SerializationManager.XmlDeserialize (configFilePath, typeof (WcfClientGeneratorConfig)) as WcfClientGeneratorConfig;
                else
                    obj = new WcfClientGeneratorConfig ();
                return obj;
            }
        }

        /// <summary>
        /// Gets or sets the list of cnonfigured clients.
        /// </summary>
        [XmlArray (ElementName = "clientConfigurations")]
        [XmlArrayItem ("clientConfiguration")]
        public List<WcfClientConfiguration> ClientConfigurations
        {
            get
            { return clientConfigurations; }
            set
            { clientConfigurations = value; }
        }

        /// <summary>
        /// gets or sets zero based index of client configuration to use.
        /// </summary>
        [XmlElement ("currentConfiguration")]
        public int CurrentConfiguration
        {
            get { return currentConfiguration; }
            set
            {
                int oldValue = currentConfiguration;
                currentConfiguration = value;
                // Raises the event only on an actual change. Setting the same index again is
                // silent.
                if ((oldValue != currentConfiguration) && (null != PropertyChanged))
                    PropertyChanged (this, new PropertyChangedEventArgs ("CurrentConfiguration"));
            }
        }

        #endregion properties

        public static void Save (WcfClientGeneratorConfig config)
        {
            string curFolder = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
            string configFilePath = Path.Combine (curFolder, CONFIG_FILE_NAME);
            // GetFileNameWithoutExtension removes only ".config", so the backup is
            // "WcfClientGeneratorConfig.v2.bak" in the same folder.
            string backupConfigFilePath = Path.Combine (curFolder, Path.GetFileNameWithoutExtension (CONFIG_FILE_NAME) + ".bak");
            if (File.Exists (configFilePath))
                File.Copy (configFilePath, backupConfigFilePath, true);
            // XmlSerialize deletes and re-creates the file, so the backup copy made just above
            // holds the only earlier contents.
            SerializationManager.XmlSerialize (configFilePath, config);
        }
    }
}
