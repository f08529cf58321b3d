/*
 * Ends a contract inspection with either the found namespaces keyed by name or the error.
 */
using System;
using System.Collections.Generic;
using Dralemex.Code.Model;

namespace Dralemex.Code.Contracts.EventArguments
{
    [Serializable]
    public class ProgressResultEventArgs: EventArgs
    {
        public ProgressResultEventArgs(Dictionary<string, Namespace> namespaces)
        {
            Namespaces = namespaces;
        }

        /// <summary>
        /// Each constructor fills only one property, and private setters leave the other null for
        /// the object's life.
        /// </summary>
        public ProgressResultEventArgs(Exception error)
        {
            Error = error;
        }

        public Dictionary<string,Namespace> Namespaces { get; private set; }
        public Exception Error { get; private set; }
    }
}
