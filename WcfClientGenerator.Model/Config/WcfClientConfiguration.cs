/*
 * Holds one client-generation configuration as an XML-serializable object that reports each real
 * property change through INotifyPropertyChanged. Every setter stores the new value, compares it
 * with the previous one and calls NotifyPropertyChanged with the property's name only when they
 * differ. The two destination-project lists use ListsDiffer for that comparison instead of a
 * reference check. ToString and FromString turn the whole object into XML text and back through
 * SerializationManager, so the XML element names on the properties form the stored format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using WcfClientGenerator.Model.Common;

namespace WcfClientGenerator.Model.Config
{
    /// <summary>
    /// Defines wcf client generator configuration.
    /// </summary>
    [XmlRoot ("clientConfiguration")]
    public class WcfClientConfiguration
        : INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Fields without an initializer start as null and the tile index starts at 0.
        /// </summary>
        private string name = null;
        private string contractsProjectName = null;
        private List<string> asyncProxiesDestinationProjects = null;
        private List<string> syncProxiesDestinationProjects = null;
        private string clientBaseName = null;
        private string generationFolder = null;
        private string specificUsings = null;
        /// <summary>
        /// The five file-name fields start with fixed defaults, so an XML document read by
        /// FromString that omits one of these elements leaves that default in place, because
        /// XmlSerializer assigns only the elements it finds.
        /// </summary>
        private string syncContractsFileName = "SyncServiceReferenceContracts.cs";
        private string syncProxiesFileName = "SyncServiceReferenceProxies.cs";
        private string asyncContractsFileName = "ServiceReferenceContracts.cs";
        private string asyncProxiesFileName = "ServiceReferenceProxies.cs";
        private string asyncTaskProxiesFileName = "ServiceReferenceAsyncTaskProxies.cs";
        private string templatesAssemblyCodeBase = null;
        private string tileImage = null;
        private int tileBackgroundIndex = 0;
        private bool useGeneratorService = false;
        private string generatorServiceUrl = null;

        /// <summary>
        /// Raised by NotifyPropertyChanged, and only from a setter whose stored value actually
        /// changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion fields

        #region properties


        /// <summary>
        /// Gets or sets configuration name.
        /// </summary>
        [XmlElement ("name")]
        public string Name
        {
            get { return name; }
            // Each string setter compares the new value with the old one using string equality,
            // which is by value and case-sensitive: setting "Foo" over "Foo" or null over null
            // raises nothing, while "foo" over "Foo" raises an event.
            set
            {
                string oldValue = name;
                name = value;
                if (name != oldValue)
                    NotifyPropertyChanged ("Name");
            }
        }


        /// <summary>
        /// Gets or sets contracts project name.
        /// </summary>
        [XmlElement ("contractsProjectName")]
        public string ContractsProjectName
        {
            get { return contractsProjectName; }
            set
            {
                string oldValue = contractsProjectName;
                contractsProjectName = value;
                if (contractsProjectName != oldValue)
                    NotifyPropertyChanged ("ContractsProjectName");
            }
        }

        /// <summary>
        /// Gets or sets client base class name.
        /// </summary>
        [XmlElement ("clientBaseName")]
        public string ClientBaseName
        {
            get { return clientBaseName; }
            set
            {
                string oldValue = clientBaseName;
                clientBaseName = value;
                if (clientBaseName != oldValue)
                    NotifyPropertyChanged ("ClientBaseName");
            }
        }

        /// <summary>
        /// Gets or sets async proxies destination projects.
        /// </summary>
        [XmlArray (ElementName = "asyncDestinationProjects")]
        [XmlArrayItem (ElementName = "destinationProject")]
        public List<string> AsyncDestinationProjects
        {
            get { return asyncProxiesDestinationProjects; }
            // A change is judged by list content, not by reference: assigning a new list ["b","a"]
            // over ["a","b"] raises nothing. Assigning the same list instance again after changing
            // its items compares the list with itself, so it raises nothing either.
            set
            {
                List<string> oldList = asyncProxiesDestinationProjects;
                asyncProxiesDestinationProjects = value;
                if (ListsDiffer (oldList, asyncProxiesDestinationProjects))
                    NotifyPropertyChanged ("AsyncDestinationProjects");
            }
        }

        /// <summary>
        /// Gets or sets sync proxies destination projects.
        /// </summary>
        [XmlArray (ElementName = "syncDestinationProjects")]
        [XmlArrayItem (ElementName = "destinationProject")]
        public List<string> SyncDestinationProjects
        {
            // Uses the same content-based rule as AsyncDestinationProjects, so reordering the
            // items alone raises no event.
            get { return syncProxiesDestinationProjects; }
            set
            {
                List<string> oldList = syncProxiesDestinationProjects;
                syncProxiesDestinationProjects = value;
                if (ListsDiffer (oldList, syncProxiesDestinationProjects))
                    NotifyPropertyChanged ("SyncDestinationProjects");
            }
        }

        /// <summary>
        /// Gets or sets sync contracts file name.
        /// </summary>
        [XmlElement ("syncContractsFileName")]
        public string SyncContractsFileName
        {
            get { return syncContractsFileName; }
            set
            {
                string oldValue = syncContractsFileName;
                syncContractsFileName = value;
                if (oldValue != syncContractsFileName)
                    NotifyPropertyChanged ("SyncContractsFileName");
            }
        }


        /// <summary>
        /// The literal passed to NotifyPropertyChanged must match the property name exactly,
        /// because listeners match on that string.
        /// </summary>
        [XmlElement ("syncProxiesFileName")]
        public string SyncProxiesFileName
        {
            get { return syncProxiesFileName; }
            set
            {
                string oldValue = syncProxiesFileName;
                syncProxiesFileName = value;
                if (oldValue != syncProxiesFileName)
                    NotifyPropertyChanged ("SyncProxiesFileName");
            }
        }

        [XmlElement ("asyncContractsFileName")]
        public string AsyncContractsFileName
        {
            get { return asyncContractsFileName; }
            set
            {
                string oldValue = asyncContractsFileName;
                asyncContractsFileName = value;
                if (oldValue != asyncContractsFileName)
                    NotifyPropertyChanged ("AsyncContractsFileName");
            }
        }

        /// <summary>
        /// Gets or set proxies APM async file name.
        /// </summary>
        [XmlElement ("asyncProxiesFileName")]
        public string AsyncProxiesFileName
        {
            get { return asyncProxiesFileName; }
            set
            {
                string oldValue = asyncProxiesFileName;
                asyncProxiesFileName = value;
                if (oldValue != asyncProxiesFileName)
                    NotifyPropertyChanged ("AsyncProxiesFileName");
            }
        }

        /// <summary>
        /// Gets or set proxies task-based file name.
        /// </summary>
        [XmlElement ("asyncTaskProxiesFileName")]
        public string AsyncTaskProxiesFileName
        {
            get { return asyncTaskProxiesFileName; }
            set
            {
                string oldValue = asyncTaskProxiesFileName;
                asyncTaskProxiesFileName = value;
                if (oldValue != asyncTaskProxiesFileName)
                    NotifyPropertyChanged ("AsyncTaskProxiesFileName");
            }
        }

        /// <summary>
        /// This field is declared among the properties and starts as null. It reaches the XML only
        /// through ServiceContractsNamespace, because XmlSerializer skips private fields.
        /// </summary>
        private string serviceContractsNamespace;

        [XmlElement ("serviceContractsNamespace")]
        public string ServiceContractsNamespace
        {
            get { return serviceContractsNamespace; }
            set
            {
                string oldValue = serviceContractsNamespace;
                serviceContractsNamespace = value;
                if (serviceContractsNamespace != oldValue)
                    NotifyPropertyChanged ("ServiceContractsNamespace");
            }
        }

        /// <summary>
        /// Gets or sets templates assembly code base.
        /// </summary>
        [XmlElement ("templatesAssemblyCodeBase")]
        public string TemplatesAssemblyCodeBase
        {
            get { return templatesAssemblyCodeBase; }
            set
            {
                string oldValue = templatesAssemblyCodeBase;
                templatesAssemblyCodeBase = value;
                if (templatesAssemblyCodeBase != oldValue)
                    NotifyPropertyChanged ("TemplatesAssemblyCodeBase");
            }
        }

        #region client generation folder and specific usings

        /// <summary>
        /// Gets or sets generation folder.
        /// </summary>
        [XmlElement ("generationFolder")]
        public string GenerationFolder
        {
            get { return generationFolder; }
            set
            {
                string oldValue = generationFolder;
                generationFolder = value;
                if (generationFolder != oldValue)
                    NotifyPropertyChanged ("GenerationFolder");
            }
        }

        /// <summary>
        /// Gets or sets non-empty specific usings string as is,
        /// else it will be taken from xaml document root
        /// or Properties/AssemblyInfo.cs.
        /// </summary>
        [XmlElement ("specificUsings")]
        public string SpecificUsings
        {
            get { return specificUsings; }
            set
            {
                string oldValue = specificUsings;
                specificUsings = value;
                if (specificUsings != oldValue)
                    NotifyPropertyChanged ("SpecificUsings");
            }
        }

        #endregion client generation folder and specific usings

        #region ServiceReference process tile color

        /// <summary>
        /// Gets or sets tile image.
        /// </summary>
        [XmlElement ("tileImage")]
        public string TileImage
        {
            get { return tileImage; }
            set
            {
                string oldValue = tileImage;
                tileImage = value;
                if (tileImage != oldValue)
                    this.NotifyPropertyChanged ("TileImage");
            }
        } // End of property TileImage

        /// <summary>
        /// Gets or sets tile background color.
        /// </summary>
        [XmlElement ("tileBackgroundIndex")]
        public int TileBackgroundIndex
        {
            // No range check is made, so any int is stored and announced. The value is kept only
            // as a number here.
            get { return tileBackgroundIndex; }
            set
            {
                int oldValue = tileBackgroundIndex;
                tileBackgroundIndex = value;
                if (tileBackgroundIndex != oldValue)
                    this.NotifyPropertyChanged ("TileBackgroundIndex");
            }
        } // End of property TileBackgroundIndex

        #endregion ServiceReference process tile color

        #region Generator service

        [XmlElement ("useGeneratorService")]
        /// <summary>
        /// Gets or sets value whether to use generator service for client generation.
        /// </summary>
        public bool UseGeneratorService
        {
            // Defaults to false through the field initializer. When the XML has no
            // useGeneratorService element, the value stays false.
            get { return useGeneratorService; }
            set
            {
                bool oldValue = useGeneratorService;
                useGeneratorService = value;
                if (useGeneratorService != oldValue)
                    this.NotifyPropertyChanged ("UseGeneratorService");
            }
        }

        [XmlElement ("generatorServiceUrl")]
        /// <summary>
        /// Gets or sets generator service endpoint url.
        /// </summary>
        public string GeneratorServiceUrl
        {
            get
            {
                return generatorServiceUrl;
            }
            set
            {
                string oldValue = generatorServiceUrl;
                generatorServiceUrl = value;
                if (generatorServiceUrl != oldValue)
                    this.NotifyPropertyChanged ("GeneratorServiceUrl");
            }
        }

        #endregion Generator service

        #endregion properties

        #region methods

        /// <summary>
        /// Serializes this object toa string.
        /// </summary>
        /// <returns>string.</returns>
        public override string ToString ()
        {
            // Produces the full XML document of this object rather than a short label, so any
            // string conversion of the object, such as string formatting, yields that XML.
            return SerializationManager.XmlSerializeString (this);
        }

        /// <summary>
        /// Deserializes this object from string.
        /// </summary>
        /// <param name="xml">The xml as a string.</param>
        /// <returns></returns>
        public static WcfClientConfiguration FromString (string xml)
        {
            // A null or empty string returns null without parsing. Any exception from
            // deserialization is swallowed and also gives null, as does XML whose root type cast
            // fails, so callers cannot tell empty input from invalid input.
            WcfClientConfiguration configuration = null;
            if (!string.IsNullOrEmpty (xml))
            {
                try
                {
                    configuration = SerializationManager.XmlDeserializeString (xml, typeof (WcfClientConfiguration)) as WcfClientConfiguration;
                }
                catch { }
            }
            return configuration;
        }

        /// <summary>
        /// PropertyChanged is null when nothing is subscribed, so the event is raised only after
        /// that check.
        /// </summary>
        private void NotifyPropertyChanged (string propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
        }

        /// <summary>
        /// Compares two list returns true if they are different, else false.
        /// </summary>
        /// <param name="list1">First list.</param>
        /// <param name="list2">Second list.</param>
        /// <returns>True if the provided lists have different elements,
        /// else false.</returns>
        private static bool ListsDiffer (List<string> list1, List<string> list2)
        {
            // Case trace: both null gives false; exactly one null gives true; both non-null with
            // different counts, for example 2 and 3, gives true; two empty lists give false.
            bool differ = false;

            // Check whether both are nulls.
            if ((null != list1) || (null == list2))
                if ((null == list1) || (null != list2))
                {

                    // Only reached when both lists are null or both are non-null. For two nulls
                    // this test fails and differ stays false.
                    if ((null != list1) && (null != list2))
                    {

                        if (list1.Count != list2.Count)
                        {
                            differ = true;
                        }
                        else
                        {
                            // Equal counts are compared sorted, so the order of items is ignored
                            // while repeated items count: ["a","a"] equals ["a","a"] but differs
                            // from ["a","b"].
                            if ((list1.Count > 0) && (list2.Count > 0))
                                if (!list1.OrderBy (item => item, StringComparer.Ordinal).SequenceEqual (list2.OrderBy (item => item, StringComparer.Ordinal)))
                                    differ = true;
                        }

                    }
                }
                else
                {
                    // Reached when list1 is non-null and list2 is null, for example when a list is
                    // cleared by assigning null.
                    differ = true;
                }
            else
            {
                // Reached when list1 is null and list2 is not, for example on the first assignment
                // of a list.
                differ = true;
            }
            return differ;
        }

        #endregion methods
    } // End of class WcfClientConfiguration
}
