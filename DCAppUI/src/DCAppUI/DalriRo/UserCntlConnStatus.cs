/*
 * Shows one network link's status in a WinForms control: machine name, IP address, access point
 * name, signal icon, a connected/connecting/disconnected indicator and a radio on/off button.
 * Status events are posted into a queue and taken off one at a time by
 * ProcessConnectionStatusChangeEvent. timerControl keeps processed events at least 200 ms apart,
 * so each state stays visible before the next replaces it. timerMsg clears the message label after
 * 5 s or polls the Api again, and may ask the parent to try the next profile. The queue is not
 * drained until the Load handler sets _bPageLoaded, and every Api call goes through the parent
 * control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Pritebex.ObviZo;
using GarlaDor;
using DCAppUI.ACUVista;

namespace DCAppUI.DalriRo
{
    

    public class UserCntlConnStatus : UserControl
    {

       /// <summary>
       /// Holds only Connected, Connecting, Disconnected or Unknown; Display and radio events leave
       /// it unchanged.
       /// </summary>
       public ConnectionState GetCurrentState() { return _currentState; }
     
        /// <summary>
        /// Smallest gap in milliseconds between two events taken from the queue.
        /// </summary>
        private const int _minMSecStateDisplay = 200; 
        /// <summary>
        /// Time a message stays in the label before timerMsg clears it or polls the status again.
        /// </summary>
        private const int _maxMSecMsgDispay =   5000; 
        /// <summary>
        /// Set each time an event leaves the queue and compared against _minMSecStateDisplay.
        /// </summary>
        private DateTime _lastConnectionStateUpdate = DateTime.Now;
        private DateTime _lastMsgUpdate = DateTime.Now;
        /// <summary>
        /// Only read and written through getLastEventTime and setLastEventTime.
        /// </summary>
        private DateTime _lastEventRcvd = DateTime.Now;

       /// <summary>
       /// Stays Unknown until the first Connected, Connecting or Disconnected event is processed.
       /// </summary>
       private ConnectionState _currentState = ConnectionState.Unknown;
        
        /// <summary>
        /// FIFO queue: events are added at the end and removed from index 0.
        /// </summary>
        private List<StateEvent> _stateChangeEventQueue = new List<StateEvent>();


        private UserCntlAcuMain _parent = null;
        /// <summary>
        /// While true, EnableRadioButton keeps the radio button disabled whatever the admin or
        /// hardware state.
        /// </summary>
        private bool _bLANMonitor = false;
       
        /// <summary>
        /// Message and state of the last event taken from the queue, including Display events;
        /// timerMsg_Tick reads both to decide whether to switch profile.
        /// </summary>
        public string lastConnStatusMsg = "";
        public ConnectionState my_connstate= ConnectionState.Unknown;
        /// <summary>
        /// Set only at the end of the Load handler; until then posted events stay queued.
        /// </summary>
        private bool _bPageLoaded = false;
		/// <summary>
		/// Incremented on each timerMsg tick while not connected and reset when a Connected event
		/// is processed.
		/// </summary>
		private int notConnectedTicks=0;
        
        public UserCntlConnStatus( UserCntlAcuMain parent )
        {            
            InitializeComponent();
            _parent = parent;
            // The three indicators start hidden; SetStateDisplay shows one of them once a state is
            // processed.
            progressBarConn.Visible = false;
            pictureBoxConnect.Visible = false;
            tableLayoutPanelDisConn.Visible = false;
        }
        /// <summary>
        /// Every Api access goes through the parent, so the parent passed to the constructor must
        /// not be null.
        /// </summary>
        private DCApiHelper Api
        {
            get { return _parent.Api; }
        }

       
        /// <summary>
        /// Reads the Api's current status, converts it to an event and posts it as if it had just
        /// arrived; used at load and when a message times out while not settled.
        /// </summary>
        private void UpdateConnectionStatus()
        {
            DCConnectionStatus connectStatus = Api.connectionStatus;
            StateEvent s = ApiEventHandle.ConnectionStatusToEven(connectStatus);
            PostConnetionStatusChangeEvent(s);
        }

        public void PostConnetionStatusChangeEvent(StateEvent eve)
        {
         
            DCTrace.TRACE(TR_LVL.WRN, 
                "Post state event:" + eve._state + " " + eve._msg);

            // Unknown events are dropped before queuing, so they never change the display.
            if (eve._state == ConnectionState.Unknown)
                return;


            //here must take care of the state. 
            _stateChangeEventQueue.Add(eve);

            // At most one event is processed here; any others wait for timerControl.
            ProcessConnectionStatusChangeEvent();

            // Labels and signal icon refresh on every post, even when the event itself stays
            // queued.
            UpdateData();
        }
		
		
		
		
	        /// <summary>
	        /// Takes at most one event per call and applies it to the message label, the state
	        /// indicator, the radio button and the command controller. It is called both from
	        /// posting and from timerControl ticks, and an empty queue makes it return at once.
	        /// </summary>
	        private void ProcessConnectionStatusChangeEvent()
        {

            if (_stateChangeEventQueue.Count == 0)
                return;

            if (!_bPageLoaded)
                return;

            TimeSpan elapsedTime = DateTime.Now - _lastConnectionStateUpdate;
            if (elapsedTime.TotalMilliseconds < _minMSecStateDisplay)
            {
                // Arms the timer for the rest of the minimum gap; for example, 150 ms after the
                // last update it calls SetTimer(50).
                if( _minMSecStateDisplay - (int)elapsedTime.TotalMilliseconds > 0)
                    SetTimer(_minMSecStateDisplay - (int)elapsedTime.TotalMilliseconds);
                else
                    SetTimer(100);
                return;
            }

            
            //
            // ok, let's get the front element on queue and process it. 
            //

            _lastConnectionStateUpdate = DateTime.Now;
            StateEvent s = _stateChangeEventQueue[0];
            _stateChangeEventQueue.RemoveAt(0);

            DCTrace.TRACE(TR_LVL.DBG1, "Process connection status event:" + s._state.ToString());

            // A short timer keeps the queue draining: a tick at 10 ms finds only 10 ms elapsed and
            // re-arms for the remaining 190 ms.
            SetTimer(10);
            
            lastConnStatusMsg = s._msg;
            my_connstate = s._state;
			if(s._state == ConnectionState.Connected){
				notConnectedTicks=0;
			}
            // Display events change only the message label, not the state indicator, radio button
            // or command controller.
            if (s._state == ConnectionState.Display)
            {
                UpdateMsg(s._msg, false);
                return;
            }

            UpdateMsg(s._msg, false);

            // Other kinds, such as radio events, keep the previous _currentState, but the
            // indicator is still redrawn from it.
            if (s._state == ConnectionState.Connected ||
                s._state == ConnectionState.Connecting ||
                s._state == ConnectionState.Disconnected ||
                s._state == ConnectionState.Unknown)
            {
                _currentState = s._state;                
                }
            
            SetStateDisplay(_currentState);
            
            // Radio events query the radio state again before the button is redrawn.
            if (s._state == ConnectionState.RadioOff || s._state == ConnectionState.RadioOn)
            {
                SetRadioButton();
            }

            // Every non-Display event reaches the command controller after the display has been
            // updated.
            Api.CommandController.LookupCmdState(s);
        }

        private void SetControlButtons()
        {
            Api.CommandController.PendingCommand();

        }

        public DateTime getLastEventTime()
        {
            return _lastEventRcvd;
        }

        public void setLastEventTime(DateTime dt)
        {
            _lastEventRcvd = dt;
        }

        /// <summary>
        /// With timer false, a new message is shown and timerMsg restarts for the full 5 s. With
        /// timer true (from a tick), a message younger than 5 s re-arms for the remainder; for
        /// example, 3200 ms elapsed gives an interval of 1800. An older message is cleared when
        /// Connected or Disconnected, and otherwise the status is polled again.
        /// </summary>
        private void UpdateMsg(string msg, bool timer)
        {
            if (false == timer)
            {
                this.lblConnectoinMsg.Text = msg;
                _lastMsgUpdate = DateTime.Now;
                this.timerMsg.Stop();
                this.timerMsg.Interval = _maxMSecMsgDispay;
                this.timerMsg.Start();               
                return;
            }

            // Stopped before the check so the timer cannot tick again while the interval is being
            // changed.
            this.timerMsg.Stop();
            TimeSpan elapsedTime = DateTime.Now - _lastMsgUpdate;
            if (elapsedTime.TotalMilliseconds < _maxMSecMsgDispay)
            {
                timerMsg.Interval = _maxMSecMsgDispay - (int)elapsedTime.TotalMilliseconds;
                this.timerMsg.Start();
                return;
            }

            if (_currentState == ConnectionState.Connected ||
                _currentState == ConnectionState.Disconnected)
            {
                this.lblConnectoinMsg.Text = "";
                return;
            }

            // The poll posts an event whose processing may call UpdateMsg(…, false) again; the
            // lines after it then set the interval to 5 s either way.
            UpdateConnectionStatus();
            this.timerMsg.Interval = _maxMSecMsgDispay;
            this.timerMsg.Start();

        }




        //
        // set(state) displays
        //
        private void SetStateDisplay(ConnectionState state)
        {
            // Exactly one of the three indicators is visible for the four states handled; any
            // other state leaves visibility as it was.
            if (state == ConnectionState.Disconnected)
            {
                this.progressBarConn.Visible = false;
                this.pictureBoxConnect.Visible = false;
                this.tableLayoutPanelDisConn.Visible = true;
                return;
            }

            if (state == ConnectionState.Connecting ||
                state == ConnectionState.Unknown)
            {
                this.pictureBoxConnect.Visible = false;
                this.tableLayoutPanelDisConn.Visible = false;
                this.progressBarConn.Visible = true;
                return;

            }

            if (state == ConnectionState.Connected)
            {
                this.progressBarConn.Visible = false;
                this.tableLayoutPanelDisConn.Visible = false;
                this.pictureBoxConnect.Visible = true;
                return;
            }
        }

        //
        // This case is necessary:. when expired profile is selected
        // connected for a while, so the interface didn't go down, while
        // ssid is still the old one
        //
        private void SetDisplayAP()
        {
            // An empty SSID falls back to the SSID of the active profile; if that is null or
            // empty, the label is left empty.
            string ssid = Api.currentSSID;
            if (ssid == "")
            {
                string p = _parent.GetActiveProfile();
                p = _parent.GetSSIDOfProfile(p);
                if (p != null && p != "")
                {
                    ssid = p;
                }
            }
            this.lblApName.Text = ssid;
        }


        public void UpdateData()
        {
            this.lblMachineName.Text = Api.GetComputerName();
            this.lblIpAddress.Text = Api.GetIPAddress();
            
            SetDisplayAP();

            // Clamping keeps the index cast from the strength within the None..Excellent range
            // used to pick from imageListSignal.
            DCSignalStrength s = Api.currentSignal.strength;
            if (s < DCSignalStrength.None)
                s = DCSignalStrength.None;
            if (s > DCSignalStrength.Excellent)
                s = DCSignalStrength.Excellent;

            Bitmap bitmap = (Bitmap)imageListSignal.Images[(int)s];
            bitmap.MakeTransparent(Color.White);
            // Each call takes a new copy from the image list; the one it replaces is released.
            Image shown = this.pictureBoxSignal.Image;
            this.pictureBoxSignal.Image = bitmap;
            if (shown != null)
                shown.Dispose();
             
            // make sure no display - here we need to check currentState, is better than dcState.
            // in case of connectiong, don't want to flucturate.
            if(_currentState == ConnectionState.Disconnected || _currentState == ConnectionState.Unknown)
            {
                if (s == DCSignalStrength.None)
                {
                    this.pictureBoxSignal.Image = null;
                    // The fresh bitmap is no longer held by the picture box, so it is disposed
                    // here.
                    bitmap.Dispose();
                }
            }


            this.lblAdapterName.Text = Api.dcAdapterName;
        }




        private void button2_Click(object sender, EventArgs e)
        {
           

          
        }


        /// <summary>
        /// Runs once when the control loads. It sets up images and the indicator panel, and only
        /// then marks the page loaded and triggers the first data refresh and status poll.
        /// </summary>
        private void UserCntlConnStatus_Load(object sender, EventArgs e)


        {
            
            btnRadio.Image = imageListRadios.Images[1];
            if (!LoginForm.admin)
            {
                // Non-admin users never get the radio button; EnableRadioButton also keeps it
                // disabled for them.
                btnRadio.Enabled = false;
            }


            ((Bitmap)pictureBoxConnect.BackgroundImage).MakeTransparent(Color.White);
            ((Bitmap)pictureDisconnect.BackgroundImage).MakeTransparent(Color.White);
            ((Bitmap)pictureBoxDisConn1.BackgroundImage).MakeTransparent(Color.White);
            ((Bitmap)pictureBoxDisConn2.BackgroundImage).MakeTransparent(Color.White);

            // Adding the indicators here moves them out of tableLayoutPanel1, and docking all
            // three at the bottom makes them share one spot.
            panelConnDis.Controls.Add(pictureBoxConnect);
            panelConnDis.Controls.Add(tableLayoutPanelDisConn);
            panelConnDis.Controls.Add(progressBarConn);
            
            pictureBoxConnect.Dock = DockStyle.Bottom; 
            tableLayoutPanelDisConn.Dock = DockStyle.Bottom;
            progressBarConn.Dock = DockStyle.Bottom;

            SetRadioButton();

            lblConnectoinMsg.Text = "";
            ((Bitmap)pictureBoxLapTop.Image).MakeTransparent(Color.White);
            ((Bitmap)pictureBoxAp.Image).MakeTransparent(Color.White);
            ((Bitmap)pictureBoxSignal.Image).MakeTransparent(Color.White);
            // The designer image is dropped; UpdateData sets the icon that matches the current
            // signal.
            pictureBoxSignal.Image = null;


            // Must come before the poll below, or the first status event would stay queued.
            _bPageLoaded = true;
            UpdateData();
            UpdateConnectionStatus();
            
            // have to be last one 
            this.timerControl.Enabled = true;
            this.timerMsg.Enabled = true;
           
        }


        /// <summary>
        /// Queries both radio states fresh each time. The icon shows off (image 0) if either state
        /// is off, and the text names which of them is off. Enabling the button depends only on the
        /// hardware state.
        /// </summary>
        public void SetRadioButton()
        {
            Api.QuerySWRadioState();
            Api.QueryHWRadioState();

            DCRadioState swState = Api.GetSWRadioState();
            DCRadioState hwState = Api.GetHWRadioState(); 


            //
            // on-> off 
            //
            if (hwState == DCRadioState.DC_Radio_Off || swState == DCRadioState.DC_Radio_Off)
            {
                btnRadio.Image = imageListRadios.Images[0];
            }
            else
            {
                btnRadio.Image = imageListRadios.Images[1];
            }



            if (hwState == DCRadioState.DC_Radio_Off && 
                swState == DCRadioState.DC_Radio_Off)
            {
                this.txtRadioState.Text = DcMainRes._strRadioStatusHSWOff;
            }
            else if (hwState == DCRadioState.DC_Radio_Off && 
                swState != DCRadioState.DC_Radio_Off )
            {
                this.txtRadioState.Text = DcMainRes._strRadioStatusHWOff;
            }
            else if (hwState != DCRadioState.DC_Radio_Off &&
               swState == DCRadioState.DC_Radio_Off)
            {
                this.txtRadioState.Text = DcMainRes._strRadioStatusSWOff;
            }
            else
            {
                this.txtRadioState.Text = "";
            }

            
          if (hwState == DCRadioState.DC_Radio_Off)
          {
              EnableRadioButton(false);
          }
          else 
          {
              EnableRadioButton(true);
          }
            
            
             return;
        }


        /// <summary>
        /// Precedence is LAN monitor, then admin rights, then bEnable.
        /// </summary>
        public void EnableRadioButton(Boolean bEnable)
        {
            //
            // here check whether is in LAN monitor mode. 
            // if it doesn't have admin authentication. 
            // if in LAN mode, then no way to suppress it. 
            if (_bLANMonitor)
            {
                btnRadio.Enabled = false;
                return;
            }

            if (LoginForm.admin)
            {
                btnRadio.Enabled = bEnable;
            }
            else
            {
                btnRadio.Enabled = false;
            }

            return;
        }





       

        /// <summary>
        /// Turning LAN monitor off passes true, which re-enables the button for admins even if the
        /// hardware radio is off, until SetRadioButton runs again.
        /// </summary>
        public void SetLANMonitor(Boolean bEnable)
        {
            _bLANMonitor = bEnable;
            EnableRadioButton(!bEnable); 

        }
        /// <summary>
        /// Called for any outcome; the warning trace is always written, but the message box appears
        /// only on Timeout or Failed.
        /// </summary>
        public void RadioStateChangeCommandCallBack(CommandDef cmd, CallbackReason rs)
        {
            DCTrace.TRACE(TR_LVL.WRN, "Failed to change the radio state:" + rs);
            // timeout
            if (rs == CallbackReason.Timeout || rs == CallbackReason.Failed)
                MessageBox.Show(DcError._strErrFailedToChangeRadioState, DcError._strErrTitle);
                        
            SetRadioButton();
            SetControlButtons();
            _parent.SetControlButton();
        }

        /// <summary>
        /// The direction is chosen from the software radio state alone. Turning the radio off needs
        /// user confirmation, and Cancel returns without sending a command. If the parent reports
        /// applications to close, their names go into the warning, and the parent kills them after
        /// OK.
        /// </summary>
        private void PushRadioButton()
        {
            Boolean bRet = false;

            if (Api.GetSWRadioState() == DCRadioState.DC_Radio_Off)
            {
                bRet = Api.CommandController.StartRadioOnCommand(new ComandCallback(RadioStateChangeCommandCallBack));
            }
            else
            {
                //
                // before switch the radio off, need to close some of acu application,  like Smartviewer, 
                //
                string strWarn;
                if (_parent.NeedtoCloseBeforeToAp(out strWarn))
                {
                    DialogResult diaRet = MessageBox.Show(DcError._strWarnOnRadioOff1 + strWarn + "\n" + DcError._strWarnOnRadioOff2,
                        DcError._strWarnTitle, MessageBoxButtons.OKCancel);
                    if (diaRet != DialogResult.OK)
                        return; 

                    //
                    // here kind of a hack. pop up the up, then if the smartviewer and acu still runing, kill them
                    //
                    _parent.KillAcudependProcess();
                }
                else
                {
                    DialogResult diaRet = MessageBox.Show(DcError._strWarnOnRadioOff2,
                        DcError._strWarnTitle, MessageBoxButtons.OKCancel);
                    if (diaRet != DialogResult.OK)
                        return;
                }


                bRet = Api.CommandController.StartRadioOffCommand(new ComandCallback(RadioStateChangeCommandCallBack));

            }


            // When the command starts, the button is disabled after SetRadioButton has run, and it
            // stays disabled until the callback calls SetRadioButton again.
            if (bRet)
            {
                SetRadioButton();
                SetControlButtons();

                EnableRadioButton(false);
                _parent.SetControlButton();
            }
        }

        private void btnRadio_Click(object sender, EventArgs e)
        {
            PushRadioButton();
        }


        /// <summary>
        /// Stopping first ensures that a tick pending under the old interval does not fire.
        /// </summary>
        private void SetTimer(int msec)
        {
            timerControl.Stop();
            timerControl.Interval = msec;
            timerControl.Start();
        }
      
        private void timerControl_Tick(object sender, EventArgs e)
        {
                // Stopping on each tick makes timerControl one-shot; it runs again only when
                // processing calls SetTimer.
                timerControl.Stop(); 
                ProcessConnectionStatusChangeEvent();
        }

        /// <summary>
        /// On every tick, the message may be cleared or the status polled. If the last processed
        /// event shows no connection or matches one of the listed messages exactly, the parent is
        /// asked to connect to its next profile, and this can repeat on each tick.
        /// </summary>
        private void timerMsg_Tick(object sender, EventArgs e)
        {
			if (_currentState != ConnectionState.Connected){
				notConnectedTicks++;
				}
          UpdateMsg("", true);
         
            if (lastConnStatusMsg.Equals("Network Disconnected") || my_connstate == ConnectionState.Disconnected ||
                 my_connstate == ConnectionState.Unknown || lastConnStatusMsg.Equals("Radio has been turned on") ||
                 lastConnStatusMsg.Equals("Disconnected from network")) { //Mixed Connection State fix, if network disconnected and showing othe messages
                _parent.ConnectToNextProfile();
            }

        }

        private void pictureBoxSignal_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Owns the timers and image lists created in InitializeComponent, and is disposed in
        /// Dispose.
        /// </summary>
        private IContainer components = null;
        private PictureBox picLaptop;
        private PictureBox picAp;
        private Label lblMachineName;
        private Label lblApName;
        private ProgressBar progressBarConn;
        private Panel panel1;
        private PictureBox pictureBoxLapTop;
        private PictureBox pictureBoxAp;
        private Label lblAdapterName;
        private PictureBox pictureBoxSignal;
        private Label lblConnectoinMsg;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBoxConnect;
        private PictureBox pictureDisconnect;
        private Panel panelConnDis;
        private Label lblIpAddress;
        private Timer timerControl;
        private Timer timerMsg;
        private PictureBox pictureBoxDisConn1;
        private PictureBox pictureBoxDisConn2;
        private TableLayoutPanel tableLayoutPanelDisConn;
        private ImageList imageListSignal;
        private Button btnRadio;
        private ImageList imageListRadios;
        private Label txtRadioState;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and most properties come from the resource file. The three state indicators are
        /// placed in tableLayoutPanel1 here and then moved by the Load handler. The image list key
        /// order matches the indexes used in code: imageListSignal runs 0 none to 4 excellent, and
        /// in imageListRadios 0 is off and 1 is on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserCntlConnStatus));
            this.lblApName = new Label();
            this.lblMachineName = new Label();
            this.progressBarConn = new ProgressBar();
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblAdapterName = new Label();
            this.pictureBoxLapTop = new PictureBox();
            this.pictureBoxAp = new PictureBox();
            this.lblConnectoinMsg = new Label();
            this.btnRadio = new Button();
            this.pictureBoxSignal = new PictureBox();
            this.pictureBoxConnect = new PictureBox();
            this.panelConnDis = new Panel();
            this.lblIpAddress = new Label();
            this.tableLayoutPanelDisConn = new TableLayoutPanel();
            this.pictureDisconnect = new PictureBox();
            this.pictureBoxDisConn1 = new PictureBox();
            this.pictureBoxDisConn2 = new PictureBox();
            this.txtRadioState = new Label();
            this.timerControl = new Timer(this.components);
            this.timerMsg = new Timer(this.components);
            this.imageListSignal = new ImageList(this.components);
            this.picLaptop = new PictureBox();
            this.picAp = new PictureBox();
            this.imageListRadios = new ImageList(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxLapTop)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxAp)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxSignal)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxConnect)).BeginInit();
            this.tableLayoutPanelDisConn.SuspendLayout();
            ((ISupportInitialize)(this.pictureDisconnect)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDisConn1)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxDisConn2)).BeginInit();
            ((ISupportInitialize)(this.picLaptop)).BeginInit();
            ((ISupportInitialize)(this.picAp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblApName
            // 
            resources.ApplyResources(this.lblApName, "lblApName");
            this.tableLayoutPanel1.SetColumnSpan(this.lblApName, 5);
            this.lblApName.Name = "lblApName";
            // 
            // lblMachineName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblMachineName, 3);
            resources.ApplyResources(this.lblMachineName, "lblMachineName");
            this.lblMachineName.Name = "lblMachineName";
            // 
            // progressBarConn
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.progressBarConn, 5);
            resources.ApplyResources(this.progressBarConn, "progressBarConn");
            this.progressBarConn.Name = "progressBarConn";
            this.progressBarConn.Style = ProgressBarStyle.Marquee;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblMachineName, 4, 8);
            this.tableLayoutPanel1.Controls.Add(this.lblAdapterName, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxLapTop, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxAp, 12, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblApName, 12, 8);
            this.tableLayoutPanel1.Controls.Add(this.lblConnectoinMsg, 6, 7);
            this.tableLayoutPanel1.Controls.Add(this.btnRadio, 14, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxSignal, 12, 9);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxConnect, 6, 11);
            this.tableLayoutPanel1.Controls.Add(this.panelConnDis, 6, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblIpAddress, 4, 9);
            this.tableLayoutPanel1.Controls.Add(this.progressBarConn, 6, 10);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelDisConn, 6, 13);
            this.tableLayoutPanel1.Controls.Add(this.txtRadioState, 14, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblAdapterName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblAdapterName, 8);
            resources.ApplyResources(this.lblAdapterName, "lblAdapterName");
            this.lblAdapterName.Name = "lblAdapterName";
            // 
            // pictureBoxLapTop
            // 
            this.pictureBoxLapTop.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureBoxLapTop, "pictureBoxLapTop");
            this.pictureBoxLapTop.Image = Properties.Resources.notebook_48x48;
            this.pictureBoxLapTop.Name = "pictureBoxLapTop";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxLapTop, 4);
            this.pictureBoxLapTop.TabStop = false;
            // 
            // pictureBoxAp
            // 
            this.pictureBoxAp.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureBoxAp, "pictureBoxAp");
            this.pictureBoxAp.Image = Properties.Resources.AP_48x48;
            this.pictureBoxAp.Name = "pictureBoxAp";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxAp, 4);
            this.pictureBoxAp.TabStop = false;
            // 
            // lblConnectoinMsg
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblConnectoinMsg, 4);
            resources.ApplyResources(this.lblConnectoinMsg, "lblConnectoinMsg");
            this.lblConnectoinMsg.Name = "lblConnectoinMsg";
            // 
            // btnRadio
            // 
            this.btnRadio.BackgroundImage = Properties.Resources.radio_is_ON;
            resources.ApplyResources(this.btnRadio, "btnRadio");
            this.tableLayoutPanel1.SetColumnSpan(this.btnRadio, 3);
            this.btnRadio.Name = "btnRadio";
            this.tableLayoutPanel1.SetRowSpan(this.btnRadio, 3);
            this.btnRadio.UseVisualStyleBackColor = true;
            this.btnRadio.Click += new EventHandler(this.btnRadio_Click);
            // 
            // pictureBoxSignal
            // 
            this.pictureBoxSignal.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureBoxSignal, "pictureBoxSignal");
            this.pictureBoxSignal.Image = Properties.Resources.signal_excellent;
            this.pictureBoxSignal.Name = "pictureBoxSignal";
            this.pictureBoxSignal.TabStop = false;
            this.pictureBoxSignal.Click += new EventHandler(this.pictureBoxSignal_Click);
            // 
            // pictureBoxConnect
            // 
            this.pictureBoxConnect.BackColor = Color.Transparent;
            this.pictureBoxConnect.BackgroundImage = Properties.Resources.BitmConnected;
            resources.ApplyResources(this.pictureBoxConnect, "pictureBoxConnect");
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBoxConnect, 5);
            this.pictureBoxConnect.Name = "pictureBoxConnect";
            this.pictureBoxConnect.TabStop = false;
            // 
            // panelConnDis
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panelConnDis, 5);
            resources.ApplyResources(this.panelConnDis, "panelConnDis");
            this.panelConnDis.Name = "panelConnDis";
            this.tableLayoutPanel1.SetRowSpan(this.panelConnDis, 2);
            // 
            // lblIpAddress
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblIpAddress, 3);
            resources.ApplyResources(this.lblIpAddress, "lblIpAddress");
            this.lblIpAddress.Name = "lblIpAddress";
            // 
            // tableLayoutPanelDisConn
            // 
            resources.ApplyResources(this.tableLayoutPanelDisConn, "tableLayoutPanelDisConn");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanelDisConn, 5);
            this.tableLayoutPanelDisConn.Controls.Add(this.pictureDisconnect, 1, 0);
            this.tableLayoutPanelDisConn.Controls.Add(this.pictureBoxDisConn1, 2, 0);
            this.tableLayoutPanelDisConn.Controls.Add(this.pictureBoxDisConn2, 0, 0);
            this.tableLayoutPanelDisConn.Name = "tableLayoutPanelDisConn";
            // 
            // pictureDisconnect
            // 
            this.pictureDisconnect.BackColor = Color.Transparent;
            this.pictureDisconnect.BackgroundImage = Properties.Resources.no_signal_symbol;
            resources.ApplyResources(this.pictureDisconnect, "pictureDisconnect");
            this.pictureDisconnect.Name = "pictureDisconnect";
            this.pictureDisconnect.TabStop = false;
            // 
            // pictureBoxDisConn1
            // 
            this.pictureBoxDisConn1.BackColor = Color.Transparent;
            this.pictureBoxDisConn1.BackgroundImage = Properties.Resources.BitmConnected;
            resources.ApplyResources(this.pictureBoxDisConn1, "pictureBoxDisConn1");
            this.pictureBoxDisConn1.Name = "pictureBoxDisConn1";
            this.pictureBoxDisConn1.TabStop = false;
            // 
            // pictureBoxDisConn2
            // 
            this.pictureBoxDisConn2.BackColor = Color.Transparent;
            this.pictureBoxDisConn2.BackgroundImage = Properties.Resources.BitmConnected;
            resources.ApplyResources(this.pictureBoxDisConn2, "pictureBoxDisConn2");
            this.pictureBoxDisConn2.Name = "pictureBoxDisConn2";
            this.pictureBoxDisConn2.TabStop = false;
            // 
            // txtRadioState
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtRadioState, 4);
            resources.ApplyResources(this.txtRadioState, "txtRadioState");
            this.txtRadioState.Name = "txtRadioState";
            this.tableLayoutPanel1.SetRowSpan(this.txtRadioState, 2);
            // 
            // timerControl
            // 
            this.timerControl.Tick += new EventHandler(this.timerControl_Tick);
            // 
            // timerMsg
            // 
            this.timerMsg.Tick += new EventHandler(this.timerMsg_Tick);
            // 
            // imageListSignal
            // 
            this.imageListSignal.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListSignal.ImageStream")));
            this.imageListSignal.TransparentColor = Color.Transparent;
            this.imageListSignal.Images.SetKeyName(0, "signal_none.tif");
            this.imageListSignal.Images.SetKeyName(1, "signal_weak.tif");
            this.imageListSignal.Images.SetKeyName(2, "signal_good.tif");
            this.imageListSignal.Images.SetKeyName(3, "signal_strong.tif");
            this.imageListSignal.Images.SetKeyName(4, "signal_excellent.tif");
            // 
            // picLaptop
            // 
            resources.ApplyResources(this.picLaptop, "picLaptop");
            this.picLaptop.Name = "picLaptop";
            this.picLaptop.TabStop = false;
            // 
            // picAp
            // 
            resources.ApplyResources(this.picAp, "picAp");
            this.picAp.Image = Properties.Resources.AP_48x48;
            this.picAp.Name = "picAp";
            this.picAp.TabStop = false;
            // 
            // imageListRadios
            // 
            this.imageListRadios.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListRadios.ImageStream")));
            this.imageListRadios.TransparentColor = Color.Transparent;
            this.imageListRadios.Images.SetKeyName(0, "radio_is_OFF.tif");
            this.imageListRadios.Images.SetKeyName(1, "radio_is_ON.tif");
            // 
            // UserCntlConnStatus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "UserCntlConnStatus";
            this.Load += new EventHandler(this.UserCntlConnStatus_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxLapTop)).EndInit();
            ((ISupportInitialize)(this.pictureBoxAp)).EndInit();
            ((ISupportInitialize)(this.pictureBoxSignal)).EndInit();
            ((ISupportInitialize)(this.pictureBoxConnect)).EndInit();
            this.tableLayoutPanelDisConn.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureDisconnect)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDisConn1)).EndInit();
            ((ISupportInitialize)(this.pictureBoxDisConn2)).EndInit();
            ((ISupportInitialize)(this.picLaptop)).EndInit();
            ((ISupportInitialize)(this.picAp)).EndInit();
            this.ResumeLayout(false);

        }
       

    }
}
