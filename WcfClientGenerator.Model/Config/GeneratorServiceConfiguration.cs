using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace WcfClientGenerator.Model.Config
{
    /// <summary>
    /// Holds binding limits for reaching the remote generator; the defaults below apply to a new
    /// instance and to any element missing from the saved XML.
    /// </summary>
    [XmlRoot ("generatorServiceConfiguration")]
    public class GeneratorServiceConfiguration
    {
        #region fields

        private BasicHttpSecurityMode securityMode;
        private Int64 maxReceivedMessageSize;
        private Int32 maxBufferSize;
        private Int64 maxBufferPoolSize;

        #endregion fields


        #region ctors

        /// <summary>
        /// Initializes new instance of this object.
        /// </summary>
        public GeneratorServiceConfiguration ()
        {
            SecurityMode = BasicHttpSecurityMode.None;
            // 64 * 1024 * 1024 = 67,108,864 bytes (64 MB) for the largest accepted message.
            MaxReceivedMessageSize = 64 * 1024 * 1024;
            // 512 * 1024 = 524,288 bytes for the buffer pool.
            MaxBufferPoolSize = 512 * 1024;
            // 64 * 1024 = 65,536 bytes; MaxBufferSize is Int32 while the other limits are Int64,
            // so values above Int32.MaxValue cannot be stored here.
            MaxBufferSize = 64 * 1024;
        }

        #endregion ctors

        #region properties

        /// <summary>
        /// Gets or sets bindings security mode.
        /// </summary>
        [XmlElement ("securityMode")]
        public BasicHttpSecurityMode SecurityMode
        {
            get { return securityMode; }
            set { securityMode = value; }
        }

        /// <summary>
        /// Gets or sets Max received message size.
        /// </summary>
        [XmlElement ("maxReceivedMessageSize")]
        public Int64 MaxReceivedMessageSize
        {
            get { return maxReceivedMessageSize; }
            set { maxReceivedMessageSize = value; }
        }

        /// <summary>
        /// Gets or sets maximum buffer size.
        /// </summary>
        [XmlElement ("maxBufferSize")]
        public Int32 MaxBufferSize
        {
            get { return maxBufferSize; }
            set { maxBufferSize = value; }
        }


        /// <summary>
        /// Gets or sets maximum buffer pool size.
        /// </summary>
        [XmlElement ("maxBufferPoolSize")]
        public Int64 MaxBufferPoolSize
        {
            get { return maxBufferPoolSize; }
            set { maxBufferPoolSize = value; }
        }

        #endregion properties
    }
}
