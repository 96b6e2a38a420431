/*
 * Shows the status of a hosted access point in a user control: machine name, IP address, BSSID,
 * SSID, band, channel, adapter name and radio state, all read from the parent's Api. Connection
 * state events arrive through PostConnetionStatusChangeEvent, go into a queue, and
 * ProcessConnectionStatusChangeEvent takes them out one per pass, with timerControl pacing the
 * passes so each state stays on screen for at least 200 ms. Each event's message goes to
 * lblConnectoinMsg. Every 5 s, timerMsg clears that message once the state is Connected or
 * Disconnected, and otherwise polls the status again. No event is processed until the Load handler
 * sets _bPageLoaded, and the radio button toggles the software radio through the command
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Pritebex.ObviZo;

using DCAppUI.Properties;

namespace DCAppUI.AAPCUVista
{
    public partial class UserCntlApStatus : UserControl
    {
        /// <summary>
        /// Minimum gap between processing two queued state events, so a quick run of states such as
        /// Connecting then Connected can still be seen.
        /// </summary>
        const int _minMSecStateDisplay = 200; // 0.2 second
        /// <summary>
        /// How long a message stays in lblConnectoinMsg before timerMsg clears it or polls the
        /// status again.
        /// </summary>
        const int _maxMSecMsgDispay = 5000; // 5 second

        /// <summary>
        /// Time the last queued event was processed; ProcessConnectionStatusChangeEvent measures
        /// the 200 ms gap from here.
        /// </summary>
        DateTime _lastConnectionStateUpdate = DateTime.Now;
        /// <summary>
        /// Time the message label was last set; UpdateMsg uses it to tell a real 5 s expiry from an
        /// early timer tick.
        /// </summary>
        DateTime _lastMsgUpdate = DateTime.Now;

        public UserCntlApStatus(UserCtrlAapcuMain parent)
        {
            InitializeComponent();
            // The parent supplies Api, so every Api call in this class goes through _parent and
            // needs it to be non-null.
            _parent = parent;
        }

        /// <summary>
        /// Changes only to Connected, Connecting, Disconnected or Disconnecting; it stays Unknown
        /// until the first such event is processed.
        /// </summary>
        private ConnectionState _currentState = ConnectionState.Unknown;
        private UserCtrlAapcuMain _parent;
        /// <summary>
        /// Events posted before Load stay queued; Load sets this flag and then posts a fresh
        /// status, which starts draining the queue.
        /// </summary>
        private bool _bPageLoaded = false;
        /// <summary>
        /// First-in, first-out: events are appended at the end and taken from index 0.
        /// </summary>
        private List<StateEvent> _stateChangeEventQueue = new List<StateEvent>();
        private DCHostProfile _profile;

        public ConnectionState GetCurrentState()
        {
            return _currentState;
        }

        private DCApiHelper Api
        {
            get { return _parent.Api; }
        }

        private void UpdateConnectionStatus()
        {
            // Polls the current status and turns it into an event, so a poll and a pushed callback
            // take the same path.
            DCConnectionStatus status = Api.connectionStatus;
            StateEvent stateEvent = ApiEventHandle.ConnectionStatusToEven(status);
            PostConnetionStatusChangeEvent(stateEvent);
        }
        // Callback to the UI from another thread. 
        // It is possible that this call back will happen between when the user press the cancel before timer onconnecting
        // expires.
        public void PostConnetionStatusChangeEvent(StateEvent eve)
        {
            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "Post state event:" + eve._state + " " + eve._msg);
            // Unknown events are dropped before queuing, so _currentState can never be set back to
            // Unknown.
            if (eve._state == ConnectionState.Unknown)
                return;
            _stateChangeEventQueue.Add(eve);
            ProcessConnectionStatusChangeEvent();
            // Labels are refreshed on every post, even when the event itself is only queued and
            // waits for the timer.
            UpdateData();
        }

        private void ProcessConnectionStatusChangeEvent()
        {
            // When nothing is queued or the control is not loaded, the call returns without
            // re-arming timerControl, so the timer chain stops until the next post.
            if (_stateChangeEventQueue.Count == 0 || !_bPageLoaded)
                return;

            TimeSpan ts = DateTime.Now - _lastConnectionStateUpdate;
            // Too soon after the last event: the timer is armed for the remainder. For example, 50
            // ms after the last event it waits 150 ms, and the tick calls this method again.
            if (ts.TotalMilliseconds < _minMSecStateDisplay)
            {
                SetTimer(_minMSecStateDisplay - (int)ts.TotalMilliseconds);
                return;
            }
            _lastConnectionStateUpdate = DateTime.Now;

            StateEvent eve = _stateChangeEventQueue[0];
            _stateChangeEventQueue.RemoveAt(0);

            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "process status event:" + eve._state + " " + eve._msg);

            // Re-arms for the next queued event. The tick comes 10 ms later, finds only 10 ms
            // gone, and waits another 190 ms, so later events come out about 200 ms apart.
            SetTimer(10); // do it at the next time cycle. allow Api to comple pending operation.
            
            // Display events only show their message; they change no state and are not passed to
            // the command controller.
            if (eve._state == ConnectionState.Display)
            {
                UpdateMsg(eve._msg, false);
                return;
            }
            UpdateMsg(eve._msg, false);

            if (eve._state == ConnectionState.Connected ||
                eve._state == ConnectionState.Connecting ||
                eve._state == ConnectionState.Disconnected ||
                eve._state == ConnectionState.Disconnecting)
                _currentState = eve._state;

            SetStateDisplay(_currentState);
            // Every processed event that is not a Display event goes to the command controller,
            // including states that did not change _currentState.
            Api.CommandController.LookupCmdState(eve);
        }

        private void UpdateMsg(string msg, bool timer)
        {
            // When called directly, the message is shown and the 5 s countdown restarts from now.
            if (!timer)
            {
                lblConnectoinMsg.Text = msg;
                _lastMsgUpdate = DateTime.Now;
                timerMsg.Stop();
                timerMsg.Interval = _maxMSecMsgDispay;
                timerMsg.Start();
                return;
            }

            timerMsg.Stop();
            TimeSpan ts = DateTime.Now - _lastMsgUpdate;
            // An early tick, for instance after a newer message: 3200 ms after the last message
            // the timer is re-armed for 1800 ms.
            if (ts.TotalMilliseconds < _maxMSecMsgDispay)
            {
                timerMsg.Interval = _maxMSecMsgDispay - (int)ts.TotalMilliseconds ;
                timerMsg.Start();
                return;
            }
            // In a settled state the message is simply cleared and timerMsg is left stopped.
            if (_currentState == ConnectionState.Connected || _currentState == ConnectionState.Disconnected)
            {
                lblConnectoinMsg.Text = "";
                return;
            }
            // this is a safe. event to see if pritebex signal service is failed.
            UpdateConnectionStatus();
            timerMsg.Interval = _maxMSecMsgDispay;
            timerMsg.Start();
        }

        private void SetStateDisplay(ConnectionState state)
        {
            if (state == ConnectionState.Disconnected)
            {
                return;
            }
            if (state == ConnectionState.Connecting)
            {
                return;
            }
            if (state == ConnectionState.Disconnecting)
            {
                return;
            }
            return;
        }

        public void UpdateData()
        {
            // Stays null for band and channel pairs that have no resource string below, so that
            // channel label then gets null text.
            String channelText = null;
            lblMachineName.Text = DCUIHelper.GetComputerName(); 
            lblAddress.Text =  Api.GetIPAddress();

            strBSSID.Text = Api.currentBSSID;
            // With no host profile, the SSID, mode and channel labels keep whatever they showed
            // before.
            _profile = Api.GetFirstHostProfile();  
            if(_profile != null)
            {                
                strSSID.Text = _profile.ssid;
                // For A, B, G and N the channel number is shown as is; GO and NG map only the
                // listed channels to resource strings. A band not listed here leaves the mode and
                // channel labels unchanged.
                switch (_profile.hostapBand)
                {
                    case DCAPWirelessBand.WIRELESS_BAND_A:
                        strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_A);
                        strChannel.Text = _profile.hostChannel.ToString();
                        break;
                    case DCAPWirelessBand.WIRELESS_BAND_B:
                        strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_B);
                        strChannel.Text = _profile.hostChannel.ToString();
                        break;
                    case DCAPWirelessBand.WIRELESS_BAND_G:
                        strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_G);
                        strChannel.Text = _profile.hostChannel.ToString();
                        break;
                    case DCAPWirelessBand.WIRELESS_BAND_GO:
                        strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_GO);
                        switch (_profile.hostChannel) 
                        {
                            case 38: channelText = DcMainRes._strAPNAChannel38; break;
                            case 46: channelText = DcMainRes._strAPNAChannel46; break;
                            case 151: channelText = DcMainRes._strAPNAChannel151; break;
                            case 159: channelText = DcMainRes._strAPNAChannel159; break;
                        }
                        strChannel.Text = channelText;
                        break;
                    case DCAPWirelessBand.WIRELESS_BAND_N:
                        strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_N);
                        strChannel.Text = _profile.hostChannel.ToString();
                        break;       
                    case DCAPWirelessBand.WIRELESS_BAND_NG:
                        {
                            strWirelessMode.Text = DCUIHelper.GetStringAPBandName(DCAPWirelessBand.WIRELESS_BAND_NG);
                            switch (_profile.hostChannel)
                            {
                                case 3: channelText = DcMainRes._strAPNGChannel3; break;
                                case 4: channelText = DcMainRes._strAPNGChannel4; break;
                                case 5: channelText = DcMainRes._strAPNGChannel5; break;
                                case 6: channelText = DcMainRes._strAPNGChannel6; break;
                                case 7: channelText = DcMainRes._strAPNGChannel7; break;
                                case 8: channelText = DcMainRes._strAPNGChannel8; break;
                                case 9: channelText = DcMainRes._strAPNGChannel9; break;
                            }
                            strChannel.Text = channelText;
                            break;
                        }
                }                
            }

            DCSignalStrength level = Api.currentSignal.strength;
            if (level < DCSignalStrength.None)
        	{
        		level = DCSignalStrength.None;
        	}
            if (level > DCSignalStrength.NUM_SIGNAL_STRENGTH - 1 ) 
            {
        		level = DCSignalStrength.NUM_SIGNAL_STRENGTH - 1;
        	} 
            lblAdapterName.Text = Api.dcAdapterName;
        }

        private void button2_Click(object sender, EventArgs e)
        {
             // Shows the statistics form modally; it is disposed when it closes.
             using (FrmAPStatistics frmAPStatistics = new FrmAPStatistics(_parent))
                 frmAPStatistics.ShowDialog();
        }
 
        private void UserCntlConnStatus_Load(object sender, EventArgs e)
        {
            // Replaces the designer logo with whatever CustomizeLib returns for it.
            picCompanyLogo.Image = GarlaDor.CustomizeLib.GetLogo(picCompanyLogo.Image);

            btnRadio.Image = imageListRadio.Images[(int) WifiRadioState.On];
            SetRadioButton();
            lblConnectoinMsg.Text = "";

            ((Bitmap)pictureBoxLapTop.Image).MakeTransparent(Color.White);

            // Set before UpdateConnectionStatus so that the event it posts, and any events queued
            // earlier, can be processed right away.
            _bPageLoaded = true;
            UpdateData();
            UpdateConnectionStatus();
            // The timers start only after the first status pass has run.
            timerControl.Enabled = true;
            timerMsg.Enabled = true;
        }

        public void SetRadioButton()
        {
            // Both states are queried fresh before they are read, so the button reflects the
            // current state and not cached values.
            Api.QuerySWRadioState();
            Api.QueryHWRadioState();
            DCRadioState swState = Api.GetSWRadioState();
            DCRadioState hwState = Api.GetHWRadioState();

            // The image shows the radio as off if either switch is off.
            if (hwState == DCRadioState.DC_Radio_Off 
            	|| swState == DCRadioState.DC_Radio_Off)
            {
            	btnRadio.Image = imageListRadio.Images[(int)WifiRadioState.Off];
            }
            else
            {
            	btnRadio.Image = imageListRadio.Images[(int)WifiRadioState.On];
            }           
            
            if (hwState == DCRadioState.DC_Radio_Off 
            	&& swState == DCRadioState.DC_Radio_Off)
                txtRadioState.Text = DcMainRes._strRadioStatusHSWOff;
            else if (hwState == DCRadioState.DC_Radio_Off 
            	&& swState != DCRadioState.DC_Radio_Off)
                txtRadioState.Text = DcMainRes._strRadioStatusHWOff;
            else if (hwState != DCRadioState.DC_Radio_Off 
            	&& swState == DCRadioState.DC_Radio_Off)
                txtRadioState.Text = DcMainRes._strRadioStatusSWOff;
            else
                txtRadioState.Text = "";

            // While the hardware switch is off the button is disabled, which matches
            // PushRadioButton issuing commands only when the hardware is on.
            if (hwState == DCRadioState.DC_Radio_Off)
            {
                btnRadio.Enabled = false;
            }
            else
            {
                btnRadio.Enabled = true;
            }
        }

        /// <summary>
        /// Called by the command controller when a radio on or off command ends; it re-enables the
        /// button that PushRadioButton disabled, unless the hardware is off.
        /// </summary>
        public void RadioStateChangeCommandCallBack(CommandDef cmd, CallbackReason rs)
        {
            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.WRN, "Failed to change the radio state:" + rs);
            // An error box is shown only for Timeout or Failed; the trace above is written for
            // every reason.
            if (rs == CallbackReason.Timeout || rs == CallbackReason.Failed)
            {
                MessageBox.Show(DcError._strErrFailedToChangeRadioState, DcError._strErrTitle);
            }

            SetRadioButton();
            _parent.UpdatePage();
            // Once both radio states are on again, the soft AP is restarted.
            if (Api.GetSWRadioState() !=  DCRadioState.DC_Radio_Off &&
                Api.GetHWRadioState() !=  DCRadioState.DC_Radio_Off)
                Api.StartSoftAp();
        }

        private void PushRadioButton()
        {
            bool ret = false;
            // Toggles only the software radio. With the hardware off, neither branch runs, ret
            // stays false and nothing changes.
            if (Api.GetSWRadioState() == DCRadioState.DC_Radio_Off &&
                Api.GetHWRadioState() == DCRadioState.DC_Radio_On)
            {
                ret = Api.CommandController.StartRadioOnCommand(new ComandCallback(RadioStateChangeCommandCallBack)); 
            }
            else if (Api.GetSWRadioState() == DCRadioState.DC_Radio_On &&
                     Api.GetHWRadioState() == DCRadioState.DC_Radio_On)
            {
                ret = Api.CommandController.StartRadioOffCommand(new ComandCallback(RadioStateChangeCommandCallBack));
            }
            if (ret)
            {
                SetRadioButton();
                // Disabled after SetRadioButton, which would otherwise enable it again, so the
                // user cannot send a second command before the callback arrives.
                btnRadio.Enabled = false;
            }
        }

        private void btnRadio_Click(object sender, EventArgs e)
        {
            PushRadioButton();
        }

        private void SetTimer(int msec)
        {
            // Stopped first so the new interval counts from now and not from the previous start.
            timerControl.Stop();
            timerControl.Interval = msec;
            timerControl.Start();
        }

        private void timerControl_Tick(object sender, EventArgs e)
        {
            // Stopping here makes each arming fire once; the processing pass re-arms it if more
            // work is queued.
            timerControl.Stop();
            ProcessConnectionStatusChangeEvent();
        }

        private void timerMsg_Tick(object sender, EventArgs e)
        {
            // The true flag sends UpdateMsg down its expiry path instead of setting a new message.
            UpdateMsg("", true);
        }

        private void myFlatButton1_Click(object sender, EventArgs e)
        {
            // Opens the configuration form modally; it is disposed when it closes.
            using (FrmAPConfiguration FrmConfiguration = new FrmAPConfiguration(_parent, false))
                FrmConfiguration.ShowDialog();  
        }

        private void pictureBoxLapTop_Click(object sender, EventArgs e)
        {

        }

    } // public partial class UserCntlApStatus

} // namespace DCAppUI.AAPCUVista
