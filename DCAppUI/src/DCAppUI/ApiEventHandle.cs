using System;
using Pritebex.ObviZo;

namespace DCAppUI
{
    /// <summary>
    /// A connection or radio state change as the status panels queue it: the state, the message
    /// shown for it and an optional callback that CommandController.LookupCmdState runs with the
    /// profile name.
    /// </summary>
    public class StateEvent
    {
        public ConnectionState _state = ConnectionState.Unknown;
        public string _msg = "";
        public APIEventCallBack _callback = null;
    }

    /// <summary>
    /// Turns the adapter's events and connection status into what the views use: the group of an
    /// event and the state event (state and message) for the status panels.
    /// </summary>
    public class ApiEventHandle
    {
        /// <summary>
        /// The part of the system an event comes from; scan results and anything else are Others.
        /// </summary>
        public static EventGroup GetEvenGroup(DCEventArgs e)
        {
            switch (e.type)
            {
                case DCEventType.DC_Event_Connection_Start:
                case DCEventType.DC_Event_Connection_Complete:
                case DCEventType.DC_Event_Connection_Fail:
                case DCEventType.DC_Event_Disconnected:
                    return EventGroup.Connection;
                case DCEventType.DC_Event_Adapter_Arrival:
                case DCEventType.AdapterRemoved:
                    return EventGroup.Adapter;
                case DCEventType.DC_Event_Device_Connected:
                case DCEventType.DC_Event_Device_Disconnected:
                    return EventGroup.Device;
                case DCEventType.DC_Event_Radio_Change:
                    return EventGroup.Radio;
                case DCEventType.DC_Event_Profile_Change:
                    return EventGroup.Profile;
                default:
                    return EventGroup.Others;
            }
        }

        /// <summary>
        /// The state event for a connection event; the event's description (the network) fills the
        /// message. Any other event gives Unknown, which the status panels drop.
        /// </summary>
        public static StateEvent ConnectionStateFromEvent(DCEventArgs e)
        {
            StateEvent eve = new StateEvent();
            switch (e.type)
            {
                case DCEventType.DC_Event_Connection_Start:
                    eve._state = ConnectionState.Connecting;
                    eve._msg = String.Format(DcMainRes._strAssociating, e.description);
                    break;
                case DCEventType.DC_Event_Connection_Complete:
                    eve._state = ConnectionState.Connected;
                    eve._msg = String.Format(DcMainRes._strConnected, e.description);
                    break;
                case DCEventType.DC_Event_Connection_Fail:
                case DCEventType.DC_Event_Disconnected:
                    eve._state = ConnectionState.Disconnected;
                    eve._msg = GetConnectStatusName(DCConnectionStatus.DC_Disconnected);
                    break;
                case DCEventType.DC_Event_Radio_Change:
                    // The event does not say which way the radio went, so it is asked for.
                    if (DCApiHelper.CreateObject().QuerySWRadioState() == DCRadioState.DC_Radio_Off)
                    {
                        eve._state = ConnectionState.RadioOff;
                        eve._msg = DcMainRes._strlRadioOff;
                    }
                    else
                    {
                        eve._state = ConnectionState.RadioOn;
                        eve._msg = DcMainRes._strlRadioOn;
                    }
                    break;
                default:
                    eve._state = ConnectionState.Unknown;
                    eve._msg = e.description;
                    break;
            }
            return eve;
        }

        /// <summary>
        /// The state event for a status read from the adapter.
        /// </summary>
        public static StateEvent ConnectionStatusToEven(DCConnectionStatus status)
        {
            StateEvent eve = new StateEvent();
            switch (status)
            {
                case DCConnectionStatus.DC_Connected:
                    eve._state = ConnectionState.Connected;
                    eve._msg = GetConnectStatusName(status);
                    break;
                case DCConnectionStatus.DC_Associating:
                case DCConnectionStatus.DC_Authenticating:
                    eve._state = ConnectionState.Connecting;
                    eve._msg = GetConnectStatusName(status);
                    break;
                case DCConnectionStatus.DC_Disconnected:
                    eve._state = ConnectionState.Disconnected;
                    eve._msg = GetConnectStatusName(status);
                    break;
                default:
                    eve._state = ConnectionState.Unknown;
                    eve._msg = DcMainRes._strUnknown;
                    break;
            }
            return eve;
        }

        /// <summary>
        /// The name of a status for the trace and the panels, from the status names of DcMainRes
        /// (Idle|Associating|Authenticating|Associated|Connected|Disconnecting|Disconnected).
        /// </summary>
        public static string GetConnectStatusName(DCConnectionStatus status)
        {
            String[] names = DcMainRes._lstrConnectionStatus.Split('|');
            switch (status)
            {
                case DCConnectionStatus.DC_Connected:
                    return names[4];
                case DCConnectionStatus.DC_Disconnected:
                    return names[6];
                case DCConnectionStatus.DC_Associating:
                    return names[1];
                case DCConnectionStatus.DC_Authenticating:
                    return names[2];
                default:
                    return DcMainRes._strUnknown;
            }
        }
    }
}
