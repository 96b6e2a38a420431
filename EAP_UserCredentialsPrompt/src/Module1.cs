using System;
using System.Runtime.InteropServices;

namespace EAP_UserCredentialsPrompt
{
    /// <summary>
    /// Opaque window handle, used only as a pointer (HWND).
    /// </summary>
    public struct HWND__
    {
        public int unused;
    }

    /// <summary>
    /// Certificate list of a select-certificate request: numCerts entries, each string field
    /// CERT_STR_LEN characters (zero terminated) at index * CERT_STR_LEN, in list order.
    /// Select_Certificate keeps a malloc'ed copy in pSelCertCmd while it is shown and frees it
    /// with Module1.free.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public unsafe struct SEL_CERT_CMD
    {
        public int numCerts;
        public fixed char certName[Module1.MAX_CERTS * Module1.CERT_STR_LEN];
        public fixed char friendlyName[Module1.MAX_CERTS * Module1.CERT_STR_LEN];
        public fixed char issuer[Module1.MAX_CERTS * Module1.CERT_STR_LEN];
        public fixed char expirationDate[Module1.MAX_CERTS * Module1.CERT_STR_LEN];
    }

    /// <summary>
    /// Layout of the named mapping EAP_CRED_BUFFER shared with the EAP/IHV side: the requester
    /// fills the kind and inputs and sets EAP_CRED_REQUEST_READY; the monitor shows the dialog,
    /// writes the answer into the same block and sets EAP_CRED_ANSWER_READY. Strings are UTF-16,
    /// zero terminated, at most EAP_STR_LEN characters with the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public unsafe struct EAP_CRED_REQ
    {
        public int cmd;                                /** EAP_CMD_* */
        public int verifyType;                         /** verify: VERIFY_* */
        public int result;                             /** out: certificate number (0 none) / 1 accept, 0 reject */
        public fixed char userName[Module1.EAP_STR_LEN];   /** in: password expiry; out: user/password */
        public fixed char password[Module1.EAP_STR_LEN];   /** in: old password (expiry); out: password */
        public fixed char newPassword[Module1.EAP_STR_LEN];/** out: password expiry */
        public fixed char serverName[Module1.EAP_STR_LEN]; /** in: verify */
        public fixed char caName[Module1.EAP_STR_LEN];     /** in: verify */
        public SEL_CERT_CMD selCert;                   /** in: select certificate */
    }

    /// <summary>
    /// Native declarations and shared state of the EAP credential dialogs.
    /// </summary>
    public static class Module1
    {
        public const int MAX_CERTS = 8;
        public const int CERT_STR_LEN = 128;
        public const int EAP_STR_LEN = 256;

        /** Request kinds */
        public const int EAP_CMD_USER_PASSWORD = 1;
        public const int EAP_CMD_PASSWORD_EXPIRY = 2;
        public const int EAP_CMD_SELECT_CERT = 3;
        public const int EAP_CMD_VERIFY_CERT = 4;

        /** Verify kinds: what did not match */
        public const int VERIFY_SERVER_NAME = 1;
        public const int VERIFY_CA = 2;
        public const int VERIFY_CA_AND_SERVER_NAME = 3;

        /** Named kernel objects shared with the EAP/IHV side */
        public const string EAP_CREDENTIALS_EVENT = "EAP_CREDENTIALS_EVENT";   /** manual reset: set while a dialog is up */
        public const string EAP_REQUEST_EVENT = "EAP_CRED_REQUEST_READY";     /** auto reset: a request is in the buffer */
        public const string EAP_ANSWER_EVENT = "EAP_CRED_ANSWER_READY";       /** auto reset: the answer is in the buffer */
        public const string EAP_BUFFER = "EAP_CRED_BUFFER";                   /** mapping of one EAP_CRED_REQ */

        public const uint INFINITE = 0xFFFFFFFF;
        public const uint WAIT_OBJECT_0 = 0;
        public const uint PAGE_READWRITE = 0x04;
        public const uint FILE_MAP_ALL_ACCESS = 0xF001F;

        /** Credentials event handle, created by Form1.CreateCredentialsEvent */
        public static IntPtr hCredentialsEvent = IntPtr.Zero;

        [DllImport("kernel32.dll")]
        public static extern uint GetTickCount();

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, int bManualReset, int bInitialState, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int ResetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern unsafe void* MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, UIntPtr dwNumberOfBytesToMap);

        [DllImport("user32.dll")]
        public static extern unsafe HWND__* GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern unsafe uint GetWindowThreadProcessId(HWND__* hWnd, uint* lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern int AttachThreadInput(uint idAttach, uint idAttachTo, int fAttach);

        [DllImport("user32.dll")]
        public static extern unsafe int BringWindowToTop(HWND__* hWnd);

        [DllImport("user32.dll")]
        public static extern unsafe int ShowWindow(HWND__* hWnd, int nCmdShow);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void* malloc(UIntPtr size);

        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void free(void* memblock);
    }
}
