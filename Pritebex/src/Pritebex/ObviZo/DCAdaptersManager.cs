/*
 * Exposes the wireless adapters that report DC support and republishes, as BroadcastEvent, the
 * adapter events that NativeWifi forwards to it. The parameterless constructor registers the
 * instance with NativeWifi, which keeps one manager per process, so a second such construction
 * throws DCException. The container constructor does not register. NativeWifi calls RaiseDCEvent
 * from the service's notification thread.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Pritebex.ObviZo
{
    public partial class DCAdaptersManager : System.ComponentModel.Component
    {
        /// <summary>
        /// Re-enumerates on every read, so each access returns a newly filtered array.
        /// </summary>
        public DCAdapter[] m_adapters { get { return FindAllSupportedAdapters(); } }
        private System.ComponentModel.Container components = null;
        public DCAdaptersManager(System.ComponentModel.IContainer container)
        {
            bool Succeeded = false;
            try
            {
                container.Add(this);
                InitializeComponent();
                Succeeded = true;
            }
            finally
            {
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        public DCAdaptersManager()
        {
            bool Succeeded = false;
            try
            {
                InitializeComponent();
                RegisterForWlanEvents();
                Succeeded = true;
            }
            finally
            {
                // A registration failure also lands here: the half-built component is disposed and
                // the DCException propagates to the caller.
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// The wireless interfaces of the WLAN service that are ready for use.
        /// </summary>
        public DCAdapter[] FindAllSupportedAdapters()
        {
            // Keeps only the entries whose supportDC is true; an empty enumeration gives an empty
            // array.
            return (Array.FindAll(WlanAdapter.EnumAdapters(), delegate (DCAdapter a) { return a.supportDC; }));
        }

        private void RegisterForWlanEvents()
        {
            // Returns false when another manager is already stored in NativeWifi.
            if (!NativeWifi.RegisterWlanEvents(this))
            {
                throw new DCException("Cannot regist for events, manager already exists!");
            }
        }

        public event DCEventHandler BroadcastEvent;
        public void RaiseDCEvent(System.Guid intf, DCEventType type, string description)
        {
            DCEventArgs e = new DCEventArgs(type, description);
            // Copying the delegate first means an unsubscribe on another thread after the null
            // check cannot make the call hit null. Subscribers receive only the type and
            // description; intf is not put into the arguments.
            DCEventHandler handler = BroadcastEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

}
