/*
 * Web view that carries a PayGatewayDetails object and one string callback: RegisterAction
 * replaces any earlier callback, and InvokeAction forwards data only when both the callback and
 * the data are non-null.
 */
using System;
using BraroDex.Models;
using Xamarin.Forms;

namespace BraroDex.NativeControls
{
    public class HybridWebView : WebView
    {
        private Action<string> action;

        public PayGatewayDetails objPayGatewayDetails { get; set; }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void InvokeAction(string data)
        {
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
