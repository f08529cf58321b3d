namespace WcfClientTemplates.Templates
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "10.0.0.0")]
    public class InterfacesUsings : InterfacesUsingsBase
    {
        private string specificUsings = string.Empty;

        public InterfacesUsings()
        {
        }

        public string SpecificUsings
        {
            get
            {
                return specificUsings;
            }
            set
            {
                specificUsings = value == null ? string.Empty : value;
            }
        }

        public virtual string TransformText()
        {
            Write("\r\n#region Using directives\r\n\r\nusing System;\r\nusing System.ServiceModel;\r\n\r\n");
            Write(ToStringHelper.ToStringWithCulture(SpecificUsings));
            Write("\r\n\r\n#endregion");
            return GenerationEnvironment.ToString();
        }
    }
}
