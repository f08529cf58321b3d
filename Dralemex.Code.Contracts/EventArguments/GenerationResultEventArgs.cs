/*
 * Reports the end of a template generation run: the generated files grouped by string key, or an
 * error.
 */
using System;
using System.Collections.Generic;
using Dralemex.Code.Contracts.Generation;

namespace Dralemex.Code.Contracts.EventArguments
{
    public class GenerationResultEventArgs : EventArgs
    {
        public Dictionary<string, List<GeneratedFile>> GeneratedFiles { get; set; }
        public Exception Error { get; set; }
    }
}
