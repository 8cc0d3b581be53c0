/*
 * Drives the main window: it talks to a connected unit over a serial port at 14400 baud, plots
 * live power and frequency, and reads, edits, uploads and verifies the unit's parameter set.
 * timer1 (150 ms) drains incoming telegrams: measurements fill 600-slot ring buffers, which
 * UpdateCurve scrolls onto the screen and Form1_Paint redraws in full, while parameter telegrams
 * fill apm. A menu action sends a request, timer1 collects the 22 parameter telegrams and
 * ActivateParameters runs the edit dialogs. An upload starts with _TEL_PARAMS_1; timer2 sends the
 * rest and timer4 reads the set back and compares it with apm_copy, with timer1 off from the first
 * upload telegram until timer4 ends. config, kept in VFDSetup.cnf, holds the port and whether it
 * opened (Free), which timer1 and SendTelegram check before using Port; timer3 steps through COM1
 * to COM8 for autoconnect.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Ports;

namespace VFDSetup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Serial speed for every CommPort opened here: at startup, on a menu choice and during
        /// autoconnect.
        /// </summary>
        const Int32     _BAUD_RATE = 14400;
        /// <summary>
        /// Counted in timer1 ticks of 150 ms; after 31 ticks (about 4.6 s) without a measurement
        /// telegram the readouts show "- -".
        /// </summary>
        const Int32     _CONNECTED_TIMEOUT = 30;
        const Int32     _nIncomingBuffer = 0x10;
        /// <summary>
        /// Ticks before a parameter read gives up (71 ticks); timer1 counts it at 150 ms (about
        /// 10.6 s), timer4 at its own interval.
        /// </summary>
        const Int32     _RECEPTION_TIMEOUT = 70;
        /// <summary>
        /// Samples stored after stop-at-alarm triggers before the plot freezes; the alarm sample
        /// counts as the first, so the plot freezes on the 51st.
        /// </summary>
        const Int32     _STOP_DELAY = 50;

        /// <summary>
        /// Measurement telegram, handled only by timer1; timer4 skips it.
        /// </summary>
        const Int32     _CMD_MEASUREMENTS = 0xc8;
        /// <summary>
        /// Pixel y threshold Form1_Paint uses to colour the limits: a Curve value below 480 means
        /// power above 5 % (480 = 500 - 4 * 5).
        /// </summary>
        const Int32     _TH = 480;
        /// <summary>
        /// The 22 parameter IDs run consecutively from 0xc9 to 0xde; ID minus _TEL_PARAMS_1 gives
        /// the section index 0..21 that APM copies to or from, and timer2 relies on the run
        /// continuing into _TEL_UPDATE and _TEL_REQUEST.
        /// </summary>
        const Int32     _TEL_PARAMS_1 = 0xc9;
        const Int32     _TEL_PARAMS_2 = 0xca;
        const Int32     _TEL_PARAMS_3 = 0xcb;
        const Int32     _TEL_PARAMS_4 = 0xcc;
        const Int32     _TEL_PARAMS_5 = 0xcd;
        const Int32     _TEL_PARAMS_6 = 0xce;
        const Int32     _TEL_PARAMS_7 = 0xcf;
        const Int32     _TEL_PARAMS_8 = 0xd0;
        const Int32     _TEL_PARAMS_9 = 0xd1;
        const Int32     _TEL_PARAMS_10 = 0xd2;
        const Int32     _TEL_PARAMS_11 = 0xd3;
        const Int32     _TEL_PARAMS_12 = 0xd4;
        const Int32     _TEL_PARAMS_13 = 0xd5;
        const Int32     _TEL_PARAMS_14 = 0xd6;
        const Int32     _TEL_PARAMS_15 = 0xd7;
        const Int32     _TEL_PARAMS_16 = 0xd8;
        const Int32     _TEL_PARAMS_17 = 0xd9;
        const Int32     _TEL_PARAMS_18 = 0xda;
        const Int32     _TEL_PARAMS_19 = 0xdb;
        const Int32     _TEL_PARAMS_20 = 0xdc;
        const Int32     _TEL_PARAMS_21 = 0xdd;
        const Int32     _TEL_PARAMS_22 = 0xde;
        /// <summary>
        /// timer2 sends this and then _TEL_REQUEST right after the last parameter telegram, so the
        /// unit answers with its set for timer4 to verify.
        /// </summary>
        const Int32     _TEL_UPDATE = 0xdf;
        /// <summary>
        /// Asks the unit for its parameters; the code expects the reply as telegrams _TEL_PARAMS_1
        /// to _TEL_PARAMS_22.
        /// </summary>
        const Int32     _TEL_REQUEST = 0xe0;
        const Int32     _TEL_DISABLE = 0xe1;
        const Int32     _TEL_ENABLE = 0xe2;
        const Int32     _TEL_TOGGLE_ACTIVE = 0xe3;
        const Int32     _TEL_CURVE_VAR = 0xe4;
        const Int32     _TEL_RESET = 0xe5;
        const Int32     _TEL_RESET_kWh = 0xe6;
        const Int32     _TEL_DEFAULTS = 0xe7;

        /// <summary>
        /// Plot geometry in pixels: _X_AXIS is the y of the time axis at the bottom, _Y_AXIS the x
        /// of the power axis on the right, _LEFT the x of the frequency axis and _TOP the upper
        /// edge, so 0..100 % spans y 500..100 at 4 px per percent.
        /// </summary>
        const Int32     _TOP        = 100;
        const Int32     _Y_AXIS     = 680;
        const Int32     _X_AXIS     = 500;
        const Int32     _LEFT       = 80;
        const Int32     _ARROW      = 5;
        const Int32     _SPACE      = 20;

        /// <summary>
        /// Kept as fields so the menu handlers and ActivateParameters share them; dlgMeasureCurve
        /// must outlive its ShowDialog call because timer1 feeds it measurements while it is open.
        /// </summary>
        StartUp dlgStart;
        Parameters dlgParams;
        ChangePoints dlgChangePoints;
        MeasureCurve dlgMeasureCurve;

        bool            bActivateParameters;

        string          szPort;                                            // From PC
        /// <summary>
        /// Valid only while config.Free is true; each reopen disposes the previous port first.
        /// </summary>
        CommPort        Port;

        /// <summary>
        /// Set by menu actions that request parameters; while set, timer1 accepts parameter
        /// telegrams and counts the timeout, and a complete set leads to ActivateParameters.
        /// </summary>
        bool            bWaitForParameters;
        /// <summary>
        /// Tick counter shared by timer1's request wait and timer4's verification; whoever starts a
        /// wait resets it to 0.
        /// </summary>
        Int32           nTimeoutOnReception;

        /// <summary>
        /// Next ID timer2 sends during an upload, from _TEL_PARAMS_2 up to _TEL_REQUEST.
        /// </summary>
        Int32           nTelegramNo;

        /// <summary>
        /// Set once the first measurement has triggered the startup parameter request, so that
        /// request goes out only once.
        /// </summary>
        bool            bParametersAskedFor_OnStartup;                     // From RTU
        /// <summary>
        /// Until set, any complete parameter set is accepted, and Form1_Paint shows "Waiting for
        /// parameters..." instead of curves.
        /// </summary>
        bool            bParametersReceived_OnStartup;

        Int32           iPower;
        Int32           iFrequency;

        /// <summary>
        /// Working parameter set: filled from telegrams, edited in the dialogs and sent by
        /// SendTelegram. During verification apm_copy holds what was sent, and apm is rebuilt from
        /// the read-back.
        /// </summary>
        APM             apm;
        APM             apm_copy;

        /// <summary>
        /// True only while the Measure Curve dialog is open; timer1 then forwards each measurement
        /// to it.
        /// </summary>
        bool            bMeasureCurve;

        /// <summary>
        /// Holds the chosen StartUp action for ActivateParameters, but autoconnect reuses it for a
        /// curveHead snapshot, so every menu action that requests parameters sets it first.
        /// </summary>
        Int32           iAction;

        /// <summary>
        /// Ring buffers of 600 samples holding pixel y values, not raw readings. A 0 marks an empty
        /// slot (the arrays start zeroed) or, for the setpoints, no limits defined, and Form1_Paint
        /// skips such slots.
        /// </summary>
        Int32[]         Curve;
        Int32[]         Frequency;
        Int32[]         Setpoint_Max;
        Int32[]         Setpoint_Min;
        /// <summary>
        /// Status bit 0x08 of each sample; a nonzero value draws that sample's limits in gray.
        /// </summary>
        Int32[]         Disabled;
        /// <summary>
        /// Slot the next sample goes into; it is also the oldest slot, so Form1_Paint starts just
        /// after it.
        /// </summary>
        Int32           curveHead;

        /// <summary>
        /// Persisted in VFDSetup.cnf: the port name, the stop-at-alarm choice, and Free, which
        /// records whether Port opened.
        /// </summary>
        Config          config;

        /// <summary>
        /// Set when an upload starts and cleared when apm is saved to a file; FormClosing asks
        /// before discarding.
        /// </summary>
        bool            bChanged;

        /// <summary>
        /// Parameter telegrams counted since the last _TEL_PARAMS_1; timer4 needs exactly 22 to
        /// accept a read-back.
        /// </summary>
        Int32           iTelegramsReceived;
        /// <summary>
        /// timer1 ticks since the last measurement, compared with _CONNECTED_TIMEOUT.
        /// </summary>
        Int32           iConnected;
        /// <summary>
        /// While true, measurements still update the numbers but are neither stored nor drawn, so
        /// the plot freezes; Pause toggles it.
        /// </summary>
        bool            bStop;
        /// <summary>
        /// Samples counted since stop-at-alarm triggered; once nonzero it keeps counting even after
        /// the alarm clears.
        /// </summary>
        Int32           iStop;

        public Form1()
        {
            try
            {
                InitializeComponent();
                config = new Config();
                // All 600 slots start at 0, which the plot treats as empty.
                Disabled = new Int32[600];
                Curve = new Int32[600];
                Frequency = new Int32[600];
                Setpoint_Max = new Int32[600];
                Setpoint_Min = new Int32[600];
                bActivateParameters = false;
                bWaitForParameters = false;
                apm = new APM();
                bMeasureCurve = false;
                curveHead = 0;
                bParametersAskedFor_OnStartup = false;
                bParametersReceived_OnStartup = false;
                bChanged = false;
                iConnected = 0;
                bStop = false;
                iStop = 0;
            }
            catch
            {
                // Disposes whatever was built before the failure, then rethrows, so no half-built
                // form is left running.
                Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Enables only the COM menu items whose text matches a port the system reports, then loads
        /// the configuration and opens the saved port.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            String[] portNames = SerialPort.GetPortNames();
            ToolStripMenuItem[] comPorts = { com_COM1, com_COM2, com_COM3, com_COM4, com_COM5, com_COM6, com_COM7, com_COM8 };

            for (Int32 i = 0; i < portNames.Length; i++)
            {
                String szPort = portNames[i];
                for (Int32 j = 0; j < comPorts.Length; j++)
                {
                    ToolStripMenuItem item = comPorts[j];
                    if (item.Text.Equals(szPort))
                        item.Enabled = true;
                }
            }

            FileStream fs;
            // OpenOrCreate: on the first run the file is created empty and filled with a default
            // Config, which later handlers rely on when they open it with FileMode.Open.
            fs = new FileStream("VFDSetup.cnf", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            BinaryFormatter bf = new BinaryFormatter(); 
            try
            {
                if (fs.Length != 0)
                    config = (Config)bf.Deserialize(fs);
                else
                    bf.Serialize(fs, config);
            }
            finally
            {
                fs.Close();
            }

            for (Int32 i = 0; i < comPorts.Length; i++)
            {
                ToolStripMenuItem item = comPorts[i];
                // Ticks the item for the saved port; if the saved name matches no item, none is
                // ticked.
                if (item.Text.Equals(config.Port))
                    item.Checked = true;
            }

            try
            {
                // Free is set before the open and cleared if it throws; timer1 and SendTelegram do
                // nothing while it is false.
                config.Free = true;
                Port = new CommPort(config.Port, _BAUD_RATE);
            }
            catch (UnauthorizedAccessException)
            {
                config.Free = false;
                MessageBox.Show(config.Port + " occupied!\n" + "Please select another COM-port", "Error");
            }
            catch (IOException)
            {
                config.Free = false;
                MessageBox.Show(config.Port + " does not exist." + "\n" + "Please select another COM-port.", "Error");
            }

            if (config.StopAtAlarm == true)
                stopAtAlarmToolStripMenuItem.Checked = true;
            else
                stopAtAlarmToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Every 150 ms: checks the parameter-request timeout, drains all queued telegrams, then
        /// blanks the readouts if measurements have stopped.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (config.Free == false)
                return;

            // Counts only while a request is pending; after 71 ticks the wait is dropped, so a set
            // arriving later no longer leads to ActivateParameters.
            if (bWaitForParameters == true && ++nTimeoutOnReception > _RECEPTION_TIMEOUT)
            {
                bWaitForParameters = false;
                this.Cursor = Cursors.Default;
                MessageBox.Show("Timeout on receiving parameters!", "Timeout");
            }

            // Incremented on every tick and reset by each measurement, so it counts the ticks
            // since the last one.
            iConnected++;
            Telegram _tegIn = Port.GetIncoming();
            while (_tegIn != null)
            {
                if (_tegIn.Decode())
                {
                    if (_tegIn.ID == _CMD_MEASUREMENTS)
                    {
                        // Power in %, frequency in Hz, then the status bits: max alarm, min alarm,
                        // active, limits disabled.
                        iConnected = 0;
                        iPower = _tegIn[1];
                        iFrequency = _tegIn[2];
                        tb_Power.Text = iPower.ToString();
                        tb_Frequency.Text = iFrequency.ToString();
                        btn_MaxAlarm.Checked = (_tegIn[3] & 0x01) != 0;
                        btn_MinAlarm.Checked = (_tegIn[3] & 0x02) != 0;
                        menu_APMActive.Text = (_tegIn[3] & 0x04) != 0 ? "APM Active" : "APM Inactive";
                        menu_APMActive.BackColor = (_tegIn[3] & 0x04) != 0 ? Color.Green : Color.Red;
                        if (bMeasureCurve == true)
                            dlgMeasureCurve.ShowMeasurement(iFrequency, iPower);
                        // The first measurement shows the link works, so parameters are requested
                        // here once for the startup plot.
                        if (bParametersAskedFor_OnStartup == false)
                        {
                            this.SendTelegram(_TEL_REQUEST);
                            bParametersAskedFor_OnStartup = true;
                        }

                        // While frozen, the numbers and alarm indicators still update, but nothing
                        // is stored, drawn or counted towards the stop.
                        if (bStop == false)
                        {
                            // y positions on Form1_Paint's axes
                            Curve[curveHead] = _X_AXIS - 4 * iPower;
                            // Example: iFrequency 45 gives 500 - 1800 / 15 = 380, on the scale of
                            // 15 per 40 pixels that Form1_Paint labels.
                            Frequency[curveHead] = _X_AXIS - iFrequency * 40 / 15;
                            Setpoint_Max[curveHead] = 0;
                            Setpoint_Min[curveHead] = 0;
                            // A first max frequency of 0 means no setpoints are defined; the slots
                            // then stay 0 and no limit lines are drawn.
                            if (apm.get_FreqSetpoints_Max(0) != 0)
                            {
                                Setpoint_Max[curveHead] = _X_AXIS - 4 * ComputeSetpoint_Max(iFrequency);
                                Setpoint_Min[curveHead] = _X_AXIS - 4 * ComputeSetpoint_Min(iFrequency);
                            }
                            Disabled[curveHead] = _tegIn[3] & 0x08;
                            // Called before curveHead moves, so UpdateCurve finds the new sample
                            // at curveHead and the previous one just before it.
                            UpdateCurve();
                            // Wraps at 600, so the oldest sample is overwritten.
                            if (++curveHead >= 600)
                                curveHead = 0;

                            // Starts on a sample with either alarm bit set while StopAtAlarm is
                            // on, and keeps counting once iStop is above 0. Example: the alarm
                            // sample makes iStop 1; the 51st sample makes it 51 > 50, which
                            // freezes the plot and clears iStop.
                            if (iStop > 0 || (config.StopAtAlarm == true && (_tegIn[3] & 0x03) != 0))
                            {
                                if (++iStop > _STOP_DELAY)
                                {
                                    bStop = true;
                                    iStop = 0;
                                }
                            }
                        }
                    }
                    else if ((bWaitForParameters == true || bParametersReceived_OnStartup == false) && ParametersReceived(_tegIn))
                    {
                        // Reached only when a set is wanted and ParametersReceived returned true
                        // on _TEL_PARAMS_22; when no set is wanted, parameter telegrams are
                        // dropped without touching apm.
                        bParametersReceived_OnStartup = true;
                        lbl_ID.Text = apm.Id;
                        // Repaints so the curves replace "Waiting for parameters..." and the new
                        // Id appears.
                        Invalidate();
                        if (bWaitForParameters == true)
                        {
                            bWaitForParameters = false;
                            this.Cursor = Cursors.Default;
                            BeginInvoke(new MethodInvoker(ActivateParameters));
                        }
                    }
                }
                _tegIn = Port.GetIncoming();
            }

            // Blanks the readouts after more than 30 silent ticks; the next measurement refills
            // them.
            if (iConnected > _CONNECTED_TIMEOUT)
            {
                tb_Power.Text = "- -";
                tb_Frequency.Text = "- -";
            }
        }

        // Goes on with the action of the menu that asked for the parameters. It runs outside
        // timer1's tick, so that timer1 goes on feeding the Measure Curve dialog.
        private void ActivateParameters()
        {
            // Measure Curve records points from live data, derives setpoints from them, then goes
            // on to ChangePoints below.
            if (iAction == StartUp._MEASURE_CURVE)
            {
                dlgMeasureCurve = new MeasureCurve();
                dlgMeasureCurve.CopyAPM2Form(apm);
                bMeasureCurve = true;
                // bMeasureCurve is true only while this modal dialog is open, so timer1 calls
                // ShowMeasurement only on an open dialog.
                DialogResult result = dlgMeasureCurve.ShowDialog();
                bMeasureCurve = false;
                if (result != DialogResult.OK)
                    return;

                // Setpoints on the measured points: the max line above and the min line below
                // each by the default share, with the default response time.
                dlgMeasureCurve.CopyForm2APM(apm);
                for (Int32 i = 0; i < apm.NoOfSetpoints; i++)
                {
                    apm.set_FreqSetpoints_Max(i, apm.get_Points_Frequency(i));
                    apm.set_FreqSetpoints_Min(i, apm.get_Points_Frequency(i));
                    // Example: a measured point of 60 % gives max 60 * (100 + _DEFAULT_MIN) / 100
                    // and min 60 * _DEFAULT_MAX / 100, both truncated to integers; both lines take
                    // the measured frequency.
                    apm.set_PowerSetpoints_Max(i, apm.get_Points_Power(i) * (100 + APM._DEFAULT_MIN) / 100);
                    apm.set_PowerSetpoints_Min(i, apm.get_Points_Power(i) * APM._DEFAULT_MAX / 100);
                    apm.set_ResponsTimes_Max(i, APM._DEFAULT_TR);
                    apm[i] = APM._DEFAULT_TR;
                }
            }

            // Only _PARAMETERS and _IMPORT_APM show the Parameters dialog, and every action except
            // _PARAMETERS then shows ChangePoints, so _MODIFY_WORKING goes straight to
            // ChangePoints. A Cancel returns before anything is sent.
            if (iAction == StartUp._IMPORT_APM || iAction == StartUp._PARAMETERS)
            {
                dlgParams = new Parameters();
                dlgParams.CopyAPM2Dialog(apm);
                if (dlgParams.ShowDialog() != DialogResult.OK)
                    return;
                dlgParams.CopyDialog2APM(apm);
            }

            if (iAction != StartUp._PARAMETERS)
            {
                dlgChangePoints = new ChangePoints();
                dlgChangePoints.CopyAPM2Form(apm);
                if (dlgChangePoints.ShowDialog() != DialogResult.OK)
                    return;
                dlgChangePoints.CopyForm2APM(apm);
            }

            // The wait cursor stays until timer4 finishes the verification.
            Cursor = Cursors.WaitCursor;
            this.SendTelegram(_TEL_PARAMS_1);
            this.bChanged = true;
        }

        // Sends one telegram; the parameter telegrams carry apm's settings. _TEL_PARAMS_1 starts
        // an upload: timer2 sends the rest, then timer4 verifies.
        private void SendTelegram(Int32 id)
        {
            if (config.Free == false)
                return;

            Telegram t = new Telegram();
            t.ID = id;
            // Only parameter IDs carry apm data; the section index is id - _TEL_PARAMS_1, so 0xcb
            // fills section 2.
            if (id >= _TEL_PARAMS_1 && id <= _TEL_PARAMS_22)
                apm.CopyToTelegram(t, id - _TEL_PARAMS_1);
            t.Encode();

            // A 10-byte frame: the 9 encoded telegram bytes followed by the end marker.
            byte[] bytes = new byte[10];
            for (Int32 i = 0; i < 9; i++)
                bytes[i] = (byte)t[i];
            bytes[9] = Telegram._iTelegramEnd;
            Port.WriteArray(bytes);

            // Starting an upload stops timer1 so it cannot consume the read-back telegrams meant
            // for timer4; timer2 then sends one telegram per tick.
            if (id == _TEL_PARAMS_1)
            {
                timer1.Enabled = false;
                nTelegramNo = _TEL_PARAMS_2;
                timer2.Enabled = true;
            }
        }

        // Puts a parameter telegram into apm; true on the last one.
        private bool ParametersReceived(Telegram t)
        {
            if (t.ID < _TEL_PARAMS_1 || t.ID > _TEL_PARAMS_22)
                return false;

            // The first telegram restarts the count, so the count from an earlier broken set is
            // not added to a new one.
            if (t.ID == _TEL_PARAMS_1)
                iTelegramsReceived = 0;
            iTelegramsReceived++;
            // Each telegram fills its own section, so order does not matter; the result is true on
            // the last ID even if some telegrams were lost, which timer4 detects through
            // iTelegramsReceived.
            apm.CopyFromTelegram(t, t.ID - _TEL_PARAMS_1);
            return t.ID == _TEL_PARAMS_22;
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Sends _TEL_PARAMS_2 through _TEL_PARAMS_22, then _TEL_UPDATE and _TEL_REQUEST, one
            // per tick: 23 ticks in all.
            this.SendTelegram(nTelegramNo);
            if (++nTelegramNo > _TEL_REQUEST)
            {
                timer2.Enabled = false;
                timer4.Enabled = true;
                nTimeoutOnReception = 0;
                apm_copy = new APM(apm);                                         // Preserve the old values of parameters in case of verify error
                // A fresh apm is filled only by the read-back, so timer4's comparison sees nothing
                // but what the unit returned.
                apm = new APM();
            }
        }

        /// <summary>
        /// Runs every second during autoconnect. iAction holds curveHead from the previous step; if
        /// curveHead has not moved, no sample arrived from the current port in that second and the
        /// next port is tried. Tag holds the number of the port under test, "0" for the port that
        /// was open when autoconnect started.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            FileStream fs;
            String szPort;

            if (iAction == curveHead)
            {
                Int32 i = Int32.Parse((String)timer3.Tag);

                // After COM8 the search ends, and the port still ticked in the menu is reopened
                // through com_COM1_Click, which also saves it.
                if (8 == i)
                {
                    this.Cursor = Cursors.Default;
                    timer3.Enabled = false;
                    MessageBox.Show("APM450 not found on any port", "Auto connect");
                    foreach (ToolStripMenuItem item in new ToolStripMenuItem[] { com_COM1, com_COM2, com_COM3, com_COM4, com_COM5, com_COM6, com_COM7, com_COM8 })
                        if (item.Checked)
                            com_COM1_Click(item, EventArgs.Empty);              // Back to the configured port
                }
                else
                {
                    // Example: Tag "3" with no new sample moves on to COM4 and stores "4".
                    i++;
                    szPort = "COM" + i.ToString();
                    timer3.Tag = i.ToString();

                    // Disposes only a port that opened; a failed open left Free false.
                    if (config.Free == true)
                        Port.Dispose();

                    // A failed open leaves Free false, so timer1 stays idle for that second and
                    // the next tick moves on.
                    config.Free = true;
                    try
                    {
                        Port = new CommPort(szPort, _BAUD_RATE);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        config.Free = false;
                    }
                    catch (IOException)
                    {
                        config.Free = false;
                    }
                    // Snapshot that the next tick compares against.
                    iAction = curveHead;
                }
            }
            else
            {
                // curveHead moved, so the current port is delivering measurements; it is stored in
                // config, ticked in the menu and saved.
                this.Cursor = Cursors.Default;
                timer3.Enabled = false;
                szPort = timer3.Tag.Equals("0") ? config.Port : "COM" + timer3.Tag;   // "0": the open port answered
                config.Port = szPort;
                com_COM1.Checked = false;
                com_COM2.Checked = false;
                com_COM3.Checked = false;
                com_COM4.Checked = false;
                com_COM5.Checked = false;
                com_COM6.Checked = false;
                com_COM7.Checked = false;
                com_COM8.Checked = false;
                if (com_COM1.Text.Equals(szPort))
                    com_COM1.Checked = true;
                if (com_COM2.Text.Equals(szPort))
                    com_COM2.Checked = true;
                if (com_COM3.Text.Equals(szPort))
                    com_COM3.Checked = true;
                if (com_COM4.Text.Equals(szPort))
                    com_COM4.Checked = true;
                if (com_COM5.Text.Equals(szPort))
                    com_COM5.Checked = true;
                if (com_COM6.Text.Equals(szPort))
                    com_COM6.Checked = true;
                if (com_COM7.Text.Equals(szPort))
                    com_COM7.Checked = true;
                if (com_COM8.Text.Equals(szPort))
                    com_COM8.Checked = true;

                // FileMode.Open works because Form1_Load created the file.
                fs = new FileStream("VFDSetup.cnf", FileMode.Open, FileAccess.Write);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, this.config);
                fs.Close();
            }
        }

        /// <summary>
        /// Runs during verification; no Interval is set in the designer, so the WinForms default of
        /// 100 ms applies and the timeout is about 7 s.
        /// </summary>
        private void timer4_Tick(object sender, EventArgs e)
        {
            // On timeout apm is restored from apm_copy and timer1 resumes.
            if (++nTimeoutOnReception > _RECEPTION_TIMEOUT)
            {
                nTimeoutOnReception = 0;
                this.Cursor = Cursors.Default;
                timer4.Enabled = false;
                timer1.Enabled = true;
                apm = new APM(apm_copy);
                MessageBox.Show("Timeout on receiving parameters!", "Timeout");
            }

            Telegram _tegIn = Port.GetIncoming();
            while (_tegIn != null)
            {
                if (_tegIn.Decode())
                {
                    // Measurements are skipped; the block runs once a telegram completes the set
                    // with _TEL_PARAMS_22.
                    if (_tegIn.ID != _CMD_MEASUREMENTS && ParametersReceived(_tegIn))
                    {
                        nTimeoutOnReception = 0;
                        timer4.Enabled = false;
                        this.Cursor = Cursors.Default;
                        // A count of 22 means every section from _TEL_PARAMS_1 onward arrived.
                        if (this.iTelegramsReceived == 22)
                        {
                            // Compares the sent set with the read-back through APM.Equals; on a
                            // mismatch the sent values go back into apm.
                            if (!apm_copy.Equals(apm))
                            {
                                apm = new APM(apm_copy);
                                if (MessageBox.Show("Parameters not transferred correctly!", "Verify error", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                                {
                                    this.Cursor = Cursors.WaitCursor;
                                    this.SendTelegram(_TEL_PARAMS_1);
                                }
                                else
                                    timer1.Enabled = true;
                            }
                            else
                            {
                                // A requested kWh reset counts as failed if the read-back still
                                // shows more than 1 kWh.
                                if (apm_copy.Reset_kWh == true)
                                {
                                    if (apm.KWh > 1)
                                        MessageBox.Show("kWh count not reset!", "Reset error", MessageBoxButtons.OK);
                                    apm_copy.Reset_kWh = false;
                                }

                                // After a good upload the unit is toggled active if the last
                                // measurement reported it inactive.
                                if (menu_APMActive.Text.Equals("APM Inactive") == true)
                                    SendTelegram(_TEL_TOGGLE_ACTIVE);

                                timer1.Enabled = true;                                // Re-enable the measurement timer
                            }
                        }
                        else
                        {
                            apm = new APM(apm_copy);
                            if (MessageBox.Show("Not all telegrams received in the transmission!", "Reception error", MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                this.SendTelegram(_TEL_PARAMS_1);
                            }
                            else
                                timer1.Enabled = true;                                // Re-enable the measurement timer
                            // Leaves the loop; telegrams still queued stay in Port for the next
                            // reader.
                            break;
                        }
                    }
                }
                _tegIn = Port.GetIncoming();
            }
        }

        /// <summary>
        /// Shows the StartUp dialog and branches on its Action: build a curve from scratch, import
        /// a .vfd file, or request the unit's parameters and let ActivateParameters go on from
        /// iAction.
        /// </summary>
        private void NewCurveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FileStream fs;

            dlgStart = new StartUp();
            if (dlgStart.ShowDialog() == DialogResult.OK)
            {
                this.iAction = dlgStart.Action;
                // _MAKE_CURVE: Parameters dialog, then a generated setpoint line, then
                // ChangePoints, then an upload.
                if (dlgStart.Action == StartUp._MAKE_CURVE)
                {
                    apm.NoOfSetpoints = dlgStart.Points;              // Recieved from the form
                    apm.MinFrequency = dlgStart.MinFreq;
                    apm.MaxFrequency = dlgStart.MaxFreq;
                    apm.set_Points_Frequency(0, 0);
                    dlgParams = new Parameters();
                    dlgParams.CopyAPM2Dialog(apm);

                    // Open Parameters Setting Dialog Wizard
                    if (dlgParams.ShowDialog() == DialogResult.OK)
                    {
                        dlgParams.CopyDialog2APM(apm);

                        // Construct setpoint line based on initial values
                        Int32 iPowerIncrement = 60 / (apm.NoOfSetpoints - 1);
                        // Example: 4 points, MinFrequency 10 and MaxFrequency 50 give a power step
                        // of 60 / 3 = 20 and a frequency step of (2 - 10 + 50) * 10 / 3 = 140, so
                        // points sit at 110, 250 and 390 with max power 30, 50 and 70. In each
                        // generated point min power is 20 below max, and both lines share the
                        // frequencies.
                        Int32 iFreqIncrement = (2 - apm.MinFrequency + apm.MaxFrequency) * 10 / (apm.NoOfSetpoints - 1);
                        Int32 iFreqConstruct = 0;
                        Int32 iPowerConstruct = 30;
                        Int32 setPoint = 0;
                        for (; setPoint < apm.NoOfSetpoints - 1; setPoint++)
                        {
                            apm.set_PowerSetpoints_Max(setPoint, iPowerConstruct);
                            apm.set_PowerSetpoints_Min(setPoint, apm.get_PowerSetpoints_Max(setPoint) - 20);
                            apm.set_FreqSetpoints_Max(setPoint, (apm.MinFrequency + 1) * 10 + iFreqConstruct);
                            apm.set_FreqSetpoints_Min(setPoint, apm.get_FreqSetpoints_Max(setPoint));
                            iFreqConstruct += iFreqIncrement;
                            iPowerConstruct += iPowerIncrement;
                        }

                        // The last point is set directly, so the line ends at 90/70 and
                        // (MaxFrequency + 3) * 10 whatever truncation did to the steps; in the
                        // example that is (50 + 3) * 10 = 530.
                        apm.set_PowerSetpoints_Max(setPoint, 90);
                        apm.set_PowerSetpoints_Min(setPoint, 70);
                        apm.set_FreqSetpoints_Max(setPoint, (apm.MaxFrequency + 3) * 10);
                        apm.set_FreqSetpoints_Min(setPoint, apm.get_FreqSetpoints_Max(setPoint));

                        // Open Change points dialog wizard
                        dlgChangePoints = new ChangePoints();
                        dlgChangePoints.CopyAPM2Form(apm);
                        if (dlgChangePoints.ShowDialog() == DialogResult.OK)
                        {
                            dlgChangePoints.CopyForm2APM(apm);
                            Cursor = Cursors.WaitCursor;
                            this.SendTelegram(_TEL_PARAMS_1);
                            this.bChanged = true;
                        }
                    }
                }
                else if (dlgStart.Action == StartUp._IMPORT_FILE)
                {
                    var openFileDialog = new OpenFileDialog();
                    openFileDialog.CheckFileExists = false;
                    openFileDialog.DefaultExt = "vfd";
                    openFileDialog.Filter = "Parameter files (*.vfd)|*.vfd";
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        fs = null;
                        try
                        {
                            fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
                            BinaryFormatter bf = new BinaryFormatter();
                            bf.Binder = new APMBinder();                    // A parameter file holds an APM alone
                            // An empty file is rejected here; a missing file makes FileMode.Open
                            // throw. Both cases reach the catch, which shows the message and sends
                            // nothing.
                            if (fs.Length == 0)
                                throw new Exception("File not found (Import)");
                            this.apm = (APM)bf.Deserialize(fs);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "Error");
                            return;
                        }
                        finally
                        {
                            if (fs != null)
                                fs.Close();
                        }
                        dlgParams = new Parameters();
                        dlgParams.CopyAPM2Dialog(apm);
                        if (dlgParams.ShowDialog() == DialogResult.OK)
                        {
                            dlgParams.CopyDialog2APM(apm);
                            dlgChangePoints = new ChangePoints();
                            dlgChangePoints.CopyAPM2Form(apm);
                            if (dlgChangePoints.ShowDialog() == DialogResult.OK)
                            {
                                dlgChangePoints.CopyForm2APM(apm);
                                Cursor = Cursors.WaitCursor;
                                this.SendTelegram(_TEL_PARAMS_1);
                                this.bChanged = true;
                            }
                        }
                    }
                }
                else if (dlgStart.Action == StartUp._IMPORT_APM)
                {
                    // Request only; timer1 collects the reply, and ActivateParameters continues
                    // according to the iAction set above.
                    this.SendTelegram(_TEL_REQUEST);
                    this.bWaitForParameters = true;
                    this.nTimeoutOnReception = 0;
                    Cursor = Cursors.WaitCursor;
                }
                else
                {
                    this.SendTelegram(_TEL_REQUEST);
                    this.bWaitForParameters = true;
                    this.nTimeoutOnReception = 0;
                    Cursor = Cursors.WaitCursor;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Saves apm with BinaryFormatter as a .vfd file, which the import branch reads back; the
        /// suggested name is apm.Id.
        /// </summary>
        private void saveToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.FileName = apm.Id;
            saveFileDialog.DefaultExt = "vfd";
            saveFileDialog.Filter = "Parameter files (*.vfd)|*.vfd";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.OpenOrCreate, FileAccess.Write);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, this.apm);
                fs.Close();
                // Saving clears bChanged, so closing no longer asks.
                bChanged = false;
            }
            Invalidate();
        }

        /// <summary>
        /// Scrolls the plot one pixel left by copying the screen area from x 81 to x 80, clears
        /// column 678 and draws the newest power and limit segment between x 677 and 678. Frequency
        /// and the limit colours appear only when Form1_Paint redraws.
        /// </summary>
        private void UpdateCurve()
        {
            Int32 index;
            Graphics gfx = CreateGraphics();
            Pen RedPen = new Pen(Color.Red);
            Pen BluePen = new Pen(Color.Blue);
            Point placeSrc = new Point();
            placeSrc.X = 81;
            placeSrc.Y = _TOP;
            Point placeDest = new Point();
            placeDest.X = _LEFT;
            placeDest.Y = _TOP;
            Size sizeImg = new Size(599, 400);
            gfx.CopyFromScreen(this.PointToScreen(placeSrc),    // Source 
                placeDest,                                      // Destination
                sizeImg,                                        // Size
                CopyPixelOperation.SourceCopy);                 // Shifting
            gfx.FillRectangle(SystemBrushes.Control, 678, _TOP, 1, 399);   // Column 679 holds the y axis

            index = this.curveHead;
            // At curveHead 0 there is no earlier slot in the array, so no segment is drawn on the
            // wrap.
            if (index != 0)
                gfx.DrawLine(BluePen, 677, this.Curve[index - 1], 678, this.Curve[index]);
            // Limits are drawn only once setpoints exist, as in timer1.
            if (apm.get_FreqSetpoints_Max(0) != 0)
            {
                if (index != 0)
                {
                    gfx.DrawLine(RedPen, 677, this.Setpoint_Max[index - 1], 678, this.Setpoint_Max[index]);
                    gfx.DrawLine(RedPen, 677, this.Setpoint_Min[index - 1], 678, this.Setpoint_Min[index]);
                }
            }
            gfx.Dispose();
            BluePen.Dispose();
            RedPen.Dispose();
        }

        /// <summary>
        /// Interpolates the max power limit at iFreq along the max setpoint line and holds the end
        /// values outside it; the result is in percent, truncated to an integer.
        /// </summary>
        private Int32 ComputeSetpoint_Max(Int32 iFreq)
        {
            Int32 i  = 0, index = 0;

            // The search assumes ascending setpoint frequencies: it stops at the first point whose
            // frequency is at or above iFreq.
            if (iFreq > apm.get_FreqSetpoints_Max(0))
            {
                for (i = 0; i < apm.NoOfSetpoints; i++)
                {
                    index = i + 1;
                    if (iFreq <= apm.get_FreqSetpoints_Max(index))
                        break;
                }
            }
            // index is NoOfSetpoints when iFreq lies beyond the last point, and 0 when it is at or
            // below the first. Example: points (110, 30) and (200, 90) with iFreq 155 give (90 -
            // 30) * (155 - 110) / (200 - 110) + 30 = 60.
            if (index == apm.NoOfSetpoints)
                return (apm.get_PowerSetpoints_Max(index-1));
            else if (index == 0)
                return (apm.get_PowerSetpoints_Max(0));
            else
                return ((apm.get_PowerSetpoints_Max(index) - apm.get_PowerSetpoints_Max(index - 1)) *
                         (iFreq - apm.get_FreqSetpoints_Max(index - 1)) /
                         (apm.get_FreqSetpoints_Max(index) - apm.get_FreqSetpoints_Max(index - 1)) +
                         apm.get_PowerSetpoints_Max(index - 1));
        }

        /// <summary>
        /// Same interpolation as ComputeSetpoint_Max, along the min line's frequency and power
        /// setpoints.
        /// </summary>
        private Int32 ComputeSetpoint_Min(Int32 iFreq)
        {
            Int32 i = 0, index = 0;

            if (iFreq > apm.get_FreqSetpoints_Min(0))
            {
                for (i = 0; i < apm.NoOfSetpoints; i++)
                {
                    index = i + 1;
                    if (iFreq <= apm.get_FreqSetpoints_Min(index))
                        break;
                }
            }
            if (index == apm.NoOfSetpoints)
                return (apm.get_PowerSetpoints_Min(index - 1));
            else if (index == 0)
                return (apm.get_PowerSetpoints_Min(0));
            else
                return ((apm.get_PowerSetpoints_Min(index) - apm.get_PowerSetpoints_Min(index - 1)) *
                         (iFreq - apm.get_FreqSetpoints_Min(index - 1)) /
                         (apm.get_FreqSetpoints_Min(index) - apm.get_FreqSetpoints_Min(index - 1)) +
                         apm.get_PowerSetpoints_Min(index - 1));
        }

        /// <summary>
        /// Draws the axes, scales and legends; once parameters have arrived it draws the whole
        /// 600-slot history from oldest to newest, and until then a waiting text.
        /// </summary>
        private void Form1_Paint(System.Object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            Int32 x, y, Val;
            Int32 i, j, k;
            StringFormat strFormat = new StringFormat();
            Pen blackPen = new Pen(Color.Black);
            Font arialFont = new Font("Arial", 12, GraphicsUnit.Pixel);
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            SolidBrush redBrush = new SolidBrush(Color.Red);
            SolidBrush blueBrush = new SolidBrush(Color.Blue);
            SolidBrush brownBrush = new SolidBrush(Color.Brown);

            Pen PowerPen = new Pen(Color.Blue);
            Pen PLPen  = new Pen(Color.Red);
            Pen MetricsPen = new Pen(Color.Gray);
            Pen GreenPen = new Pen(Color.Green);
            Pen DroopPen = new Pen(Color.Violet);
            Pen FreqPen = new Pen(Color.Brown);

            PowerPen.Width = 2;
            PLPen.Width = 2;
            MetricsPen.Width = 2;
            DroopPen.Width = 2;
            GreenPen.Width = 2;
            blackPen.Width = 2;
            FreqPen.Width = 2;

            // Draw axis
            gfx.DrawLine(blackPen, _LEFT - _ARROW, _X_AXIS, _Y_AXIS + _SPACE, _X_AXIS);            // x axis
            // Arrowhead at the right end of the time axis, which runs along y 500 from x 75 to
            // 700.
            gfx.DrawLine(blackPen, _Y_AXIS + _SPACE - _ARROW, _X_AXIS - _ARROW, _Y_AXIS + _SPACE, _X_AXIS);
            gfx.DrawLine(blackPen, _Y_AXIS + _SPACE - _ARROW, _X_AXIS + _ARROW, _Y_AXIS + _SPACE, _X_AXIS);
            // Power axis at x 680 with its arrow at the top; the brown frequency axis at x 80 is
            // drawn the same way.
            gfx.DrawLine(blackPen, _Y_AXIS, _LEFT, _Y_AXIS, _X_AXIS + _ARROW);                     // y axis
            gfx.DrawLine(blackPen, _Y_AXIS - _ARROW, _LEFT + _ARROW, _Y_AXIS, _LEFT);
            gfx.DrawLine(blackPen, _Y_AXIS + _ARROW, _LEFT + _ARROW, _Y_AXIS, _LEFT);
            gfx.DrawLine(FreqPen, _LEFT, _LEFT, _LEFT, _X_AXIS + _ARROW);                          // Frequency
            gfx.DrawLine(FreqPen, _LEFT - _ARROW, _LEFT + _ARROW, _LEFT, _LEFT);
            gfx.DrawLine(FreqPen, _LEFT + _ARROW, _LEFT + _ARROW, _LEFT, _LEFT);

            // Calibrate
            strFormat.Alignment = StringAlignment.Near;
            strFormat.LineAlignment = StringAlignment.Center;
            // Power ticks every 40 px from y 460 up to 100, labelled 10 to 100, matching 4 px per
            // percent.
            for (j = 10, y = _X_AXIS - 40; y >= _TOP; y -= 40, j += 10)        // Y-axis
            {
                gfx.DrawLine(blackPen, new Point(_Y_AXIS, y), new Point(_Y_AXIS + _ARROW, y));
                gfx.DrawString(j.ToString(), arialFont, blackBrush, new Point(690, y), strFormat);
            }

            strFormat.Alignment = StringAlignment.Far;
            // Frequency ticks at the same heights, labelled 15 to 150: the 40 px per 15 scale that
            // timer1 uses.
            for (k = 15, x = _X_AXIS - 40; x >= _TOP; x -= 40, k += 15)            // Z-axis
            {
                gfx.DrawLine(blackPen, new Point(_LEFT, x), new Point(_LEFT - _ARROW, x));
                gfx.DrawString(k.ToString(), arialFont, blackBrush, new Point(70, x), strFormat);
            }

            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Near;
            // Time ticks every 100 px to the left of the power axis, from x 580 down to 80,
            // labelled -10 to -60.
            for (i = -10, Val = _Y_AXIS - 100; Val >= _LEFT; Val -= 100, i = i - 10)
            {
                gfx.DrawLine(blackPen, Val, _X_AXIS, Val, 505);
                gfx.DrawString(i.ToString(), arialFont, blackBrush, new Point(Val, 510), strFormat);
            }

            gfx.DrawString("Power [kW%]", arialFont, blueBrush, _Y_AXIS, 45, strFormat);
            gfx.DrawString("Limits [kW%]", arialFont, redBrush, _Y_AXIS, 60, strFormat);
            gfx.DrawString("Frequency [Hz]", arialFont, brownBrush, _LEFT, 60, strFormat);
            strFormat.Alignment = StringAlignment.Near;
            gfx.DrawString("Time [s]", arialFont, blackBrush, _Y_AXIS, 510, strFormat);
            if (bParametersReceived_OnStartup == true)
            {

                // Drawing starts two slots past curveHead: prev = head + 1 is the oldest stored
                // sample, and stepping until index returns to curveHead draws 598 segments at x 81
                // to 678. Example: head 599 gives index 1 and prev 0.
                Int32 head = curveHead;

                // Draw the curves
                Int32 index = head + 2;
                Int32 prev = index - 1;
                if (index > 599)
                    index -= 600;
                if (prev > 599)
                    prev -= 600;
                Int32 newX = _LEFT + 1;
                if (index != head)
                    do
                    {
                        Int32 oldY = Curve[prev];
                        // Segments starting from an empty slot are skipped, so a part-filled
                        // buffer draws only from where its data begins.
                        if (oldY != 0)
                        {
                            gfx.DrawLine(PowerPen, new Point(newX,  Curve[index]), 
                                                   new Point(newX - 1, Curve[prev]));
                            gfx.DrawLine(FreqPen, new Point(newX,  Frequency[index]), 
                                                  new Point(newX - 1, Frequency[prev]));
                        }
                        if (Setpoint_Max[prev] != 0)
                        {
                            // Gray when the sample had limits disabled; otherwise red for max or
                            // green for min while power is above 5 %, and violet at or below 5 %.
                            if (Disabled[prev] != 0)
                                gfx.DrawLine(MetricsPen, new Point(newX,  Setpoint_Max[index]), 
                                                         new Point(newX - 1, Setpoint_Max[prev]));
                            else
                                if (Curve[index] < _TH)
                                    gfx.DrawLine(PLPen, new Point(newX,  Setpoint_Max[index]), 
                                                        new Point(newX - 1, Setpoint_Max[prev]));
                                else
                                    gfx.DrawLine(DroopPen, new Point(newX,  Setpoint_Max[index]), 
                                                           new Point(newX - 1, Setpoint_Max[prev]));
                        }

                        if (Setpoint_Min[prev] != 0)
                        {
                            if (Disabled[prev] != 0)
                                gfx.DrawLine(MetricsPen, new Point(newX,  Setpoint_Min[index]), 
                                                         new Point(newX - 1, Setpoint_Min[prev]));
                            else
                                if (Curve[index] < _TH)
                                    gfx.DrawLine(GreenPen, new Point(newX,  Setpoint_Min[index]), 
                                                           new Point(newX - 1, Setpoint_Min[prev]));
                                else
                                    gfx.DrawLine(DroopPen, new Point(newX,  Setpoint_Min[index]), 
                                                           new Point(newX - 1, Setpoint_Min[prev]));
                        }
                        newX++;
                        prev = index;
                        index++;
                        if (index >= 600)
                            index = 0;
                    }
                    while (index != this.curveHead);
            }
            else
            {
                gfx.DrawString("Waiting for parameters...", arialFont, blackBrush, new Point(300, 300));
                // The readouts are blanked while waiting; the next measurement refills them.
                tb_Power.Text = "- -";
                tb_Frequency.Text = "- -";
            }
        }

        /// <summary>
        /// Shared by all eight COM items, with the sender's text naming the port. The choice is
        /// ticked and saved even when the open fails; Free is then false, so timer1 and
        /// SendTelegram stay idle until a port opens.
        /// </summary>
        private void com_COM1_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;

            if (config.Free == true)
                Port.Dispose();

            config.Free = true;
            try
            {
                Port = new CommPort(item.Text, _BAUD_RATE);
            }
            catch (UnauthorizedAccessException)
            {
                config.Free = false;
                MessageBox.Show(item.Text + " occupied!", "Error");
            }
            catch (IOException)
            {
                config.Free = false;
                MessageBox.Show(item.Text + " does not exist." + "\n" + "Please select another COM-port.", "Error");
            }

            com_COM1.Checked = false;
            com_COM2.Checked = false;
            com_COM3.Checked = false;
            com_COM4.Checked = false;
            com_COM5.Checked = false;
            com_COM6.Checked = false;
            com_COM7.Checked = false;
            com_COM8.Checked = false;
            item.Checked = true;

            config.Port = item.Text;
            FileStream fs = new FileStream("VFDSetup.cnf", FileMode.Open, FileAccess.Write);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fs, this.config);
            fs.Close();
        }

        private void com_Autoconnect_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            timer3.Enabled = true;
            // Tag "0" makes timer3 test the current port first: if a sample arrives within the
            // first second, that port is kept.
            timer3.Tag = "0";
            iAction = curveHead;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            About dlg = new About();
            dlg.ShowDialog();
            Invalidate();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Asks only when an upload has happened since the last save; answering No cancels the
        /// close.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bChanged == true)
                if (MessageBox.Show("Exit without saving to file?", "Quit", MessageBoxButtons.YesNo) == DialogResult.No)  
                { 
                    Invalidate(); 
                    e.Cancel = true; 
                }
        }

        /// <summary>
        /// The item's text and colour change only when a later measurement reports the new state in
        /// bit 0x04.
        /// </summary>
        private void menu_APMActive_Click(object sender, EventArgs e)
        {
            SendTelegram(_TEL_TOGGLE_ACTIVE);
        }

        /// <summary>
        /// Space sends _TEL_RESET; Pause freezes or resumes the plot.
        /// </summary>
        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
                SendTelegram(_TEL_RESET);
            if (e.KeyCode == Keys.Pause)
                bStop = !bStop;
        }

        private void stopAtAlarmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            config.StopAtAlarm = stopAtAlarmToolStripMenuItem.Checked;
            FileStream fs = new FileStream("VFDSetup.cnf", FileMode.Open, FileAccess.Write);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fs, this.config);
            fs.Close();
        }

        /// <summary>
        /// Requests parameters; when they arrive, ActivateParameters goes straight to ChangePoints
        /// and then uploads.
        /// </summary>
        private void modifyWorkingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.iAction = StartUp._MODIFY_WORKING;
            this.SendTelegram(_TEL_REQUEST);
            this.bWaitForParameters = true;
            this.nTimeoutOnReception = 0;
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Requests parameters; when they arrive, ActivateParameters shows only the Parameters
        /// dialog before uploading.
        /// </summary>
        private void modifyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SendTelegram(_TEL_REQUEST);
            this.iAction = StartUp._PARAMETERS;
            this.bWaitForParameters = true;
            this.nTimeoutOnReception = 0;
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Sends _TEL_DEFAULTS only after the user confirms.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("All parameters in APM450 will be reset to factory settings!", "Factory Settings", MessageBoxButtons.OKCancel) == DialogResult.OK)
                this.SendTelegram(_TEL_DEFAULTS);
        }
    }
}
