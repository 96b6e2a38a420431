/*
 * Runs the application's commands to the WCU one at a time, using this class itself as a timeout
 * timer. A Start…Command method builds one or two Command objects and passes the first to
 * StartCommand. StartCommand places it in the single _pendingCmd slot, issues the matching Api
 * call and arms the timer. The command then ends in one of three ways: a matching connection-state
 * report to LookupCmdState completes or fails it, the timer tick times it out, or CancelCmdTimer
 * completes it. Completing a command with a _next link starts that link instead of running the
 * callback.
 */
using System;


using Pritebex.ObviZo;


namespace DCAppUI
{
    /// <summary>
    /// One request in a chain; _next holds a follow-up that CommandDone starts only after this
    /// command succeeds.
    /// </summary>
    public class Command
    {
        public CommandDef _cmd;

        public DCNetwork _network;
        public DCProfile _profile;
        
        /// <summary>
        /// StartCommand sets this to StateStarted, and LookupCmdState acts only on a command in
        /// that state.
        /// </summary>
        public CommandState _state;
        public DateTime _startTime;
        /// <summary>
        /// Timeout in milliseconds, copied into the timer Interval when the command starts, e.g.
        /// 2000 for the radio commands.
        /// </summary>
        public int _lifeInMscs;
        public Command _next;
        /// <summary>
        /// Called with Done, Failed or Timeout once the chain ends; a link whose _next is started
        /// is not called back as Done.
        /// </summary>
        public ComandCallback _callback;
    }
	/// <summary>
	/// manage all the commands the application send to the WCU
    /// only allow 1 command pending to the WCU
	/// </summary>
	public class CommandController : System.Windows.Forms.Timer
	{
        /// <summary>
        /// The only command in flight; null means the controller is idle and will accept a new
        /// command.
        /// </summary>
        Command _pendingCmd;
        DCApiHelper Api;

		public CommandController (DCApiHelper  api)
		{
			Tick += new EventHandler(timerCmd_Tick);
			// Enabling and then stopping leaves the timer idle until StartCommand calls Start.
			this.Enabled = true;
            this.Api = api;
			this.Stop();
            _pendingCmd = null;
		}

        /// <summary>
        /// Timeout path: the tick fires only if no state report or cancel stopped the timer within
        /// the command's _lifeInMscs.
        /// </summary>
        private void timerCmd_Tick(object sender, EventArgs e)
        {
            
            Command timeoutCommand;

            // Stopping first makes the timer act once per command rather than repeat every
            // Interval.
            Stop();

            timeoutCommand = _pendingCmd;
            // The slot is cleared before the callback, so the callback can start a new command.
            // Any _next link is dropped on timeout.
            _pendingCmd = null;

            if (timeoutCommand != null && timeoutCommand._callback != null)
            {
                timeoutCommand._callback(timeoutCommand._cmd, CallbackReason.Timeout);
            }

            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "Timer controller");
        }

        //
        // cancel timer for currnet command
        // the command is done successfully
        //
        public void CancelCmdTimer()
        {
            CommandDone();
        }

        /// <summary>
        /// Success path: either moves to the next link of the chain or reports Done for the last
        /// link.
        /// </summary>
        private void CommandDone()
        {
            
            Stop();

            if (_pendingCmd == null)
            {
                return;
            }

            if (_pendingCmd._next != null)
            {
                Command nextCmd = _pendingCmd._next;
                // StartCommand refuses while the slot is filled, so it must be cleared before the
                // next link starts; if that start fails, the callback gets Failed for the next
                // link.
                _pendingCmd = null;
                StartCommand(nextCmd);
            }
            else
            {
                Command job = _pendingCmd;
                _pendingCmd = null;
                if (job._callback != null)
                {
                    job._callback(job._cmd, CallbackReason.Done);
                }
            }

        }

        /// <summary>
        /// Failure path for a started command; any _next link is dropped with it.
        /// </summary>
        private void CommandFailed()
        {
            Stop();

            if (_pendingCmd == null)
            {
                return;
            }

            Command job = _pendingCmd;
            _pendingCmd = null;

            job._callback(job._cmd, CallbackReason.Failed);

        }

