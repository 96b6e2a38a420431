/*
 * Holds the process-wide WLAN client handle and routes service notifications to the registered
 * ObviZoVInterface adapters and to the single DCAdaptersManager. The static constructor opens the
 * handle and registers OnNotification. Notifications then flow from OnNotification to
 * DispatchNotification, which calls RaiseDCEvent to deliver events to adapters matched by
 * dcAdapterGuid and ReScanNetworks to make matching adapters scan again. Adapters join through
 * RegisterAdapterEvents and the manager through RegisterWlanEvents, and one Mutex guards all of
 * this shared static state. DCAdapter is a plain record of one adapter's name, GUID and
 * capabilities.
 */
using System;
using System.Runtime.InteropServices;
using Pritebex.ObviZo;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// Plain data holder produced by WlanAdapter.EnumAdapters; DCAdaptersManager filters on
    /// supportDC.
    /// </summary>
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
    /// Null until WlanOpenHandle succeeds and again after Cleanup; GetWlanHandle throws while it is
    /// null.
    /// </summary>
    private static unsafe void* m_hWlanClient;
    /// <summary>
    /// Number of filled slots in m_adapters; slots at or past this index are ignored by every loop.
    /// </summary>
    private static UInt32 m_numOfAdapters;
    /// <summary>
    /// Guards m_adapters, m_numOfAdapters and m_manager. A Mutex lets its owning thread acquire it
    /// again, and the hosted-network loop in DispatchNotification relies on this when it calls
    /// RaiseDCEvent while already holding it.
    /// </summary>
    private static System.Threading.Mutex m_mut;
    /// <summary>
    /// Starts with five slots and grows by five when full.
    /// </summary>
    private static ObviZoVInterface[] m_adapters;
    /// <summary>
    /// Set by the first successful RegisterWlanEvents call and not cleared anywhere in this class.
    /// </summary>
    private static DCAdaptersManager m_manager;

    [DllImport("wlanapi.dll")]
    private static extern unsafe uint WlanCloseHandle(void* hClientHandle, void* pReserved);

    // Kept in a static field so the callback outlives every native call that may invoke it.
    private static unsafe WlanApi.WLAN_NOTIFICATION_CALLBACK m_callback;

    /// <summary>
    /// Opens the process-wide client handle and registers for the service's notifications. When
    /// the open fails the handle stays null and GetWlanHandle throws.
    /// </summary>
    static unsafe NativeWifi()
    {
        m_hWlanClient = (void*)0;
        m_numOfAdapters = 0;
        m_mut = new System.Threading.Mutex();
        m_adapters = new ObviZoVInterface[5];

        void* hClient = (void*)0;
        uint negotiated = 0;
        uint prevSource = 0;
        // Zero is success. On any other result the handle stays null and neither the notification
        // registration nor the close hooks are set up.
        if (WlanApi.WlanOpenHandle(WlanApi.WLAN_CLIENT_VERSION, (void*)0, &negotiated, &hClient) == 0)
        {
            m_hWlanClient = hClient;
            m_callback = new WlanApi.WLAN_NOTIFICATION_CALLBACK(OnNotification);
            // Registers for the three sources DispatchNotification handles; the 1 asks the service
            // to suppress duplicate notifications.
            WlanApi.WlanRegisterNotification(m_hWlanClient,
                WlanApi.WLAN_NOTIFICATION_SOURCE_ACM | WlanApi.WLAN_NOTIFICATION_SOURCE_MSM | WlanApi.WLAN_NOTIFICATION_SOURCE_HNWK,
                1, m_callback, (void*)0, (void*)0, &prevSource);
            // The callback lives only as long as this application domain: close the handle (which
            // waits for a callback in progress) before the domain is unloaded or the process exits.
            EventHandler close = delegate { WlanCloseHandle(m_hWlanClient, (void*)0); };
            AppDomain.CurrentDomain.DomainUnload += close;
            AppDomain.CurrentDomain.ProcessExit += close;
        }
    }

    /// <summary>
    /// The callback the service calls on its own thread.
    /// </summary>
    private static unsafe void OnNotification(WlanApi.WLAN_NOTIFICATION_DATA* pData, void* pContext)
    {
        try
        {
            DispatchNotification(pData);
        }
        catch (Exception e)
        {
            // The service's thread called in: an exception must not travel back into it.
            System.Diagnostics.Trace.WriteLine("WLAN notification: " + e.Message);
        }
    }

    /// <summary>
    /// Turns a service notification into its DCEventType. Scans follow a disconnection and a radio
    /// change, so the network list is current again.
    /// </summary>
    private static unsafe void DispatchNotification(WlanApi.WLAN_NOTIFICATION_DATA* pData)
    {
        Guid intf = pData->InterfaceGuid;
        // Stays empty unless the ACM payload is present and large enough to hold a connection
        // record.
        String desc = "";

        if (pData->NotificationSource == WlanApi.WLAN_NOTIFICATION_SOURCE_ACM)
        {
            // The size check stops a short payload from being read as a connection record.
            if ((pData->pData != (void*)0) && (pData->dwDataSize >= (uint)sizeof(WlanApi.WLAN_CONNECTION_NOTIFICATION_DATA)))
            {
                desc = new String(((WlanApi.WLAN_CONNECTION_NOTIFICATION_DATA*)pData->pData)->strProfileName);
            }
            switch (pData->NotificationCode)
            {
                case WlanApi.wlan_notification_acm_scan_complete:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Scan_Complete, "Scan complete");
                    break;
                case WlanApi.wlan_notification_acm_scan_fail:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Auto_Scan_Fail, "Scan failed");
                    break;
                case WlanApi.wlan_notification_acm_connection_start:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Connection_Start, desc);
                    break;
                case WlanApi.wlan_notification_acm_connection_complete:
                    // A zero reason code counts as success; any other code reports a connection
                    // failure carrying the same profile name.
                    if (((WlanApi.WLAN_CONNECTION_NOTIFICATION_DATA*)pData->pData)->wlanReasonCode == 0)
                    {
                        RaiseDCEvent(intf, DCEventType.DC_Event_Connection_Complete, desc);
                    }
                    else
                    {
                        RaiseDCEvent(intf, DCEventType.DC_Event_Connection_Fail, desc);
                    }
                    break;
                case WlanApi.wlan_notification_acm_connection_attempt_fail:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Connection_Fail, desc);
                    break;
                case WlanApi.wlan_notification_acm_disconnected:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Disconnected, desc);
                    ReScanNetworks(intf);
                    break;
                case WlanApi.wlan_notification_acm_interface_removal:
                    RaiseDCEvent(intf, DCEventType.AdapterRemoved, "Adapter removed");
                    break;
            }
        }
        else if (pData->NotificationSource == WlanApi.WLAN_NOTIFICATION_SOURCE_MSM)
        {
            switch (pData->NotificationCode)
            {
                case WlanApi.wlan_notification_msm_radio_state_change:
                    RaiseDCEvent(intf, DCEventType.DC_Event_Radio_Change, "Radio state changed");
                    ReScanNetworks(intf);
                    break;
                case WlanApi.wlan_notification_msm_adapter_removal:
                    RaiseDCEvent(intf, DCEventType.AdapterRemoved, "Adapter removed");
                    break;
            }
        }
        else if (pData->NotificationSource == WlanApi.WLAN_NOTIFICATION_SOURCE_HNWK)
        {
            // Hosted network notifications name no interface: every registered adapter gets
            // them. A peer joins or leaves, the soft AP starts or stops, or its radio changes.
            DCEventType e = DCEventType.DC_Event_Radio_Change;
            uint* pState = (uint*)pData->pData;
            if ((pData->NotificationCode == WlanApi.wlan_hosted_network_peer_state_change) && (pState != (uint*)0))
            {
                // WLAN_HOSTED_NETWORK_DATA_PEER_STATE_CHANGE: OldState, NewState (MAC, auth state).
                e = (pState[5] != 0) ? DCEventType.DC_Event_Device_Connected : DCEventType.DC_Event_Device_Disconnected;
            }
            else if ((pData->NotificationCode == WlanApi.wlan_hosted_network_state_change) && (pState != (uint*)0))
            {
                // WLAN_HOSTED_NETWORK_STATE_CHANGE: OldState, NewState, reason.
                e = (pState[1] == WlanApi.wlan_hosted_network_active) ? DCEventType.DC_Event_Connection_Complete : DCEventType.DC_Event_Disconnected;
            }
            m_mut.WaitOne();
            // Each registered adapter is passed its own GUID, so RaiseDCEvent delivers the event
            // to that adapter and, when the type qualifies, also forwards it to the manager once
            // per adapter.
            for (UInt32 i = 0; i < m_numOfAdapters; i++)
            {
                RaiseDCEvent(m_adapters[i].dcAdapterGuid, e, "Hosted network");
            }
            m_mut.ReleaseMutex();
        }
    }

    /// <summary>
    /// Closes the handle and nulls it, so later GetWlanHandle calls throw.
    /// </summary>
    private unsafe void Cleanup()
    {
        if ((void*)0 != m_hWlanClient)
        {
            WlanCloseHandle(m_hWlanClient, (void*)0);
        }

        m_hWlanClient = (void*)0;
    }

    /// <summary>
    /// Hands the open client handle to callers; a failed open or a prior Cleanup makes it throw
    /// DCException instead.
    /// </summary>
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
    /// Appends without checking for duplicates, so an adapter registered twice receives each event
    /// twice.
    /// </summary>
    public static void RegisterAdapterEvents(ObviZoVInterface adapter)
    {
        m_mut.WaitOne();
        // Example: with five slots filled, the sixth registration grows the array to ten before
        // storing at index five.
        if ((UInt32)m_adapters.Length == m_numOfAdapters)
        {
            Array.Resize<ObviZoVInterface>(ref m_adapters, m_adapters.Length + 5);
        }

        m_adapters[m_numOfAdapters] = adapter;
        m_numOfAdapters++;
        m_mut.ReleaseMutex();
    }

    /// <summary>
    /// Returns true only for the first manager; later calls leave the stored manager in place and
    /// return false.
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
    /// Delivers the event to every registered adapter whose GUID equals intf, skipping scan-fail
    /// events for adapters in DC_Host mode. It then forwards the event to the manager when its
    /// numeric value is above 0x190. Handlers run while m_mut is held, so another thread calling
    /// RegisterAdapterEvents or RaiseDCEvent waits until they return.
    /// </summary>
    public static void RaiseDCEvent(Guid intf, DCEventType e, String desc)
    {
        UInt32 i;

        m_mut.WaitOne();
        for (i = 0; i < m_numOfAdapters; i++)
        {
            if (m_adapters[i].dcAdapterGuid == intf)
            {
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
    /// Runs ScanNetwork on each registered adapter that matches intf while holding m_mut.
    /// ScanNetwork itself returns early when the first radio's software switch is off.
    /// </summary>
    public static void ReScanNetworks(Guid intf)
    {
        UInt32 i;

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
    /// Only the disposing path does anything: it calls Cleanup.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
        if (disposing)
        {
            Cleanup();
        }
    }

    /// <summary>
    /// The handle is static, so disposing any one instance closes it for the whole process, after
    /// which GetWlanHandle throws.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
