using System;
using System.Runtime.InteropServices;
using Pritebex.ObviZo;

namespace Pritebex.ObviZo
{
    public class DCAdapter
    {
        public String name;
        public Guid guid;
        public Boolean vInterface;
        public Boolean supportDC;
        public DCMode type;
    }
}

internal class NativeWifi: IDisposable
{
    /// <summary>
    /// Process-wide state shared by all adapters and the manager, guarded by m_mut.
    /// </summary>
    private static unsafe void* m_hWlanClient;
    private static UInt32 m_numOfAdapters;
    private static System.Threading.Mutex m_mut;
    private static ObviZoVInterface[] m_adapters;
    private static DCAdaptersManager m_manager;

    [DllImport("wlanapi.dll")]
    private static extern unsafe uint WlanCloseHandle(void* hClientHandle, void* pReserved);

    static unsafe NativeWifi()
    {
        m_hWlanClient = (void*)0;
        m_numOfAdapters = 0;
        m_mut = new System.Threading.Mutex();
    }

    /// <summary>
    /// Closes the shared client handle at most once and leaves it null, so later GetWlanHandle
    /// calls throw.
    /// </summary>
    private unsafe void Cleanup()
    {
        if ((void*)0 != m_hWlanClient)
        {
            WlanCloseHandle(m_hWlanClient, (void*)0);
        }

        m_hWlanClient = (void*)0;
    }

    public static unsafe void* GetWlanHandle()
    {
        void* ret = (void*)0;
        if ((void*)0 != m_hWlanClient)
        {
            ret = m_hWlanClient;
        }
        else
        {
            throw (new DCException("Cannot init wlanapi handle."));
        }

        return ret;
    }

    /// <summary>
    /// Grows the registry five slots at a time. Adapters are never removed, so every opened adapter
    /// keeps receiving events.
    /// </summary>
    public static void RegisterAdapterEvents(ObviZoVInterface adapter)
    {
        m_mut.WaitOne();
        if ((UInt32)m_adapters.Length == m_numOfAdapters)
        {
            Array.Resize<ObviZoVInterface>(ref m_adapters, m_adapters.Length + 5);
        }

        m_adapters[m_numOfAdapters] = adapter;
        m_numOfAdapters++;
        m_mut.ReleaseMutex();
    }

    /// <summary>
    /// Returns false when a manager is already registered. The first manager is never replaced.
    /// </summary>
    public static Boolean RegisterWlanEvents(DCAdaptersManager manager)
    {
        Boolean bRet = false;

        m_mut.WaitOne();
        if (m_manager == null)
        {
            m_manager = manager;
            bRet = true;
        }
        m_mut.ReleaseMutex();

        return bRet;
    }

    /// <summary>
    /// Dispatches to every registered adapter whose GUID equals intf, then passes event codes above
    /// 0x190 to the manager. The mutex is held while handlers run, so a handler that registers from
    /// another thread blocks until the dispatch finishes.
    /// </summary>
    public static void RaiseDCEvent(Guid intf, DCEventType e, String desc)
    {
        UInt32 i;

        DCEventArgs tmpE = new DCEventArgs(e, desc);
        m_mut.WaitOne();
        for (i = 0; i < m_numOfAdapters; i++)
        {
            if (m_adapters[i].dcAdapterGuid == intf)
            {
                // Host-mode adapters do not receive auto-scan-fail events.
                if (m_adapters[i].mode == DCMode.DC_Host && e == DCEventType.DC_Event_Auto_Scan_Fail)
                {
                    continue; // no need to notify scan fail event to host...
                }
                m_adapters[i].RaiseDCEvent(e, desc);
            }
        }

        if (m_manager != null)
        {
            if ((int)e > 0x190)
            {
                m_manager.RaiseDCEvent(intf, e, desc);
            }
        }
        m_mut.ReleaseMutex();
    }

    /// <summary>
    /// Scans every registered adapter matching intf while the mutex is held.
    /// </summary>
    public static void ReScanNetworks(Guid intf)
    {
        UInt32 i;
        UInt32 ret = 0;

        m_mut.WaitOne();
        for (i = 0; i < m_numOfAdapters; i++)
        {
            if (m_adapters[i].dcAdapterGuid == intf)
            {
                m_adapters[i].ScanNetwork();
            }
        }
        m_mut.ReleaseMutex();
    }

    #region IDisposable Members

    /// <summary>
    /// Only an explicit Dispose closes the native handle; the finalizer path does nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
        if (disposing)
        {
            Cleanup();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
