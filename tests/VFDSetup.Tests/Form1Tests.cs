/*
 * Runs Form1 against the Device program, or against a raw stream on a Line, and checks each menu
 * job through the form's private fields. Answer's timer replies to modal dialogs and keeps ticking
 * inside their message loops, so a PerformClick that opens a dialog returns only after the dialog
 * closes, and its outcome can be asserted on the next line. Waits go through Line.Until. Saved
 * settings are read back from VFDSetup.cnf with BinaryFormatter, and Dispose closes every form
 * that Start opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using VFDSetup;
using Xunit;
using Timer = System.Windows.Forms.Timer;

// The jobs of the main window, run as the README starts the program: Form1 on COM1 of a fresh
// folder, the device stand-in on the other end.
public class Form1Tests : IDisposable
{
    /// <summary>
    /// 0xc9 is the first of the 22 parameter telegrams and 0xe0 the request for them, as in the
    /// Device program.
    /// </summary>
    const int _TEL_PARAMS_1 = 0xc9, _TEL_REQUEST = 0xe0;

    /// <summary>
    /// Every form that Start opens, so that Dispose can close it.
    /// </summary>
    List<Form1> forms = new List<Form1>();

    // Mono's file dialogs open in the desktop folder and save nothing where it is missing.
    public Form1Tests()
    {
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
    }

    Form1 Start()
    {
        // Each test may start more than one form, and all of them share the same line.
        Form1 form = new Form1();
        forms.Add(form);
        form.Show();
        return form;
    }

    // The program on the device stand-in, once it shows the device's ID.
    Form1 StartOnDevice(Line line)
    {
        line.StartDevice();
        Form1 form = Start();
        // The ID label shows the Device program's factory Id once the parameters have arrived.
        Assert.True(Line.Until(() => Get<Label>(form, "lbl_ID").Text == "PUMP 1"));
        return form;
    }

    // A form left open would go on reading a line that is gone.
    public void Dispose()
    {
        foreach (Form1 form in forms)
            form.Dispose();
    }

    // Answers the dialogs that the program opens: reply gets the newest one that is shown, outside
    // the timer's tick, so that the timer goes on while a reply opens another dialog.
    static Timer Answer(Action<Form> reply)
    {
        Timer timer = new Timer();
        timer.Interval = 300;
        timer.Tick += delegate
        {
            // The newest open form is last in OpenForms; Form1 itself and hidden forms are left
            // alone.
            Form f = Application.OpenForms[Application.OpenForms.Count - 1];
            if (!(f is Form1) && f.Visible)
                f.BeginInvoke(reply, f);
        };
        timer.Start();
        return timer;
    }

    // OK, Continue, Done, Save or Open; the captions of message boxes are noted.
    static void Accept(Form f, List<string> captions)
    {
        // Message boxes are told apart by their type's name. When captions is null, as in
        // AboutOpensAndCloses, any message box reaching this line would throw.
        if (f.GetType().Name == "MessageBoxForm")
            captions.Add(f.Text);
        (f.AcceptButton ?? f.CancelButton).PerformClick();
    }

    static T Get<T>(Form1 form, string name)
    {
        return Priv.Get<T>(form, name);
    }

    static APM Apm(Form1 form)
    {
        return Get<APM>(form, "apm");
    }

    // An upload has ended once timer1 runs again after it.
    static bool Uploaded(Form1 form)
    {
        return Get<bool>(form, "bChanged") && Get<Timer>(form, "timer1").Enabled;
    }

    static object Config()
    {
        // Reads the settings object that the program saved in the working folder; Setting then
        // takes one property of it by name through reflection.
        using (FileStream fs = File.OpenRead("VFDSetup.cnf"))
            return new BinaryFormatter().Deserialize(fs);
    }

    static object Setting(object config, string name)
    {
        return config.GetType().GetProperty(name).GetValue(config, null);
    }

    [Fact]
    public void StartOpensThePortAndShowsTheDevice()
    {
        using (Line line = new Line())
        {
            line.StartDevice();
            Form1 form = Start();
            // The menu, the window size and the saved port COM1 are checked at once; the startup
            // flag is checked only after the ID has arrived.
            Assert.Equal("COM8", Get<ToolStripMenuItem>(form, "com_COM8").Text);
            Assert.Equal(new Size(740, 570), form.ClientSize);
            Assert.Equal("COM1", Setting(Config(), "Port"));
            Assert.True(Line.Until(() => Get<Label>(form, "lbl_ID").Text == "PUMP 1"));
            Assert.True(Get<bool>(form, "bParametersReceived_OnStartup"));
        }
    }

    [Fact]
    public void MeasurementsFillTheBoxesAndTheChart()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            // Typed on the Device program's input: 50 % power at 40 Hz, which it then sends every
            // 100 ms.
            line.Type("50 40");
            Assert.True(Line.Until(() => Get<TextBox>(form, "tb_Power").Text == "50" && Get<TextBox>(form, "tb_Frequency").Text == "40"));
            // curveHead is the next slot of a ring of 600, so the newest sample is the one before
            // it: a curveHead of 0 gives 599.
            int last = (Get<int>(form, "curveHead") + 599) % 600;
            // The expected rows are 500 less 4 per percent, so 50 % is 300, and 500 less 40/15 per
            // Hz, so 40 Hz is 500 - 1600/15 = 394 in integer division.
            Assert.Equal(300, Get<int[]>(form, "Curve")[last]);
            Assert.Equal(500 - 40 * 40 / 15, Get<int[]>(form, "Frequency")[last]);
            // The factory max line runs from 45 % at 35 Hz to 60 % at 50 Hz, the min line 20 below.
            Assert.Equal(500 - 4 * 50, Get<int[]>(form, "Setpoint_Max")[last]);
            // 40 Hz is a third of the way from 35 to 50 Hz, so the max line is at 50 % and the min
            // line at 30 %, rows 300 and 380.
            Assert.Equal(500 - 4 * 30, Get<int[]>(form, "Setpoint_Min")[last]);
            Assert.Equal(0, Get<int[]>(form, "Disabled")[last]);
        }
    }

    [Fact]
    public void SilenceShowsDashes()
    {
        using (Line line = new Line())
        {
            // A raw stream instead of the Device program: one measurement, then silence.
            Stream device = line.Open();
            Form1 form = Start();
            Line.Send(device, 0xc8, 70, 30, 0);
            Assert.True(Line.Until(() => Get<TextBox>(form, "tb_Power").Text == "70"));
            // Allows up to 8 s for both boxes to fall back to dashes after the last measurement.
            Assert.True(Line.Until(() => Get<TextBox>(form, "tb_Power").Text == "- -", 8000));
            Assert.Equal("- -", Get<TextBox>(form, "tb_Frequency").Text);
        }
    }

    [Fact]
    public void AlarmStopsTheChartAndSpaceResetsIt()
    {
        using (Line line = new Line())
        {
            line.StartDevice();
            Form1 form = Start();
            ToolStripMenuItem stop = Get<ToolStripMenuItem>(form, "stopAtAlarmToolStripMenuItem");
            stop.PerformClick();
            // The menu choice is already in VFDSetup.cnf right after the click.
            Assert.Equal(true, Setting(Config(), "StopAtAlarm"));
            // The Device program keeps its max alarm set until it is reset.
            line.Type("50 40 max");
            Assert.True(Line.Until(() => Get<RadioButton>(form, "btn_MaxAlarm").Checked && !Get<RadioButton>(form, "btn_MinAlarm").Checked));
            // The first alarm reading does not stop the chart; it must stop within 10 s.
            Assert.False(Get<bool>(form, "bStop"));
            Assert.True(Line.Until(() => Get<bool>(form, "bStop"), 10000));
            int head = Get<int>(form, "curveHead");
            // Waits 500 ms on a condition that never holds, and the head must not move in that
            // time.
            Line.Until(() => false, 500);
            Assert.Equal(head, Get<int>(form, "curveHead"));

            // Space clears the alarm lamp, and Pause then lets the chart run again.
            Priv.Call(form, "Form1_KeyUp", form, new KeyEventArgs(Keys.Space));
            Assert.True(Line.Until(() => !Get<RadioButton>(form, "btn_MaxAlarm").Checked));
            Priv.Call(form, "Form1_KeyUp", form, new KeyEventArgs(Keys.Pause));
            Assert.True(Line.Until(() => Get<int>(form, "curveHead") != head));

            // A second form reads StopAtAlarm back from the saved settings.
            Form1 again = Start();
            Assert.True(Get<ToolStripMenuItem>(again, "stopAtAlarmToolStripMenuItem").Checked);
        }
    }

    [Fact]
    public void APMActiveSwitchesTheDevice()
    {
        using (Line line = new Line())
        {
            line.StartDevice();
            Form1 form = Start();
            ToolStripMenuItem active = Get<ToolStripMenuItem>(form, "menu_APMActive");
            // Text and colour follow the active state the device reports; the Device program flips
            // that state on each toggle telegram.
            Assert.True(Line.Until(() => active.Text == "APM Active"));
            Assert.Equal(Color.Green, active.BackColor);
            active.PerformClick();
            Assert.True(Line.Until(() => active.Text == "APM Inactive"));
            Assert.Equal(Color.Red, active.BackColor);
        }
    }

    [Fact]
    public void ChosenPortIsOpenedAndKept()
    {
        // Two ports, with the device on the second; COM5 is not one of them, so choosing it must
        // give a single Error box.
        using (Line line = new Line("COM1", "COM2"))
        {
            line.StartDevice("COM2");
            Form1 form = Start();
            List<string> captions = new List<string>();
            using (Answer(f => Accept(f, captions)))
                Get<ToolStripMenuItem>(form, "com_COM5").PerformClick();
            Assert.Equal(new[] { "Error" }, captions);
            Get<ToolStripMenuItem>(form, "com_COM2").PerformClick();
            Assert.True(Line.Until(() => Get<Label>(form, "lbl_ID").Text == "PUMP 1"));
            // Only the opened port is ticked, and it is the one saved.
            Assert.True(Get<ToolStripMenuItem>(form, "com_COM2").Checked);
            Assert.False(Get<ToolStripMenuItem>(form, "com_COM1").Checked);
            Assert.Equal("COM2", Setting(Config(), "Port"));
        }
    }

    [Fact]
    public void AutoConnectFindsTheDevice()
    {
        using (Line line = new Line("COM1", "COM3"))
        {
            line.StartDevice("COM3");
            Form1 form = Start();
            Get<ToolStripMenuItem>(form, "com_Autoconnect").PerformClick();
            // Auto connect may take up to 15 s to reach COM3.
            Assert.True(Line.Until(() => Get<ToolStripMenuItem>(form, "com_COM3").Checked, 15000));
            Assert.Equal("COM3", Setting(Config(), "Port"));
            Assert.True(Line.Until(() => Get<Label>(form, "lbl_ID").Text == "PUMP 1"));

            // Again, while the port that is open answers.
            Get<ToolStripMenuItem>(form, "com_Autoconnect").PerformClick();
            // The second search ends with timer3 stopped, and COM3 stays chosen and saved.
            Assert.True(Line.Until(() => !Get<Timer>(form, "timer3").Enabled));
            Assert.True(Get<ToolStripMenuItem>(form, "com_COM3").Checked);
            Assert.Equal("COM3", Setting(Config(), "Port"));
        }
    }

    [Fact]
    public void AutoConnectWithoutDeviceSaysNotFound()
    {
        using (Line line = new Line())
        {
            List<string> captions = new List<string>();
            Form1 form = Start();
            using (Answer(f => Accept(f, captions)))
            {
                Get<ToolStripMenuItem>(form, "com_Autoconnect").PerformClick();
                // Only the Auto connect message box is expected, within 15 s of the click.
                Assert.True(Line.Until(() => captions.Count > 0, 15000));
            }
            Assert.Equal(new[] { "Auto connect" }, captions);
        }
    }

    [Fact]
    public void MakeCurveUploadsAStraightBand()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            // The first StartUp gets x, a count that is not a number; every later one gets 4.
            string points = "x";
            using (Answer(f =>
            {
                if (f is StartUp)
                {
                    Priv.Get<RadioButton>(f, "radioMakeCurve").Checked = true;
                    Priv.Get<TextBox>(f, "tbPoints").Text = points;
                    points = "4";
                }
                Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "NewCurveToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 10000));
            }
            // A count that is no number is refused, and the dialog stays for another.
            Assert.Equal(new[] { "Error" }, captions);
            APM apm = Apm(form);
            Assert.Equal(4, apm.NoOfSetpoints);
            // Four points spread from 20 to 80 Hz, with max power from 30 to 90 % and the min 20
            // below, so 70 % at the last point.
            Assert.Equal(new[] { 20, 40, 60, 80 }, new[] { apm.get_FreqSetpoints_Max(0), apm.get_FreqSetpoints_Max(1), apm.get_FreqSetpoints_Max(2), apm.get_FreqSetpoints_Max(3) });
            Assert.Equal(new[] { 30, 50, 70, 90 }, new[] { apm.get_PowerSetpoints_Max(0), apm.get_PowerSetpoints_Max(1), apm.get_PowerSetpoints_Max(2), apm.get_PowerSetpoints_Max(3) });
            Assert.Equal(70, apm.get_PowerSetpoints_Min(3));
        }
    }

    [Fact]
    public void SavedFileImportsBack()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            // The file dialog's name box gets the full path in the test's folder.
            using (Answer(f => { if (f.GetType().Name == "DialogForm") FileName(f).Text = Path.Combine(line.Folder, "PUMP 1.vfd"); Accept(f, captions); }))
                Get<ToolStripMenuItem>(form, "Menu_Save").PerformClick();
            APM saved;
            // The saved file holds the APM serialized with BinaryFormatter.
            using (FileStream fs = File.OpenRead("PUMP 1.vfd"))
                saved = (APM)new BinaryFormatter().Deserialize(fs);
            Assert.Equal(Apm(form), saved);

            // A blank APM, so the import has to bring the curve back.
            Priv.Set(form, "apm", new APM());
            using (Answer(f =>
            {
                if (f is StartUp)
                    Priv.Get<RadioButton>(f, "radioImportFile").Checked = true;
                else if (f.GetType().Name == "DialogForm")
                    FileName(f).Text = Path.Combine(line.Folder, "PUMP 1.vfd");
                Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "NewCurveToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 10000));
            }
            Assert.Empty(captions);
            Assert.Equal(saved, Apm(form));

            // A missing file, and one that holds no parameters, are refused, and nothing is made.
            foreach (string name in new[] { "none.vfd", "VFDSetup.cnf" })
                using (Answer(f =>
                {
                    if (f is StartUp)
                        Priv.Get<RadioButton>(f, "radioImportFile").Checked = true;
                    else if (f.GetType().Name == "DialogForm")
                        FileName(f).Text = Path.Combine(line.Folder, name);
                    Accept(f, captions);
                }))
                    Get<ToolStripMenuItem>(form, "NewCurveToolStripMenuItem").PerformClick();
            // One Error caption per refused file, and the form still holds the imported APM.
            Assert.Equal(new[] { "Error", "Error" }, captions);
            // Trying to open the missing file does not create it.
            Assert.False(File.Exists("none.vfd"));
            Assert.Equal(saved, Apm(form));
        }
    }

    // The box of the file dialog that takes the file's name, beside the one of the file types.
    static Control FileName(Form f)
    {
        foreach (Control c in f.Controls)
            if (c.GetType() == typeof(ComboBox) && !c.Text.Contains("*"))
                return c;
        return null;
    }

    [Fact]
    public void ImportCurveFromAPMUploadsIt()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            List<Type> dialogs = new List<Type>();
            using (Answer(f =>
            {
                if (f is StartUp)
                    Priv.Get<RadioButton>(f, "radioImportAPM").PerformClick();
                dialogs.Add(f.GetType());
                Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "NewCurveToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 10000));
            }
            Assert.Empty(captions);
            // Importing from the device goes through Parameters and then ChangePoints after
            // StartUp, with no message box.
            Assert.Equal(new[] { typeof(StartUp), typeof(Parameters), typeof(ChangePoints) }, dialogs);
            // The Device program's factory max line ends at 30 + 15 * 4 = 90 % on its fifth point.
            Assert.Equal(90, Apm(form).get_PowerSetpoints_Max(4));
        }
    }

    [Fact]
    public void MeasureCurveSetsPointsFromLiveMeasurements()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            // One step per tick of the answer timer while MeasureCurve is open. Two numbers are
            // typed to the device as a measurement, an empty step leaves a tick for that
            // measurement to arrive, and a single letter is sent as a key; the last step repeats.
            string[] script = { "40 30", "", "S", "N", "50 45", "", "S", "N", "60 60", "", "S", "P" };
            int step = 0;
            using (Answer(f =>
            {
                if (f is MeasureCurve)
                {
                    string s = script[Math.Min(step++, script.Length - 1)];
                    if (s.Length > 1)
                        line.Type(s);
                    else if (s.Length == 1)
                        Priv.Call(f, "MeasureCurve_KeyUp", f, new KeyEventArgs((Keys)s[0]));
                }
                else
                    Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "NewCurveToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 20000));
            }
            Assert.Empty(captions);
            APM apm = Apm(form);
            Assert.Equal(3, apm.NoOfSetpoints);
            // Points sit at 30, 45 and 60 Hz. Max powers are 1.2 times and min powers 0.8 times
            // the measured 40, 50 and 60 %, so the first point gets 48 and 32.
            Assert.Equal(new[] { 30, 45, 60 }, new[] { apm.get_FreqSetpoints_Max(0), apm.get_FreqSetpoints_Max(1), apm.get_FreqSetpoints_Min(2) });
            Assert.Equal(new[] { 48, 60, 72 }, new[] { apm.get_PowerSetpoints_Max(0), apm.get_PowerSetpoints_Max(1), apm.get_PowerSetpoints_Max(2) });
            Assert.Equal(new[] { 32, 40, 48 }, new[] { apm.get_PowerSetpoints_Min(0), apm.get_PowerSetpoints_Min(1), apm.get_PowerSetpoints_Min(2) });
            // The last point's min-line time is APM._DEFAULT_TR.
            Assert.Equal(APM._DEFAULT_TR, apm[2]);

            // By hand: Set before a reading and New twice do nothing, and ten points are the most.
            MeasureCurve m = new MeasureCurve();
            m.CopyAPM2Form(new APM());
            m.Show();
            Action<Keys> key = k => Priv.Call(m, "MeasureCurve_KeyUp", m, new KeyEventArgs(k));
            for (int i = 0; i < 10; i++)
            {
                key(Keys.S);
                m.ShowMeasurement(20 + 5 * i, 10 + i);
                key(Keys.N);
                key(Keys.S);
                m.ShowMeasurement(20 + 5 * i, 10 + i);
                key(Keys.N);
                key(Keys.N);
            }
            Priv.Get<Button>(m, "btn_Setpoints").PerformClick();
            apm = new APM();
            m.CopyForm2APM(apm);
            m.Dispose();
            Assert.Equal(10, apm.NoOfSetpoints);
            Assert.Equal(new[] { 20, 65, 10, 19 }, new[] { apm.get_Points_Frequency(0), apm.get_Points_Frequency(9), apm.get_Points_Power(0), apm.get_Points_Power(9) });
        }
    }

    [Fact]
    public void ModifyWorkingCurveUploadsTheChangedPoints()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            using (Answer(f =>
            {
                if (f is ChangePoints)
                    Priv.Get<APM>(f, "apm").set_PowerSetpoints_Max(2, 66);
                Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "modifyWorkingToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 10000));
            }
            Assert.Empty(captions);
            Assert.Equal(66, Apm(form).get_PowerSetpoints_Max(2));
        }
    }

    [Fact]
    public void ParametersModifyThenResetToDefault()
    {
        using (Line line = new Line())
        {
            Form1 form = StartOnDevice(line);
            List<string> captions = new List<string>();
            using (Answer(f =>
            {
                if (f is Parameters)
                {
                    Priv.Get<TextBox>(f, "tb_Id").Text = "PUMP1";
                    // Also ticks Reset kWh, which the Device program acts on when it receives the
                    // update telegram.
                    Priv.Get<CheckBox>(f, "chk_Reset_kWh").Checked = true;
                }
                Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "modifyToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => Uploaded(form), 10000));
            }
            Assert.Empty(captions);
            Assert.Equal("PUMP1", Apm(form).Id);

            string id = null;
            using (Answer(f =>
            {
                if (f is Parameters)
                {
                    id = Priv.Get<TextBox>(f, "tb_Id").Text;
                    // Only reads the ID the dialog shows, then cancels so that nothing is sent.
                    f.CancelButton.PerformClick();
                }
                else
                    Accept(f, captions);
            }))
            {
                Get<ToolStripMenuItem>(form, "resetToDefaultToolStripMenuItem").PerformClick();
                // Reset to default shows one Factory Settings box, which is accepted.
                Assert.Equal(new[] { "Factory Settings" }, captions);
                Get<ToolStripMenuItem>(form, "modifyToolStripMenuItem").PerformClick();
                Assert.True(Line.Until(() => id != null));
            }
            // The ID is the factory one again, not PUMP1.
            Assert.Equal("PUMP 1", id);
        }
    }

    // Plays the device by hand for one upload: takes the 22 parameter telegrams, _TEL_UPDATE and
    // _TEL_REQUEST, then answers with the parameter telegrams that answer gives back.
    static void Device(Stream device, Func<List<Telegram>, List<Telegram>> answer)
    {
        // Runs on its own thread so that the form's SendTelegram, called on the test thread, is
        // not held up.
        new Thread(() =>
        {
            List<Telegram> received = new List<Telegram>();
            for (Telegram t = Line.Receive(device); t.ID != _TEL_REQUEST; t = Line.Receive(device))
                if (t.ID < _TEL_PARAMS_1 + 22)
                    received.Add(t);
            foreach (Telegram t in answer(received))
                Line.Send(device, t.ID, t[1], t[2], t[3], t[4], t[5], t[6]);
        }).Start();
    }

    [Fact]
    public void UploadIsVerified()
    {
        using (Line line = new Line())
        {
            Stream device = line.Open();
            Form1 form = Start();
            APM apm = new APM();
            apm.Id = "LINE 7";
            apm.P1Max = 1200;
            apm.KWh = 5;
            apm.set_FreqSetpoints_Max(4, 200);
            List<string> captions = new List<string>();
            // Every box's caption is noted, and the box is closed with Cancel where it has one.
            using (Answer(f => { captions.Add(f.Text); (f.CancelButton ?? f.AcceptButton).PerformClick(); }))
            {
                // The answers are an echo, the third telegram with one byte changed, the sixth
                // dropped, and no answer at all; the last three each give one box, in the order of
                // the caption list.
                Func<List<Telegram>, List<Telegram>>[] devices =
                {
                    ts => ts,
                    ts => { ts[2][1]++; return ts; },
                    ts => { ts.RemoveAt(5); return ts; },
                    ts => new List<Telegram>(),
                };
                foreach (var answer in devices)
                {
                    // Each round starts from a fresh copy, and the form must end with the same
                    // values.
                    Priv.Set(form, "apm", new APM(apm));
                    Device(device, answer);
                    Priv.Call(form, "SendTelegram", _TEL_PARAMS_1);
                    // timer1 runs again once the upload is over, whether it failed or not.
                    Assert.True(Line.Until(() => Get<Timer>(form, "timer1").Enabled, 12000));
                    Assert.Equal(apm, Apm(form));
                }

                // kWh counted on after an upload that asked to clear it.
                apm.Reset_kWh = true;
                Priv.Set(form, "apm", new APM(apm));
                // The echo still carries KWh 5, so the requested reset looks undone.
                Device(device, ts => ts);
                Priv.Call(form, "SendTelegram", _TEL_PARAMS_1);
                Assert.True(Line.Until(() => captions.Count == 4, 10000));
            }
            Assert.Equal(new[] { "Verify error", "Reception error", "Timeout", "Reset error" }, captions);
        }
    }

    [Fact]
    public void ExitAsksAfterAnUnsavedUpload()
    {
        using (Line line = new Line())
        {
            Form1 form = Start();
            // Marks an upload as unsaved without doing one.
            Priv.Set(form, "bChanged", true);
            List<string> captions = new List<string>();
            using (Answer(f => { captions.Add(f.Text); f.CancelButton.PerformClick(); }))
            {
                Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { "Quit" }, captions);
                // Cancel on Quit keeps the window open; accepting Quit disposes the form.
                Assert.True(form.Visible);
            }
            using (Answer(f => Accept(f, captions)))
                Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
            Assert.True(form.IsDisposed);
        }
    }

    [Fact]
    public void AboutOpensAndCloses()
    {
        using (Line line = new Line())
        {
            Form1 form = Start();
            List<Type> dialogs = new List<Type>();
            // captions can be null here because About is not a message box.
            using (Answer(f => { dialogs.Add(f.GetType()); Accept(f, null); }))
                Get<ToolStripMenuItem>(form, "aboutToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { typeof(About) }, dialogs);
        }
    }
}
