namespace DCAppUI
{
    using Pritebex.ObviZo;
    using System.Threading;

    /// <summary>
    /// Result of a callback executed.
    /// </summary>
    public enum CallbackReason
    {
        /// <summary>
        /// Executed successfully.
        /// </summary>
        Done,
        /// <summary>
        /// Execution failed.
        /// </summary>
        Failed,
        /// <summary>
        /// Timeout while waiting for device's async driver.
        ///  The device's async driver did not call us back within a
        ///  specific time
        /// </summary>
        Timeout
    }

    /// <summary>
    /// Delegator called when a command has finished.
    /// </summary>
    public delegate void ComandCallback(CommandDef cmd, CallbackReason reason);

    /// <summary>
    /// Indicates types of commands.
    /// </summary>
    public enum CommandDef
    {
        /// <summary>
        /// No command.
        /// </summary>
        None,
        /// <summary>
        /// Disconnect from currect network.
        /// </summary>
        Disconnect,
        /// <summary>
        /// Connect to specified network.
        /// </summary>
        Connect,
        /// <summary>
        /// Apply a profile to device.
        /// </summary>
        ApplyProfile,
        /// <summary>
        /// Turn on radio.
        /// </summary>
        TurnOnRadio,
        /// <summary>
        /// Turn off radio.
        /// </summary>
        TurnOffRadio,
        /// <summary>
        /// Reconnects after EAP authentication; it has no documentation comment of its own.
        /// </summary>
        EapReconnect
    }

    /// <summary>
    /// Indicates current state of comands.
    /// </summary>
    public enum CommandState
    {
        /// <summary>
        /// Not started
        /// </summary>
        StatePending,
        /// <summary>
        /// Processing
        /// </summary>
        StateStarted,
        /// <summary>
        /// Finished
        /// </summary>
        StateDone,
        /// <summary>
        /// Error occurred.
        /// </summary>
        StateFailed
    }

    /// <summary>
    /// State of current network connection.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Disconnecting from a network.
        /// </summary>
        Disconnecting,
        /// <summary>
        /// Disconnected.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Connecting to a network
        /// </summary>
        Connecting,
        /// <summary>
        /// Connected.
        /// </summary>
        Connected,
        /// <summary>
        /// Radio turned on.
        /// </summary>
        RadioOn,
        /// <summary>
        /// Radio turnedo off.
        /// </summary>
        RadioOff,
        /// <summary>
        /// Status is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// A state with no documentation comment of its own; it sits apart from the connection and
        /// radio states.
        /// </summary>
        Display
    }

    /// <summary>
    /// Delegator to handle event
    /// </summary>
    public delegate void APIEventCallBack(string msg);

    /// <summary>
    /// delegator
    /// </summary>
    public delegate void APIEvent(object sender, DCEventArgs e);

    /// <summary>
    /// Groups event sources by the part of the system they come from.
    /// </summary>
    public enum EventGroup
    {
        Connection,
        Adapter,
        Device,
        Radio,
        Profile,
        Others
    }

}
