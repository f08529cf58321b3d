/*
 * Base for view models that raise property change notifications, passed through a synchronization
 * context captured at construction so that handlers run on that context's thread.
 */
namespace WcfClientGenerator.UI.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Threading;

    public abstract class BaseViewModel : MarshalByRefObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected SynchronizationContext synchronizationContext = null;

        /// <summary>
        /// Captures the context of the constructing thread; this may be null off a UI thread, and
        /// notifications are then raised directly.
        /// </summary>
        public BaseViewModel()
            :this(SynchronizationContext.Current)
        {

        }

        public BaseViewModel(SynchronizationContext synchronizationContext)
        {
            this.synchronizationContext = synchronizationContext;
        }

        public virtual bool CanCopyPasteConfigurations
        {
            get { return false; }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                if (synchronizationContext != null)
                {
                    // Send blocks until the handler finishes on the context's thread.
                    synchronizationContext.Send(delegate { this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }, null);
                }
                else
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
