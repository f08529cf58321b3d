/*
 * Serializable model of a namespace and its interfaces. It derives client namespace names from
 * Name through plain string edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dralemex.Code.Model
{
    [Serializable]
    public class Namespace
    {
        public string Name { get; set; }

        public Namespace()
        {
            Interfaces = new List<Interface>();
        }
        public List<Interface> Interfaces { get; set; }

        public string ClientInterfaceName
        {
            get
            {

                var builder = new StringBuilder(Name);
                // Inserts ".Client" before the first dot, so "Shop.Contracts" becomes
                // "Shop.Client.Contracts". A name without a dot, such as "Shop", becomes
                // "Client.Shop". Name must not be null.
                if (Name.Contains('.'))
                    builder.Insert(Name.IndexOf('.'), ".Client");
                else
                    builder.Insert(0, "Client.");
                return builder.ToString();
            }
        }

        public string ClientProxyName
        {
            get
            {
                var interfaceName = ClientInterfaceName;
                var builder = new StringBuilder(interfaceName);
                // Removes every ".Contracts", so "Shop.Client.Contracts" gives "Shop.Client".
                // Otherwise it appends ".Proxies", so "Client.Shop" gives "Client.Shop.Proxies".
                if (interfaceName.Contains(".Contracts"))
                    builder.Replace(".Contracts", null);
                else
                    builder.Append(".Proxies");

                return builder.ToString();
            }
        }
    }
}
