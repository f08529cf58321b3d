/*
 * Reports how a process ended: either a string-keyed set of namespaces or the exception that
 * stopped it, and its internal constructors let only this assembly create it.
 */
using System;
using System.Collections.Generic;
using Dralemex.Code.Model;
using Dralemex.Code.Inspection;

namespace Dralemex.Code.EventArguments
{
    public class ProgressResultEventArgs:EventArgs
    {
        /// <summary>
        /// Error is left null here, which marks success.
        /// </summary>
        internal ProgressResultEventArgs(Dictionary<string, Namespace> namespaces)
        {
            Namespaces = namespaces;
        }

        /// <summary>
        /// Namespaces stays null on this failure path.
        /// </summary>
        internal ProgressResultEventArgs(Exception error)
        {
            Error = error;
        }

        private Dictionary<string, Namespace> _namespaces;

        public Dictionary<string, Namespace> Namespaces
        {
            get { return _namespaces; }
            private set { _namespaces = value; }
        }

        private Exception _error;

        public Exception Error
        {
            get { return _error; }
            private set { _error = value; }
        }


    }
}
