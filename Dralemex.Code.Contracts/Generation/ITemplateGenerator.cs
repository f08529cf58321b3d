/*
 * Defines a template generator that takes a configuration string and namespaces, then runs either
 * blocking or in the background, reporting progress messages and a final result.
 */
using System;
using Dralemex.Code.Contracts.EventArguments;
using Dralemex.Code.Model;
using System.Collections.Generic;

namespace Dralemex.Code.Contracts.Generation
{
    public interface ITemplateGenerator
    {
        event EventHandler<ProgressEventArgs> ProgressChanged;
        event EventHandler<GenerationResultEventArgs> ProcessFinished;

        string Configuration { set; }
        IEnumerable<Namespace> Namespaces { set; }
        int StepCount { get; }

        /// <summary>
        /// Non-blocking counterpart of Generate; its files or error come back through
        /// ProcessFinished.
        /// </summary>
        void GenerateAsync();

        /// <summary>
        /// Blocks until the files are written; returns them per destination project.
        /// </summary>
        Dictionary<string, List<GeneratedFile>> Generate();
        void Cancel();
    }
}
