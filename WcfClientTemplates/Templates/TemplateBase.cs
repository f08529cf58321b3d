using System.Text;

namespace WcfClientTemplates.Templates
{
    /// <summary>
    /// Shared part of the runtime text templates: the text generated so far and Write, which adds
    /// to it.
    /// </summary>
    public abstract class TemplateBase
    {
        private StringBuilder generationEnvironment;

        /// <summary>
        /// Setting null starts a new text; the next read creates an empty one.
        /// </summary>
        protected StringBuilder GenerationEnvironment
        {
            get
            {
                if (generationEnvironment == null)
                    generationEnvironment = new StringBuilder();
                return generationEnvironment;
            }
            set
            {
                generationEnvironment = value;
            }
        }

        public void Write(string textToAppend)
        {
            GenerationEnvironment.Append(textToAppend);
        }
    }

    public class InterfacesBase : TemplateBase
    {
    }

    public class SyncInterfacesBase : TemplateBase
    {
    }

    public class ProxiesBase : TemplateBase
    {
        private Interfaces.ToStringInstanceHelper toStringHelper = new Interfaces.ToStringInstanceHelper();

        protected Interfaces.ToStringInstanceHelper ToStringHelper
        {
            get { return toStringHelper; }
        }
    }

    public class InterfacesUsingsBase : TemplateBase
    {
        private Interfaces.ToStringInstanceHelper toStringHelper = new Interfaces.ToStringInstanceHelper();

        protected Interfaces.ToStringInstanceHelper ToStringHelper
        {
            get { return toStringHelper; }
        }
    }
}
