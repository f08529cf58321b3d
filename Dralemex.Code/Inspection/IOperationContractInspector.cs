/*
 * Defines a disposable inspector that gathers namespaces asynchronously, reporting progress and
 * completion through events, with cancellation.
 */
using System;
using System.Collections.Generic;
using Dralemex.Code.EventArguments;
using Dralemex.Code.Model;

namespace Dralemex.Code.Inspection
{
	public interface IOperationContractInspector: IDisposable
	{
        event EventHandler<ProgressEventArgs> ProgressChanged;
        event EventHandler<ProgressResultEventArgs> ProcessFinished;

        IEnumerable<Namespace> Namespaces { get; }

		/// <summary>
		/// Returns nothing, so results arrive through ProcessFinished.
		/// </summary>
		void GetInterfacesAsync(string clientBase, string serviceContractsNamespace);
        void CancelGetInterfaces();
	}
}
