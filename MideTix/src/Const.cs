/// <summary>
/// Holds the launcher's fixed settings: install paths appended to the Program Files folder,
/// process, window and registry names, user32 entry points, and the retry limit and timings used by
/// Program.
/// </summary>
public static class Const
{
  public const string ProgramFiles = "ProgramFiles";
  public const string WCU_appname = "\\Honeywell\\WCU\\WCU.exe";
  public const int Enable = 1;
  public const string WCU_appArg = "launcher";
  
  public const string Logging_appname  = "\\Honeywell\\WCU\\Logging.exe";
  public const string Logging_process = "Logging";
  public const string WCU_dialog = "Wireless Configuration Utility";
  public const string WCU_process = "WCU";
  public const string WCU_Debug_reg_key = "SOFTWARE\\\\Pritebex\\\\WCU\\\\Debug";
  public const string DebugRegVal_LogDir= "LogDir";
  public const string DebugRegVal_Enable= "Enable";
  public const string DebugRegVal_Level="Level";
  public const string DLL_user32 = "user32.dll";
  public const string DLL_FindWindow = "FindWindow";
  public const string DLL_ShowWindow = "ShowWindow";

  /// <summary>
  /// Timings below are milliseconds: first timer check after 20 s, then every 10 s; Main sleeps 8 s
  /// per wait.
  /// </summary>
  public const int MaxRetries = 3;
  public const int TimerDelay = 20000;

  public const int TimerPeriodicity = 10000;

  public const int ThreadDelay = 8000;
}
