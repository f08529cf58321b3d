using System;
using WcfClientGenerator.Model.Config;

namespace WcfClientGenerator.Model.EventArguments
{
    /// <summary>
    /// Implemnets <see cref="EventArgs"/>, contains
    /// event arguments for <see cref="WcfClientGeneratorConfig"/>
    /// </summary>
    public class WcfClientGeneratorConfigEventArgs
        : EventArgs
    {
        #region fields

        /// <summary>
        /// Carries the whole configuration object in an event, so handlers receive the same
        /// instance that was passed in, not a copy.
        /// </summary>
        private WcfClientGeneratorConfig wcfClientGeneratorConfig;

        #endregion fields

        #region ctor

        /// <summary>
        /// Initializes new instance of thos object.
        /// </summary>
        /// <param name="config"></param>
        public WcfClientGeneratorConfigEventArgs (WcfClientGeneratorConfig config)
        {
            // Assigns through the property; a null config is stored as given.
            WcfClientGeneratorConfig = config;
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// Gets or sets wwcf client generator configuration object.
        /// </summary>
        public WcfClientGeneratorConfig WcfClientGeneratorConfig
        {
            get { return wcfClientGeneratorConfig; }
            set { wcfClientGeneratorConfig = value; }
        }

        #endregion properties
    }
}
