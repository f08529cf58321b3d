using System;
using System.Collections.Generic;
using System.Text;

namespace Dralemex.Code.Model
{
    /// <summary>
    /// Represents a method.
    /// </summary>
    [Serializable]
    public class Method
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Method"/> class.
        /// </summary>
        public Method()
        {
            // Starts with an empty list so the string properties work on a fresh instance.
            Parameters = new List<Parameter>();
        }

        private string name;
        /// <summary>
        /// Gets or sets the name of this method.
        /// </summary>
        /// <value>The name of method.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Kept separate from Name; nothing here derives one from the other.
        /// </summary>
        private string overloadedName;
        /// <summary>
        /// Gets or sets the overloaded name of this method.
        /// </summary>
        /// <value>The overloaded name of this method.</value>
        public string OverloadedName
        {
            get { return overloadedName; }
            set { overloadedName = value; }
        }
        private string returnType;
        /// <summary>
        /// Gets or sets the return type of this method.
        /// </summary>
        /// <value>The type of return.</value>
        public string ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }
        private List<Parameter> parameters;
        /// <summary>
        /// Gets or sets the parameters of this method.
        /// </summary>
        /// <value>The parameters.</value>
        public List<Parameter> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        /// <summary>
        /// Gets the parameters as string.
        /// </summary>
        /// <value>The parameters as string.</value>
        public string ParametersAsString
        {
            get
            {
                // Builds "Type Name" pairs joined by ", " with no trailing separator, e.g. (int a,
                // string b) gives "int a, string b"; an empty list gives an empty string.
                StringBuilder builder = new StringBuilder(string.Empty);
                // Throws if Parameters has been set to null; the constructor only guarantees a
                // list until then.
                for (int i = 0; i < Parameters.Count; i++)
                {
                    if (i == Parameters.Count - 1)
                        builder.AppendFormat("{0} {1}", Parameters[i].Type, Parameters[i].Name);
                    else
                        builder.AppendFormat("{0} {1}, ", Parameters[i].Type, Parameters[i].Name);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        /// <value>The arguments.</value>
        public string Arguments
        {
            get
            {
                // Same joining rule as ParametersAsString but names only, e.g. (int a, string b)
                // gives "a, b", suitable for forwarding a call.
                StringBuilder builder = new StringBuilder(string.Empty);
                for (int i = 0; i < Parameters.Count; i++)
                {
                    if (i == Parameters.Count - 1)
                        builder.AppendFormat("{0}", Parameters[i].Name);
                    else
                        builder.AppendFormat("{0}, ", Parameters[i].Name);
                }
                return builder.ToString();
            }
        }
    }
}
