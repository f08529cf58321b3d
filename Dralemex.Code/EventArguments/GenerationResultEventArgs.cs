using System;
using System.Collections.Generic;
using Dralemex.Code.Generation;
using Dralemex.Code.Model;
using Dralemex.Code.Inspection;

namespace Dralemex.Code.EventArguments
{
    /// <summary>
    /// Carries the outcome of a generation run; when Error is set, GeneratedFiles may be empty or
    /// null, so check Error first.
    /// </summary>
    public class GenerationResultEventArgs : EventArgs
    {
        /// <summary>
        /// Each key maps to the list of files produced for that key; lists may hold several files.
        /// </summary>
        private Dictionary<string, List<GeneratedFile>> _generatedFiles;
        /// <summary>
        /// Resultado de la generación, archivos generados agrupados por llave
        /// </summary>
        public Dictionary<string, List<GeneratedFile>> GeneratedFiles
        {
            get { return _generatedFiles; }
            set { _generatedFiles = value; }
        }

        private Exception _error;

        /// <summary>
        /// Si existe algún error se pasa por medio de esta propiedad
        /// </summary>
        public Exception Error
        {
            get { return _error; }
            set { _error = value; }
        }

    }
}