        /// <summary>
        /// Returns true only when the Api call succeeded and the timeout timer is running.
        /// </summary>
        private bool StartCommand(Command cmd)
        {
            bool ret = false;

            // A pending command keeps its timeout running; the new one is refused.
            if (_pendingCmd != null)
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, "current command pending");
                return false;
            }

            Stop();

            if (cmd == null)
            {
                return false;
            }

            _pendingCmd = cmd;
            _pendingCmd._state = CommandState.StateStarted;
            switch (_pendingCmd._cmd)
            {
                case CommandDef.ApplyProfile:
                    ret = Api.ApplyProfile(_pendingCmd._profile);
                    break;
                case CommandDef.Disconnect:
                    ret = Api.Disconnect();
                    break;
                case CommandDef.TurnOffRadio:
                    ret = (Api.SetRadioState(DCRadioState.DC_Radio_Off));
                    break;
                case CommandDef.TurnOnRadio:
                    ret = (Api.SetRadioState(DCRadioState.DC_Radio_On));
                    break;
                // Connect makes no Api call and leaves ret false, so it takes the failure path
                // below.
                case CommandDef.Connect:
                    break;
                default:
                    ret = false;
                    GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, "Do on command None");
                    break;
            }

            // The slot is cleared before the callback, so a command started from inside it is
            // accepted.
            if (ret == false)
            {
                Command job = _pendingCmd;
                _pendingCmd = null;
                if (job._callback != null)
                {
                    job._callback(job._cmd, CallbackReason.Failed);
                }
                return false;
            }

            // Each command gets its own timeout, e.g. 10000 ms for ApplyProfile against 1000 ms
            // for the Disconnect before it.
            this.Interval = _pendingCmd._lifeInMscs;
            Start();

            return true;
        }
        
        /// <summary>
        /// check if theer is command pending
        /// </summary>
        /// <returns>CMD_None --no pending, otherwise, the command is pending</returns>
        public CommandDef PendingCommand()
        {
            if (_pendingCmd == null)
            {
                return CommandDef.None;
            }
            else
            {
                return _pendingCmd._cmd;
            }
        }

        public bool StartRadioOnCommand(ComandCallback hdl)
        {
            Command cmd = new Command();
            cmd._cmd = CommandDef.TurnOnRadio;
            cmd._startTime = DateTime.Now;
            cmd._lifeInMscs = 2000;
            cmd._callback = hdl;
            cmd._next = null;

            return StartCommand(cmd);
        }

        public bool StartRadioOffCommand(ComandCallback hdl)
        {
            Command cmd = new Command();
            cmd._cmd = CommandDef.TurnOffRadio;
            cmd._startTime = DateTime.Now;
            cmd._lifeInMscs = 2000;
            cmd._callback = hdl;
            cmd._next = null;

            return StartCommand(cmd);
        }

        public bool StartDisconnectCommand(ComandCallback hdl)
        {
            Command cmd = new Command();
            cmd._cmd = CommandDef.Disconnect;
            cmd._startTime = DateTime.Now;
            // Disconnect gets 5000 ms here but only 1000 ms when it runs first in an apply-profile
            // chain.
            cmd._lifeInMscs = 5000;
            cmd._callback = hdl;
            cmd._next = null;

            return StartCommand(cmd);
        }

        /// <summary>
        /// Result is the one StartCommand returns for whichever command runs first; hdl is shared
        /// by both links.
        /// </summary>
        public bool StartApplyProfileCommand(DCProfile profile, ComandCallback hdl)
        {
            bool ret = true;

            // With the WCU already disconnected or in an unknown state, there is nothing to tear
            // down, so the chain skips Disconnect and starts ApplyProfile directly.
            if (Api.connectionStatus == DCConnectionStatus.DC_Disconnected
                || Api.connectionStatus == DCConnectionStatus.DC_UnknownStatus)
            {
                ret = false;
            }

            Command disconnCmd =  new Command();
            disconnCmd._cmd = CommandDef.Disconnect;
            disconnCmd._profile = profile;
            disconnCmd._startTime = DateTime.Now;
            disconnCmd._lifeInMscs = 1000;
            disconnCmd._callback = hdl;
            
            Command applyProfileCmd =  new Command();
            applyProfileCmd._cmd = CommandDef.ApplyProfile;
            applyProfileCmd._profile = profile;
            applyProfileCmd._lifeInMscs = 10000;
            applyProfileCmd._callback = hdl;
            applyProfileCmd._startTime = DateTime.Now;
            applyProfileCmd._next = null;
            
            // On Done, CommandDone follows this link: disconnect first, then apply the profile.
            disconnCmd._next = applyProfileCmd;

            if (ret == true)
            {
                return StartCommand(disconnCmd);
            }
            else
            {
                return StartCommand(applyProfileCmd);
            }
        }

        //
        //
        // Called when connection state notification is recived
        // Command controller may change the status of pending command base on
        // the current state (the staet is reported by WCU)
        //
        //
        public void LookupCmdState(StateEvent eve)
        {
            // Maps a reported connection state onto the pending command. eve._callback receives a
            // profile name, or an empty string.
            ConnectionState state = eve._state;
            

            if (_pendingCmd == null)
            {
                // With nothing pending, the event's callback still runs, with an empty profile
                // name.
                if (eve._callback != null)
                {
                    eve._callback("");
                }
                return;
            }
            
            // A command that is not started ignores the report, and in that case eve._callback is
            // not invoked.
            if (_pendingCmd._state != CommandState.StateStarted)
            {
                return;
            }

            String profileName="";
            // A name is produced only when a Disconnect is chained before an ApplyProfile. It is
            // read before UpdateCommandStatus, which may replace _pendingCmd with that
            // ApplyProfile.
            if (_pendingCmd != null && _pendingCmd._next != null && _pendingCmd._next._cmd == CommandDef.ApplyProfile)
            {
                profileName = _pendingCmd._next._profile.profileName;
            }
            if (state == ConnectionState.Connected && _pendingCmd._cmd == CommandDef.ApplyProfile)
            {
                UpdateCommandStatus(CommandState.StateDone);
            }
            else if ((state == ConnectionState.Disconnected) && (_pendingCmd._cmd == CommandDef.Disconnect))
            {
                UpdateCommandStatus(CommandState.StateDone);
            }
            else if ((state == ConnectionState.Disconnected) && (_pendingCmd._cmd == CommandDef.ApplyProfile))
            {
                // The connection attempt ended without connecting.
                UpdateCommandStatus(CommandState.StateFailed);
            }
            else if (state == ConnectionState.RadioOff && _pendingCmd._cmd == CommandDef.TurnOffRadio)
            {
                UpdateCommandStatus(CommandState.StateDone);
            }
            else if (state == ConnectionState.RadioOff && _pendingCmd._cmd == CommandDef.TurnOnRadio)
            {
                 //nothing
            }
            else if (state == ConnectionState.RadioOn && _pendingCmd._cmd == CommandDef.TurnOffRadio)
            {
                 //nothing
            }
            else if (state == ConnectionState.RadioOn && _pendingCmd._cmd == CommandDef.TurnOnRadio)
            {
                UpdateCommandStatus(CommandState.StateDone);
            }
            


            // Runs after any status change above, so a started follow-up command is already
            // pending when the callback runs.
            if (eve._callback != null)
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "Run call back, pf=" + profileName);
                eve._callback(profileName);
            }
        }

        /// <summary>
        /// Applies a requested state to the pending command, which callers here have already
        /// checked is non-null. Only a started command can finish, and StatePending requests are
        /// ignored.
        /// </summary>
        private void UpdateCommandStatus(CommandState state)
        {
            if (state == CommandState.StatePending)
            {   
                return;
            }

            // A command still pending cannot be finished; the request is logged and dropped.
            if (_pendingCmd._state == CommandState.StatePending && (state == CommandState.StateDone || state == CommandState.StateFailed))
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, "Command done before it stated");
                return;
            }

            if (_pendingCmd._state == CommandState.StatePending && state == CommandState.StateStarted)
            {
                _pendingCmd._state = state;
                return;
            }

            // Started to Done goes through CommandDone, and Started to Failed through
            // CommandFailed; both clear the slot and stop the timer.
            if (_pendingCmd._state == CommandState.StateStarted && (state == CommandState.StateDone || state == CommandState.StateFailed))
            {
                if (state == CommandState.StateDone)
                {
                    this.CommandDone();
                    return;
                }
                else if (state == CommandState.StateFailed)
                {
                    this.CommandFailed();
                }
            }

        }


    }
}
