using System;
using Dralemex.Code.Contracts.EventArguments;
using Dralemex.Code.Model;
using System.Collections.Generic;

namespace Dralemex.Code.Contracts.Inspection
{
    /// <summary>
    /// Disposable, so callers should dispose it once inspection ends.
    /// </summary>
    public interface IOperationContractInspector : IDisposable
    {
        event EventHandler<ProgressEventArgs> ProgressChanged;
        event EventHandler<ProgressResultEventArgs> ProcessFinished;
        IEnumerable<Namespace> Namespaces { get; }

        /// <summary>
        /// Blocks until the inspection ends and returns the namespaces found, keyed by name.
        /// </summary>
        Dictionary<string, Namespace> GetInterfaces(string clientBase, string serviceContractsNamespace);

        /// <summary>
        /// Returns at once; namespaces found arrive through ProcessFinished, failures through its
        /// Error.
        /// </summary>
        void GetInterfacesAsync(string clientBase, string serviceContractsNamespace);
        void CancelGetInterfaces();
    }
}
