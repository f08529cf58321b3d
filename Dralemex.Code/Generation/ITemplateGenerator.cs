using System;
using System.Collections.Generic;
using Dralemex.Code.Model;
using Dralemex.Code.EventArguments;

namespace Dralemex.Code.Generation
{
    public interface ITemplateGenerator
    {
        event EventHandler<ProgressEventArgs> ProgressChanged;
        event EventHandler<GenerationResultEventArgs> ProcessFinished;

        /// <summary>
        /// Configuración de la generación
        /// </summary>
        string Configuration { set; }
        /// <summary>
        /// Espacios de nombres a utilizar
        /// </summary>
        IEnumerable<Namespace> Namespaces { set;  }

        /// <summary>
        /// Number of progress steps a run reports, usable as a progress bar maximum.
        /// </summary>
        int StepCount { get; }

        /// <summary>
        /// Returns at once; results and errors arrive through ProcessFinished.
        /// </summary>
        void GenerateAsync();
        void Cancel();
    }

}
