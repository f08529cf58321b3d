using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dralemex.Code.Model
{
    /// <summary>
    /// Represents a namespace.
    /// </summary>
    [Serializable]
    public class Namespace
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Namespace"/> class.
        /// </summary>
        public Namespace()
        {
            // Starts empty so a new namespace has a usable list until the setter replaces it.
            Interfaces = new List<Interface>();
        }
        private string name;
        /// <summary>
        /// Gets or sets the name of this namespace.
        /// </summary>
        /// <value>The name of namespace.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private List<Interface> interfaces;
        /// <summary>
        /// Gets or sets the interfaces.
        /// </summary>
        /// <value>The interfaces.</value>
        public List<Interface> Interfaces
        {
            get { return interfaces; }
            set { interfaces = value; }
        }
        /// <summary>
        /// Gets the name of the client interface.
        /// </summary>
        /// <value>The name of the client interface.</value>
        public string ClientInterfaceName
        {
            get
            {
                StringBuilder builder = new StringBuilder(Name);
                // Inserts ".Client" before the first dot, e.g. "Shop.Contracts" gives
                // "Shop.Client.Contracts"; without a dot it prefixes, e.g. "Shop" gives
                // "Client.Shop". Throws if Name is null.
                if (Name.Contains('.'))
                    builder.Insert(Name.IndexOf('.'), ".Client");
                else
                    builder.Insert(0, "Client.");
                return builder.ToString();
            }
        }
        /// <summary>
        /// Gets the name of the client proxy.
        /// </summary>
        /// <value>The name of the client proxy.</value>
        public string ClientProxyName
        {
            get
            {
                string name = ClientInterfaceName;
                StringBuilder builder = new StringBuilder(name);
                // Drops every ".Contracts" from the client interface name, e.g.
                // "Shop.Client.Contracts" gives "Shop.Client"; otherwise appends ".Proxies", e.g.
                // "Client.Shop" gives "Client.Shop.Proxies".
                if (name.Contains(".Contracts"))
                    builder.Replace(".Contracts", null);
                else
                    builder.Append(".Proxies");
                return builder.ToString();
            }
        }
    }
}
