/*
 * Contract for view models that ask their view to close through an event.
 */
namespace WcfClientGenerator.UI.ViewModel
{
    using System;

    internal interface IRequestCloseViewModel
    {
        event EventHandler RequestClose;
    }
}
