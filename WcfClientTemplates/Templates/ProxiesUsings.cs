using System.Collections.Generic;
using Dralemex.Code.Model;

namespace WcfClientTemplates.Templates
{
    /// <summary>
    /// The usings block of a proxies file: that of the contracts, plus the client interface
    /// namespace of each model namespace, whose interfaces the proxies implement.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class ProxiesUsings : InterfacesUsings
    {
        private List<Namespace> namespaces = new List<Namespace>();

        public IEnumerable<Namespace> Namespaces
        {
            get
            {
                return namespaces;
            }
            set
            {
                namespaces = new List<Namespace>(value);
            }
        }

        public override string TransformText()
        {
            Write("\r\n#region Using directives\r\n\r\nusing System;\r\nusing System.ServiceModel;\r\n");
            foreach (Namespace n in Namespaces)
            {
                Write("using ");
                Write(ToStringHelper.ToStringWithCulture(n.ClientInterfaceName));
                Write(";\r\n");
            }
            Write("\r\n");
            Write(ToStringHelper.ToStringWithCulture(SpecificUsings));
            Write("\r\n\r\n#endregion");
            return GenerationEnvironment.ToString();
        }
    }
}
