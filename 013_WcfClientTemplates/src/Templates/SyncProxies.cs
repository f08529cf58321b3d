using Dralemex.Code.Model;

namespace WcfClientTemplates.Templates
{
    /// <summary>
    /// Synchronous counterpart of Proxies: the same client classes, each operation of
    /// SyncInterfaces forwarding to base.Channel.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class SyncProxies : Proxies
    {
        public override string TransformText()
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
                    Write("\r\n    public partial class ");
                    WriteClassDeclaration(y);
                    Write("\r\n    {\r\n");
                    foreach (Method z in y.Methods)
                    {
                        WriteOperation(z);
                    }
                    Write("    }\r\n");
                }
                Write("\t\r\n}\r\n");
            }
            return GenerationEnvironment.ToString();
        }

        private void WriteOperation(Method z)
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
    }
}
