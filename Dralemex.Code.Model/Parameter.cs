using System;

namespace Dralemex.Code.Model
{
    /// <summary>
    /// Represents a parameter.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        /// <summary>
        /// Emitted verbatim before the name in Method.ParametersAsString, so it must already be
        /// valid type text.
        /// </summary>
        private string type;
        /// <summary>
        /// Gets or sets the type of this parameter.
        /// </summary>
        /// <value>The type of parameter.</value>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Used both in the declaration list and in Method.Arguments, so it must be a valid
        /// identifier.
        /// </summary>
        private string name;
        /// <summary>
        /// Gets or sets the name of this parameter.
        /// </summary>
        /// <value>The name of parameter.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
