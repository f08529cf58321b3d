/*
 * Carries one text message describing progress, passed to ProgressChanged event handlers.
 */
using System;

namespace Dralemex.Code.EventArguments
{
    public class ProgressEventArgs:EventArgs 
    {
        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

    }
}
