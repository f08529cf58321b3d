namespace WcfClientTemplates.Templates {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Dralemex.Code.Model;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class Interfaces : InterfacesBase {
        
        private List<Namespace> namespaces = new List<Namespace>();
        
        public IEnumerable<Namespace> Namespaces {
            get {
                return this.namespaces;
            }
            set {
                this.namespaces = new List<Namespace>(value);
            }
        }
        
        private Interfaces.ToStringInstanceHelper toStringHelperField = new Interfaces.ToStringInstanceHelper();
        
        public Interfaces.ToStringInstanceHelper ToStringHelper {
            get {
                return this.toStringHelperField;
            }
        }
        
        public virtual string TransformText() {
            this.GenerationEnvironment = null;
            this.Write("\r\n");
            
            #line 7 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            foreach(Namespace n in Namespaces){
            #line default
            #line hidden
            this.Write("\r\nnamespace ");
            
            #line 9 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(n.ClientInterfaceName));
            
            #line default
            #line hidden
            this.Write("\r\n{\r\n    ");
            
            #line 11 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
foreach(Interface i in n.Interfaces){
            
            #line default
            #line hidden
            this.Write("\r\n    [ServiceContract(Namespace=\"");
            
            #line 12 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.ServiceContractNamespace));
            
            #line default
            #line hidden
            this.Write("\")]\r\n    public interface ");
            
            #line 13 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.Name));
            
            #line default
            #line hidden
            this.Write("\r\n    {\r\n        #region Instance Methods (Public)\r\n\r\n        ");
            
            #line 16 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
foreach(Method m in i.Methods){
            
            #line default
            #line hidden
            this.Write("        \r\n        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true" +
                    ", Action = \"");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.ServiceContractNamespace));
            
            #line default
            #line hidden
            this.Write("/");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.Name));
            
            #line default
            #line hidden
            this.Write("/");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.OverloadedName));
            
            #line default
            #line hidden
            this.Write("\", ReplyAction = \"");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.ServiceContractNamespace));
            
            #line default
            #line hidden
            this.Write("/");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(i.Name));
            
            #line default
            #line hidden
            this.Write("/");
            
            #line 17 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.OverloadedName));
            
            #line default
            #line hidden
            this.Write("Response\")]\r\n        System.IAsyncResult Begin");
            
            #line 18 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.OverloadedName));
            
            #line default
            #line hidden
            this.Write("(");
            
            #line 18 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.ParametersAsString));
            
            #line default
            #line hidden
            this.Write((m.Parameters.Count > 0 ? ", " : "") + "System.AsyncCallback callback, object asyncState);\r\n        ");
            
            #line 19 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.ReturnType));
            
            #line default
            #line hidden
            this.Write(" End");
            
            #line 19 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
            this.Write(this.ToStringHelper.ToStringWithCulture(m.OverloadedName));
            
            #line default
            #line hidden
            this.Write("(System.IAsyncResult result);\r\n        ");
            
            #line 20 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
}
            
            #line default
            #line hidden
            this.Write("\r\n        #endregion\r\n    }\r\n    ");
            
            #line 24 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
}
            
            #line default
            #line hidden
            this.Write("\r\n}\r\n\r\n");
            
            #line 27 "D:\Work\github\WCFClientProxyGenerator\WCFProxyGenerator\Dralemex.CodeGen\TemplateEngine\Templates\Interfaces.tt"
}
            
            #line default
            #line hidden
            return this.GenerationEnvironment.ToString();
        }
        
        public class ToStringInstanceHelper {
            
            private System.IFormatProvider formatProviderField  = global::System.Globalization.CultureInfo.InvariantCulture;
            
            public System.IFormatProvider FormatProvider {
                get {
                    return this.formatProviderField ;
                }
                set {
                    if ((value != null)) {
                        this.formatProviderField  = value;
                    }
                }
            }
            
            public string ToStringWithCulture(object objectToConvert) {
                if ((objectToConvert == null)) {
                    throw new System.ArgumentNullException("objectToConvert");
                }
                System.Type t = objectToConvert.GetType();
                System.Reflection.MethodInfo method = t.GetMethod("ToString", new System.Type[] {
                            typeof(System.IFormatProvider)});
                if ((method == null)) {
                    return objectToConvert.ToString();
                }
                else {
                    return ((string)(method.Invoke(objectToConvert, new object[] {
                                this.formatProviderField })));
                }
            }
        }
    }
}
