using System.Collections.Generic;
using Dralemex.Code.Model;

namespace WcfClientTemplates.Templates
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class Proxies : ProxiesBase
    {
        private List<Namespace> namespaces = new List<Namespace>();

        public Proxies()
        {
        }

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

        public virtual string TransformText()
        {
            foreach (Namespace i in Namespaces)
            {
                Write(" \r\n\r\nnamespace ");
                WriteValue(i.ClientProxyName);
                Write("\r\n{\r\n    ");
                foreach (Interface y in i.Interfaces)
                {
                    Write("    \r\n\r\n    public partial class ");
                    WriteClassDeclaration(y);
                    Write("\r\n    {\r\n\t\t");
                    WriteConstructors(y);
                    WriteOperations(y);
                    Write("\t");
                }
                Write("\t\r\n}\r\n");
            }
            return GenerationEnvironment.ToString();
        }

        protected void WriteValue(object value)
        {
            Write(ToStringHelper.ToStringWithCulture(value));
        }

        protected void WriteClassDeclaration(Interface y)
        {
            WriteValue(y.ClassName);
            Write("Client: ");
            WriteValue(y.ClientBaseName);
            Write("<");
            WriteValue(y.Name);
            Write(">, ");
            WriteValue(y.Name);
        }

        private void WriteConstructors(Interface y)
        {
            if (y.ClientBaseName != "System.ServiceModel.ClientBase")
            {
                Write("\t\tpublic ");
                WriteValue(y.ClassName);
                Write("Client() : base(\"");
                WriteValue(y.EntityName);
                Write("\")\r\n\t\t{\r\n\t\t}\r\n\t\t");
            }
            else
            {
                Write("\t\tpublic ");
                WriteValue(y.ClassName);
                Write("Client()\r\n\t\t{\r\n\t\t}\r\n\t\tpublic ");
                WriteValue(y.ClassName);
                Write("Client(string endpointConfigurationName) : base(endpointConfigurationName)\r\n\t\t{\r\n\t\t}\r\n\t\t");
            }
            Write("    \t\t\t\r\n\t\tpublic ");
            WriteValue(y.ClassName);
            Write("Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : \r\n\t\t\tbase(binding, remoteAddress) {\r\n\t\t}\r\n\t}\r\n\r\n        ");
        }

        /// <summary>
        /// Writes the client members of each operation after the constructors.
        /// </summary>
        protected virtual void WriteOperations(Interface y)
        {
            foreach (Method z in y.Methods)
            {
                WriteOperation(y, z);
            }
        }

        private void WriteOperation(Interface y, Method z)
        {
            Write("\r\n    public partial class ");
            WriteClassDeclaration(y);
            Write("\r\n    {\r\n        ");
            WriteAsyncMembers(z);
            WriteChannelMembers(y, z);
            WriteOnBeginEnd(y, z);
            WriteOnCompleted(z);
            WriteEventArgs(z);
        }

        private void WriteAsyncMembers(Method z)
        {
            var name = z.OverloadedName;

            Write("\r\n        private BeginOperationDelegate onBegin");
            WriteValue(name);
            Write("Delegate;\r\n\r\n        private EndOperationDelegate onEnd");
            WriteValue(name);
            Write("Delegate;\r\n\r\n        private System.Threading.SendOrPostCallback on");
            WriteValue(name);
            Write("CompletedDelegate;\r\n\r\n        public event System.EventHandler<");
            WriteValue(name);
            Write("EventArgs> ");
            WriteValue(name);
            Write("Completed;\r\n            \r\n        public void ");
            WriteValue(name);
            Write("Async(");
            WriteValue(z.ParametersAsString);
            Write(")\r\n        {\r\n            this.");
            WriteValue(name);
            Write("Async(");
            WriteValue(z.Arguments);
            Write((z.Parameters.Count > 0 ? ", " : "") + "null);\r\n        }\r\n\r\n        public void ");
            WriteValue(name);
            Write("Async(");
            WriteValue(z.ParametersAsString);
            Write((z.Parameters.Count > 0 ? ", " : "") + "object userState)\r\n        {\r\n            if ((this.onBegin");
            WriteValue(name);
            Write("Delegate == null))\r\n            {\r\n                this.onBegin");
            WriteValue(name);
            Write("Delegate = new BeginOperationDelegate(this.OnBegin");
            WriteValue(name);
            Write(");\r\n            }\r\n            if ((this.onEnd");
            WriteValue(name);
            Write("Delegate == null))\r\n            {\r\n                this.onEnd");
            WriteValue(name);
            Write("Delegate = new EndOperationDelegate(this.OnEnd");
            WriteValue(name);
            Write(");\r\n            }\r\n            if ((this.on");
            WriteValue(name);
            Write("CompletedDelegate == null))\r\n            {\r\n                this.on");
            WriteValue(name);
            Write("CompletedDelegate = new System.Threading.SendOrPostCallback(this.On");
            WriteValue(name);
            Write("Completed);\r\n            }\r\n            base.InvokeAsync(this.onBegin");
            WriteValue(name);
            Write("Delegate, new object[] {\r\n                        ");
            WriteValue(z.Arguments);
            Write("}, this.onEnd");
            WriteValue(name);
            Write("Delegate, this.on");
            WriteValue(name);
            Write("CompletedDelegate, userState);\r\n        }\r\n\r\n");
        }

        private void WriteChannelMembers(Interface y, Method z)
        {
            var name = z.OverloadedName;

            Write("        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]\r\n        System.IAsyncResult ");
            WriteValue(y.Name);
            Write(".Begin");
            WriteValue(name);
            Write("(");
            WriteValue(z.ParametersAsString);
            Write((z.Parameters.Count > 0 ? ", " : "") + "System.AsyncCallback callback, object asyncState)\r\n        {\r\n            return base.Channel.Begin");
            WriteValue(name);
            Write("(");
            WriteValue(z.Arguments);
            Write((z.Parameters.Count > 0 ? ", " : "") + "callback, asyncState);\r\n        }\r\n\r\n");
            Write("        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]\r\n        ");
            WriteValue(z.ReturnType);
            Write(" ");
            WriteValue(y.Name);
            Write(".End");
            WriteValue(name);
            Write("(System.IAsyncResult result)\r\n        {\r\n            ");
            if (z.ReturnType != "void")
            {
                Write(" return ");
            }
            Write(" base.Channel.End");
            WriteValue(name);
            Write("(result);\r\n        }\r\n\r\n");
        }

        private void WriteOnBeginEnd(Interface y, Method z)
        {
            var name = z.OverloadedName;
            int aa;

            Write("        private System.IAsyncResult OnBegin");
            WriteValue(name);
            Write("(object[] inValues, System.AsyncCallback callback, object asyncState)\r\n        {\r\n            ");
            for (aa = 0; aa < z.Parameters.Count; aa++)
            {
                Write("            ");
                WriteValue(z.Parameters[aa].Type);
                Write(" ");
                WriteValue(z.Parameters[aa].Name);
                Write(" = ((");
                WriteValue(z.Parameters[aa].Type);
                Write(")(inValues[");
                WriteValue(aa.ToString());
                Write("]));\r\n            ");
            }
            Write("\r\n            return ((");
            WriteValue(y.Name);
            Write(")(this)).Begin");
            WriteValue(name);
            Write("(");
            WriteValue(z.Arguments);
            Write((z.Parameters.Count > 0 ? ", " : "") + "callback, asyncState);\r\n        }\r\n    \r\n");

            Write("        private object[] OnEnd");
            WriteValue(name);
            Write("(System.IAsyncResult result)\r\n        {\r\n            ");
            if (z.ReturnType != "void")
            {
                Write("            ");
                WriteValue(z.ReturnType);
                Write(" retVal = ((");
                WriteValue(y.Name);
                Write(")(this)).End");
                WriteValue(name);
                Write("(result);\r\n            return new object[] {\r\n                    retVal};\r\n            ");
            }
            else
            {
                Write("            ((");
                WriteValue(y.Name);
                Write(")(this)).End");
                WriteValue(name);
                Write("(result);\r\n            return null;\r\n            ");
            }
            Write("\r\n        }\r\n\r\n");
        }

        private void WriteOnCompleted(Method z)
        {
            var name = z.OverloadedName;

            Write("        private void On");
            WriteValue(name);
            Write("Completed(object state)\r\n        {\r\n            if ((this.");
            WriteValue(name);
            Write("Completed != null))\r\n            {\r\n                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));\r\n                this.");
            WriteValue(name);
            Write("Completed(this, new ");
            WriteValue(name);
            Write("EventArgs(e.Results, e.Error, e.Cancelled, e.UserState));\r\n            }\r\n        }\r\n    }\r\n\r\n");
        }

        private void WriteEventArgs(Method z)
        {
            var name = z.OverloadedName;

            Write("    public class ");
            WriteValue(name);
            Write("EventArgs : System.ComponentModel.AsyncCompletedEventArgs\r\n    {\r\n        private object[] results = null;\r\n\r\n        public ");
            WriteValue(name);
            Write("EventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :\r\n            base(exception, cancelled, userState)\r\n        {\r\n            this.results = results;\r\n        }\r\n        ");
            if (z.ReturnType != "void")
            {
                Write("        \r\n        public ");
                WriteValue(z.ReturnType);
                Write(" Result\r\n        {\r\n            get\r\n            {\r\n                base.RaiseExceptionIfNecessary();\r\n                return ((");
                WriteValue(z.ReturnType);
                Write(")(this.results[0]));\r\n            }\r\n        }\r\n        ");
            }
            Write("\t\r\n\t}\r\n\r\n\t\t");
        }
    }
}
