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
        /// Returns at once; namespaces found arrive through ProcessFinished, failures through its
        /// Error.
        /// </summary>
        void GetInterfacesAsync(string clientBase, string serviceContractsNamespace);
        void CancelGetInterfaces();
    }
}
