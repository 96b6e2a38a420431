/// <summary>
/// Holds constant tables: EAP method type numbers, numeric authentication IDs, and the strings for
/// program paths, process and window names, and a debug registry key with its value names.
/// </summary>
public static class EAP
{
    public const int TLS = 13;
    public const int LEAP = 17;
    public const int TTLS = 21;
    public const int PEAP = 25;
    public const int MSCHAPv2 = 26;
    public const int FAST = 43;
}

public static class AUTH_IDS
{
    public const int MSFT = 0;
    public const int IGX = 32;
    public const int CISCO = 9;
};

/// <summary>
/// In each _appname path the file name, without ".exe", matches its _process name, so both name the
/// same program.
/// </summary>
public static class Const
{
    public const string ProgramFiles = "ProgramFiles";
    public const string Logging_appname = "\\Honeywell\\WCU\\Logging.exe";
    public const string Logging_process = "Logging";
    public const string EapUserCredential_appname = "\\Honeywell\\WCU\\EAP_UserCredentialsPrompt.exe";
    public const string EapUserCredential_process = "EAP_UserCredentialsPrompt";
    public const string EapUserCredential_dialog = "Honeywell Network Authentication";
    public const string HWC_process = "Honeywell_Wireless_Utility";    // HONEYWELL WCUTILITY
    public const string AwiCICS_process = "AWiCICS";
    public const string WCU_dialog = "Wireless Configuration Utility";     // WCUTILITY
    public const string WCU_process = "WCU";     // WCUTILITY
    /// <summary>
    /// The escaped backslashes put two backslash characters between each key part in the actual
    /// string.
    /// </summary>
    public const string WCU_Debug_reg_key = "SOFTWARE\\\\Pritebex\\\\WCU\\\\Debug";

    public const string DebugRegVal_LogDir = "LogDir";
    public const string DebugRegVal_Enable = "Enable";
    public const string DebugRegVal_Level = "Level";
}
