/*
 * Base for view models that raise PropertyChanged through the synchronization context captured at
 * construction, so handlers run on that context's thread when there is one.
 */
using System;
using System.Threading;
using System.ComponentModel;
namespace Addins.UI.ViewModel
{
    public abstract class BaseViewModel : MarshalByRefObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Captures the constructing thread's context, which may be null; with no context,
        /// notifications run directly on the caller's thread.
        /// </summary>
        public BaseViewModel() : this(SynchronizationContext.Current)
        {
        }

        protected SynchronizationContext synchronizationContext = null;

        public BaseViewModel(SynchronizationContext synchronizationContext)
        {
            this.synchronizationContext = synchronizationContext;
        }
        public virtual bool CanCopyPasteConfigurations { get => false; }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                if (synchronizationContext != null)
                {
                    // Send is synchronous, so NotifyPropertyChanged returns only after every
                    // handler has run.
                    synchronizationContext.Send(delegate
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                    }, null);
                }
                else
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
