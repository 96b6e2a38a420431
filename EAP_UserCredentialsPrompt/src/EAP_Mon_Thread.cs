using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace EAP_UserCredentialsPrompt
{
    public partial class Form1
    {
        /// <summary>
        /// Monitor of the requests from the EAP/IHV side. Protocol over named kernel objects
        /// (Module1): the requester writes an EAP_CRED_REQ into the mapping EAP_CRED_BUFFER and
        /// sets EAP_CRED_REQUEST_READY; the monitor shows the matching dialog modally on Form1's
        /// thread, writes the answer into the same block and sets EAP_CRED_ANSWER_READY.
        /// </summary>
        private partial class EAP_Mon_Thread
        {
            /** One instance of each dialog, shown again for every request of its kind */
            static Network_Authentication netAuth;
            static Password_Expiry pwdExpiry;
            static Select_Certificate selCert;
            static Verify_Certificate verifyCert;

            private delegate void ShowRequestDelegate(IntPtr request);

            public static unsafe void EAPCredMon_Thread()
            {
                IntPtr hRequest = Module1.CreateEvent(IntPtr.Zero, 0, 0, Module1.EAP_REQUEST_EVENT);
                IntPtr hAnswer = Module1.CreateEvent(IntPtr.Zero, 0, 0, Module1.EAP_ANSWER_EVENT);
                IntPtr hBuffer = Module1.CreateFileMapping(new IntPtr(-1), IntPtr.Zero, Module1.PAGE_READWRITE, 0, (uint)sizeof(EAP_CRED_REQ), Module1.EAP_BUFFER);
                EAP_CRED_REQ* pReq = null;

                if (hBuffer != IntPtr.Zero)
                    pReq = (EAP_CRED_REQ*)Module1.MapViewOfFile(hBuffer, Module1.FILE_MAP_ALL_ACCESS, 0, 0, UIntPtr.Zero);
                if ((hRequest == IntPtr.Zero) || (hAnswer == IntPtr.Zero) || (pReq == null))
                {
                    str = String.Format("EAP Monitor: cannot create the request objects!! Error: {0}\n", Marshal.GetLastWin32Error());
                    Debug.WriteLine(str);
                    return;
                }

                // Dialogs are shown on Form1's thread, which needs its handle for Invoke.
                while (!form.IsHandleCreated && !form.IsDisposed)
                    Thread.Sleep(100);

                // Waits a second at a time, so the thread ends once Form1 is gone.
                while (!form.IsDisposed)
                {
                    if (Module1.WaitForSingleObject(hRequest, 1000) != Module1.WAIT_OBJECT_0)
                        continue;
                    Debug.WriteLine(String.Format("EAP Monitor: request {0}\n", pReq->cmd));
                    try
                    {
                        form.Invoke(new ShowRequestDelegate(ShowRequest), new object[] { (IntPtr)pReq });
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("EAP Monitor: " + ex.Message);
                    }
                    Module1.SetEvent(hAnswer);
                }
            }

            /// <summary>
            /// Shows the dialog of one request and writes its answer. Cancel, Escape and the
            /// timeout answer empty strings / 0.
            /// </summary>
            private static unsafe void ShowRequest(IntPtr request)
            {
                EAP_CRED_REQ* pReq = (EAP_CRED_REQ*)request.ToPointer();
                pReq->result = 0;
                switch (pReq->cmd)
                {
                    case Module1.EAP_CMD_USER_PASSWORD:
                        if (netAuth == null)
                            netAuth = new Network_Authentication();
                        // Closing the window answers nothing, so they start empty.
                        netAuth.userStr = "";
                        netAuth.pwdStr = "";
                        netAuth.startTimer();
                        netAuth.ShowDialog();
                        netAuth.stopTimer();
                        PutString(pReq->userName, netAuth.userStr);
                        PutString(pReq->password, netAuth.pwdStr);
                        break;

                    case Module1.EAP_CMD_PASSWORD_EXPIRY:
                        if (pwdExpiry == null)
                            pwdExpiry = new Password_Expiry();
                        pwdExpiry.userName = new string(pReq->userName);
                        pwdExpiry.setUserName();
                        // The typed old password must match the one the EAP side holds.
                        pwdExpiry.oldPwdFromEAP = new string(pReq->password);
                        pwdExpiry.startTimer();
                        pwdExpiry.ShowDialog();
                        pwdExpiry.stopTimer();
                        PutString(pReq->newPassword, pwdExpiry.newPwdStr);
                        break;

                    case Module1.EAP_CMD_SELECT_CERT:
                        if (selCert == null)
                            selCert = new Select_Certificate();
                        selCert.clear_certlist();
                        selCert.clear_SelectedCertNo();
                        // The dialog reads the certificate details from its own copy of the list.
                        Select_Certificate.pSelCertCmd = (SEL_CERT_CMD*)Module1.malloc((UIntPtr)sizeof(SEL_CERT_CMD));
                        *Select_Certificate.pSelCertCmd = pReq->selCert;
                        for (int i = 0; i < pReq->selCert.numCerts && i < Module1.MAX_CERTS; i++)
                            selCert.add_certlist(new string(Select_Certificate.pSelCertCmd->certName + i * Module1.CERT_STR_LEN));
                        selCert.startTimer();
                        selCert.ShowDialog();
                        selCert.stopTimer();
                        pReq->result = selCert.get_SelectedCertNo();
                        selCert.free_certList();
                        Select_Certificate.pSelCertCmd = null;
                        break;

                    case Module1.EAP_CMD_VERIFY_CERT:
                        if (verifyCert == null)
                            verifyCert = new Verify_Certificate();
                        if (pReq->verifyType == Module1.VERIFY_SERVER_NAME)
                            verifyCert.add_verifyCertServerName_Info(new string(pReq->serverName));
                        else if (pReq->verifyType == Module1.VERIFY_CA)
                            verifyCert.add_verifyCertCAandServerName_Info(new string(pReq->caName), new string(pReq->serverName));
                        else
                            verifyCert.add_verifyCertCA_Info(new string(pReq->caName), new string(pReq->serverName));
                        verifyCert.startTimer();
                        verifyCert.ShowDialog();
                        verifyCert.stopTimer();
                        pReq->result = verifyCert.get_UserResponse();
                        break;
                }
            }

            private static unsafe void PutString(char* dst, string s)
            {
                int n = (s == null) ? 0 : Math.Min(s.Length, Module1.EAP_STR_LEN - 1);
                for (int i = 0; i < n; i++)
                    dst[i] = s[i];
                dst[n] = '\0';
            }
        }
    }
}
