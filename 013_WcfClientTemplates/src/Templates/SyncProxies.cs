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
        protected override void WriteOperations(Interface y)
        {
            Write("\r\n    public partial class ");
            WriteClassDeclaration(y);
            Write("\r\n    {\r\n");
            foreach (Method z in y.Methods)
            {
                Write("        public ");
                WriteValue(z.ReturnType);
                Write(" ");
                WriteValue(z.OverloadedName);
                Write("(");
                WriteValue(z.ParametersAsString);
                Write(")\r\n        {\r\n            ");
                if (z.ReturnType != "void")
                {
                    Write("return ");
                }
                Write("base.Channel.");
                WriteValue(z.OverloadedName);
                Write("(");
                WriteValue(z.Arguments);
                Write(");\r\n        }\r\n\r\n");
            }
            Write("    }\r\n");
        }
    }
}
