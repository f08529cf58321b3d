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
            foreach (Namespace n in Namespaces)
            {
                Write(" \r\n\r\nnamespace ");
                WriteValue(n.ClientProxyName);
                Write("\r\n{\r\n    ");
                foreach (Interface i in n.Interfaces)
                {
                    Write("    \r\n\r\n    public partial class ");
                    WriteClassDeclaration(i);
                    Write("\r\n    {\r\n\t\t");
                    WriteConstructors(i);
                    WriteOperations(i);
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

        protected void WriteClassDeclaration(Interface i)
        {
            WriteValue(i.ClassName);
            Write("Client: ");
            WriteValue(i.ClientBaseName);
            Write("<");
            WriteValue(i.Name);
            Write(">, ");
            WriteValue(i.Name);
        }

        private void WriteConstructors(Interface i)
        {
            if (i.ClientBaseName != "System.ServiceModel.ClientBase")
            {
                Write("\t\tpublic ");
                WriteValue(i.ClassName);
                Write("Client() : base(\"");
                WriteValue(i.EntityName);
                Write("\")\r\n\t\t{\r\n\t\t}\r\n\t\t");
            }
            else
            {
                Write("\t\tpublic ");
                WriteValue(i.ClassName);
                Write("Client()\r\n\t\t{\r\n\t\t}\r\n\t\tpublic ");
                WriteValue(i.ClassName);
                Write("Client(string endpointConfigurationName) : base(endpointConfigurationName)\r\n\t\t{\r\n\t\t}\r\n\t\t");
            }
            Write("    \t\t\t\r\n\t\tpublic ");
            WriteValue(i.ClassName);
            Write("Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : \r\n\t\t\tbase(binding, remoteAddress) {\r\n\t\t}\r\n\t}\r\n\r\n        ");
        }

        /// <summary>
        /// Writes the client members of each operation after the constructors.
        /// </summary>
        protected virtual void WriteOperations(Interface i)
        {
            foreach (Method m in i.Methods)
            {
                WriteOperation(i, m);
            }
        }

        private void WriteOperation(Interface i, Method m)
        {
            Write("\r\n    public partial class ");
            WriteClassDeclaration(i);
            Write("\r\n    {\r\n        ");
            WriteAsyncMembers(m);
            WriteChannelMembers(i, m);
            WriteOnBeginEnd(i, m);
            WriteOnCompleted(m);
            WriteEventArgs(m);
        }

        private void WriteAsyncMembers(Method m)
        {
            var name = m.OverloadedName;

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
            WriteValue(m.ParametersAsString);
            Write(")\r\n        {\r\n            this.");
            WriteValue(name);
            Write("Async(");
            WriteValue(m.Arguments);
            Write((m.Parameters.Count > 0 ? ", " : "") + "null);\r\n        }\r\n\r\n        public void ");
            WriteValue(name);
            Write("Async(");
            WriteValue(m.ParametersAsString);
            Write((m.Parameters.Count > 0 ? ", " : "") + "object userState)\r\n        {\r\n            if ((this.onBegin");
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
            WriteValue(m.Arguments);
            Write("}, this.onEnd");
            WriteValue(name);
            Write("Delegate, this.on");
            WriteValue(name);
            Write("CompletedDelegate, userState);\r\n        }\r\n\r\n");
        }

        private void WriteChannelMembers(Interface i, Method m)
        {
            var name = m.OverloadedName;

            Write("        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]\r\n        System.IAsyncResult ");
            WriteValue(i.Name);
            Write(".Begin");
            WriteValue(name);
            Write("(");
            WriteValue(m.ParametersAsString);
            Write((m.Parameters.Count > 0 ? ", " : "") + "System.AsyncCallback callback, object asyncState)\r\n        {\r\n            return base.Channel.Begin");
            WriteValue(name);
            Write("(");
            WriteValue(m.Arguments);
            Write((m.Parameters.Count > 0 ? ", " : "") + "callback, asyncState);\r\n        }\r\n\r\n");
            Write("        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]\r\n        ");
            WriteValue(m.ReturnType);
            Write(" ");
            WriteValue(i.Name);
            Write(".End");
            WriteValue(name);
            Write("(System.IAsyncResult result)\r\n        {\r\n            ");
            if (m.ReturnType != "void")
            {
                Write(" return ");
            }
            Write(" base.Channel.End");
            WriteValue(name);
            Write("(result);\r\n        }\r\n\r\n");
        }

        private void WriteOnBeginEnd(Interface i, Method m)
        {
            var name = m.OverloadedName;
            int index;

            Write("        private System.IAsyncResult OnBegin");
            WriteValue(name);
            Write("(object[] inValues, System.AsyncCallback callback, object asyncState)\r\n        {\r\n            ");
            for (index = 0; index < m.Parameters.Count; index++)
            {
                Write("            ");
                WriteValue(m.Parameters[index].Type);
                Write(" ");
                WriteValue(m.Parameters[index].Name);
                Write(" = ((");
                WriteValue(m.Parameters[index].Type);
                Write(")(inValues[");
                WriteValue(index.ToString());
                Write("]));\r\n            ");
            }
            Write("\r\n            return ((");
            WriteValue(i.Name);
            Write(")(this)).Begin");
            WriteValue(name);
            Write("(");
            WriteValue(m.Arguments);
            Write((m.Parameters.Count > 0 ? ", " : "") + "callback, asyncState);\r\n        }\r\n    \r\n");

            Write("        private object[] OnEnd");
            WriteValue(name);
            Write("(System.IAsyncResult result)\r\n        {\r\n            ");
            if (m.ReturnType != "void")
            {
                Write("            ");
                WriteValue(m.ReturnType);
                Write(" retVal = ((");
                WriteValue(i.Name);
                Write(")(this)).End");
                WriteValue(name);
                Write("(result);\r\n            return new object[] {\r\n                    retVal};\r\n            ");
            }
            else
            {
                Write("            ((");
                WriteValue(i.Name);
                Write(")(this)).End");
                WriteValue(name);
                Write("(result);\r\n            return null;\r\n            ");
            }
            Write("\r\n        }\r\n\r\n");
        }

        private void WriteOnCompleted(Method m)
        {
            var name = m.OverloadedName;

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

        private void WriteEventArgs(Method m)
        {
            var name = m.OverloadedName;

            Write("    public class ");
            WriteValue(name);
            Write("EventArgs : System.ComponentModel.AsyncCompletedEventArgs\r\n    {\r\n        private object[] results = null;\r\n\r\n        public ");
            WriteValue(name);
            Write("EventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :\r\n            base(exception, cancelled, userState)\r\n        {\r\n            this.results = results;\r\n        }\r\n        ");
            if (m.ReturnType != "void")
            {
                Write("        \r\n        public ");
                WriteValue(m.ReturnType);
                Write(" Result\r\n        {\r\n            get\r\n            {\r\n                base.RaiseExceptionIfNecessary();\r\n                return ((");
                WriteValue(m.ReturnType);
                Write(")(this.results[0]));\r\n            }\r\n        }\r\n        ");
            }
            Write("\t\r\n\t}\r\n\r\n\t\t");
        }
    }
}
