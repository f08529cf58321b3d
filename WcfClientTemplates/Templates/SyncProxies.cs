using Dralemex.Code.Model;

namespace WcfClientTemplates.Templates
{
    /// <summary>
    /// Synchronous counterpart of Proxies: the same client classes and constructors, each
    /// operation of SyncInterfaces forwarding to base.Channel.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class SyncProxies : Proxies
    {
        protected override void WriteOperations(Interface i)
        {
            Write("\r\n    public partial class ");
            WriteClassDeclaration(i);
            Write("\r\n    {\r\n");
            foreach (Method m in i.Methods)
            {
                Write("        public ");
                WriteValue(m.ReturnType);
                Write(" ");
                WriteValue(m.OverloadedName);
                Write("(");
                WriteValue(m.ParametersAsString);
                Write(")\r\n        {\r\n            ");
                if (m.ReturnType != "void")
                {
                    Write("return ");
                }
                Write("base.Channel.");
                WriteValue(m.OverloadedName);
                Write("(");
                WriteValue(m.Arguments);
                Write(");\r\n        }\r\n\r\n");
            }
            Write("    }\r\n");
        }
    }
}
