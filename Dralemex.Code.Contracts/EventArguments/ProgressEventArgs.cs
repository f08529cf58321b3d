/*
 * Serializable event payload carrying one progress text message for inspection or generation.
 */
using System;
using Dralemex.Code.Model;

namespace Dralemex.Code.Contracts.EventArguments
{
    [Serializable]
    public class ProgressEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
