// Plain stand-in for the APM device: sends measurements every 100 ms, keeps the parameters it is
// sent and answers the program's commands. Power, frequency and alarms are typed on its input.
using System;
using System.IO;
using System.Threading;
using VFDSetup;

class Device
{
    const int _CMD_MEASUREMENTS = 0xc8;
    const int _TEL_PARAMS_1 = 0xc9;
    const int _TEL_PARAMS_22 = 0xde;
    const int _TEL_UPDATE = 0xdf;
    const int _TEL_REQUEST = 0xe0;
    const int _TEL_DISABLE = 0xe1;
    const int _TEL_ENABLE = 0xe2;
    const int _TEL_TOGGLE_ACTIVE = 0xe3;
    const int _TEL_RESET = 0xe5;
    const int _TEL_DEFAULTS = 0xe7;

    const string Syntax = "Type: POWER FREQUENCY [max] [min]   (\"50 40 max\" = 50 %, 40 Hz, max alarm; alarms stay until reset)";

    // A tty opened once for reading and writing loses bytes under Mono's FileStream buffer, so one
    // stream reads and one writes.
    static FileStream In, Out;
    static APM Pending = Factory(), Stored = Factory();
    static int Power, Frequency;
    static bool MaxAlarm, MinAlarm, Active = true, Disabled;
    static double Energy;

    static void Main(string[] args)
    {
        In = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        Out = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
        new Thread(Reader) { IsBackground = true }.Start();
        Timer clock = new Timer(Measure, null, 0, 100);
        Console.WriteLine(Syntax);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Power = int.Parse(w[0]);
                Frequency = int.Parse(w[1]);
                MaxAlarm |= Array.IndexOf(w, "max") > 1;
                MinAlarm |= Array.IndexOf(w, "min") > 1;
            }
            catch
            {
                Console.WriteLine(Syntax);
            }
        }
        GC.KeepAlive(clock);
    }

    static APM Factory()
    {
        APM apm = new APM();
        apm.Id = "PUMP 1";
        apm.MinFrequency = 1;
        apm.MaxFrequency = 5;
        apm.NoOfSetpoints = 5;
        for (int i = 0; i < 5; i++)
        {
            apm.set_FreqSetpoints_Max(i, 20 + 15 * i);
            apm.set_FreqSetpoints_Min(i, 20 + 15 * i);
            apm.set_PowerSetpoints_Max(i, 30 + 15 * i);
            apm.set_PowerSetpoints_Min(i, 10 + 15 * i);
            apm.set_ResponsTimes_Max(i, APM._DEFAULT_TR);
            apm[i] = APM._DEFAULT_TR;
        }
        return apm;
    }

    static void Measure(object state)
    {
        // power/100 of P1Max/10 kW for 0.1 s
        Energy += Power / 100.0 * Stored.P1Max / 10.0 / 36000;
        Telegram t = new Telegram();
        t.ID = _CMD_MEASUREMENTS;
        t[1] = Power;
        t[2] = Frequency;
        t[3] = (MaxAlarm ? 0x01 : 0) | (MinAlarm ? 0x02 : 0) | (Active ? 0x04 : 0) | (!Active || Disabled ? 0x08 : 0);
        Send(t);
    }

    static void Send(Telegram t)
    {
        t.Encode();
        byte[] b = new byte[10];
        for (int i = 0; i < 9; i++)
            b[i] = (byte)t[i];
        b[9] = Telegram._iTelegramEnd;
        lock (Out)
        {
            Out.Write(b, 0, b.Length);
            Out.Flush();
        }
    }

    static void Reader()
    {
        Telegram t = new Telegram();
        int n = 0, b;
        while ((b = In.ReadByte()) >= 0)
        {
            if (b != Telegram._iTelegramEnd)
            {
                t[n++] = b;
                continue;
            }
            if (t.Decode())
                Received(t);
            else
                Console.WriteLine("bad checksum");
            Console.Out.Flush();
            t = new Telegram();
            n = 0;
        }
    }

    static void Received(Telegram t)
    {
        Console.WriteLine("{0:x2}: {1:x2} {2:x2} {3:x2} {4:x2} {5:x2} {6:x2}", t.ID, t[1], t[2], t[3], t[4], t[5], t[6]);
        if (t.ID >= _TEL_PARAMS_1 && t.ID <= _TEL_PARAMS_22)
            Pending.CopyFromTelegram(t, t.ID - _TEL_PARAMS_1);
        else if (t.ID == _TEL_UPDATE)
        {
            Stored = new APM(Pending);
            if (Stored.Reset_kWh)
            {
                Energy = 0;
                Stored.Reset_kWh = false;
            }
        }
        else if (t.ID == _TEL_REQUEST)
        {
            Stored.KWh = (int)Energy;
            for (int n = 0; n < 22; n++)
            {
                Telegram p = new Telegram();
                p.ID = _TEL_PARAMS_1 + n;
                Stored.CopyToTelegram(p, n);
                Send(p);
            }
        }
        else if (t.ID == _TEL_DEFAULTS)
            Stored = Factory();
        else if (t.ID == _TEL_TOGGLE_ACTIVE)
            Active = !Active;
        else if (t.ID == _TEL_RESET)
            MaxAlarm = MinAlarm = false;
        else if (t.ID == _TEL_DISABLE)
            Disabled = true;
        else if (t.ID == _TEL_ENABLE)
            Disabled = false;
    }
}
