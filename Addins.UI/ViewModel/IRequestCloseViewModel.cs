/*
 * WindowBaseView subscribes to RequestClose and force-closes its window when it fires.
 */
using System;
namespace Addins.UI.ViewModel
{
    public interface IRequestCloseViewModel
    {
        event EventHandler RequestClose;
    }
}
