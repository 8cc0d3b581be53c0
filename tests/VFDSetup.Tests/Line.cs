/*
 * Sets up serial lines for tests. Each port gets a socat pseudo-terminal pair, linked inside a
 * temporary folder that becomes the working directory, so a relative name like COM1 opens one end
 * and COM1.dev opens the other. A test can run the device simulator on the .dev end and drive its
 * console, or open the .dev end itself and exchange telegrams with Send and Receive. Until polls
 * for conditions while pumping WinForms messages, and Dispose tears everything down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

// The serial line for tests: socat pty pairs in a fresh folder, which becomes the working
// directory, so the program opens "COM1" there while the device end is COM1.dev.
sealed class Line : IDisposable
{
    public string Folder;

    /// <summary>
    /// Field initializers run before the constructor body, so this holds the working directory from
    /// before the switch to Folder, for Dispose to restore.
    /// </summary>
    string previous = Environment.CurrentDirectory;
    List<Process> socats = new List<Process>();
    List<Stream> streams = new List<Stream>();
    Process device;
    /// <summary>
    /// Filled from the device's output event on another thread, so every access locks it.
    /// </summary>
    StringBuilder output = new StringBuilder();

    public Line(params string[] ports)
    {
        Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Folder);
        Environment.CurrentDirectory = Folder;
        // With no ports given, a single COM1 pair is made.
        foreach (string port in ports.Length > 0 ? ports : new[] { "COM1" })
        {
            ProcessStartInfo info = new ProcessStartInfo("socat", string.Format("pty,link={0},raw,echo=0 pty,link={0}.dev,raw,echo=0", Path.Combine(Folder, port)));
            info.UseShellExecute = false;
            socats.Add(Process.Start(info));
            // The relative names resolve inside Folder because the working directory was changed
            // above. socat creates the links asynchronously, so this waits up to five seconds for
            // both.
            Until(() => File.Exists(port) && File.Exists(port + ".dev"));
        }
    }

    public void StartDevice(string port = "COM1")
    {
        // Device.exe is looked up next to the test assembly and given the .dev end of the port.
        ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1}.dev", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device.exe"), port));
        info.UseShellExecute = false;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        device = Process.Start(info);
        device.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        device.BeginOutputReadLine();
    }

    public void Type(string line)
    {
        // Requires StartDevice first, since device is null until then. Flushing sends the line to
        // the simulator at once.
        device.StandardInput.WriteLine(line);
        device.StandardInput.Flush();
    }

    public string Output
    {
        get { lock (output) return output.ToString(); }
    }

    public Stream Open(string port = "COM1")
    {
        Stream s = new Duplex(port + ".dev");
        // Kept so Dispose closes it.
        streams.Add(s);
        return s;
    }

    /// <summary>
    /// Writes one 10-byte frame: the first nine values after Encode, each cast to a byte, then the
    /// end marker. Payload goes to indices 1 upward, so Send(s, 3, 10, 20) sets t[1]=10 and
    /// t[2]=20.
    /// </summary>
    public static void Send(Stream s, int id, params int[] payload)
    {
        Telegram t = new Telegram();
        t.ID = id;
        for (int i = 0; i < payload.Length; i++)
            t[i + 1] = payload[i];
        t.Encode();
        byte[] b = new byte[10];
        for (int i = 0; i < 9; i++)
            b[i] = (byte)t[i];
        b[9] = Telegram._iTelegramEnd;
        s.Write(b, 0, b.Length);
    }

    public static Telegram Receive(Stream s)
    {
        Telegram t = new Telegram();
        int n = 0, b;
        // Blocks until the end marker arrives, storing each earlier byte in order from index 0.
        // The marker itself is not stored.
        while ((b = s.ReadByte()) != Telegram._iTelegramEnd)
            t[n++] = b;
        // A telegram that fails Decode comes back as null.
        return t.Decode() ? t : null;
    }

    public static bool Until(Func<bool> condition, int milliseconds = 5000)
    {
        // condition() runs once a round, so it may take what it waits for, e.g. (t = port.GetIncoming()) != null.
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            // With the default 5000 ms and 10 ms sleeps, this allows roughly 500 checks before
            // giving up.
            if (watch.ElapsedMilliseconds > milliseconds)
                return false;
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    public void Dispose()
    {
        // Killing a process that has already exited throws, hence the HasExited check.
        if (device != null && !device.HasExited)
            device.Kill();
        foreach (Process p in socats)
            p.Kill();
        foreach (Stream s in streams)
            s.Dispose();
        // Restoring first means the process no longer sits in the folder being deleted.
        Environment.CurrentDirectory = previous;
        Directory.Delete(Folder, true);
    }

    // A tty opened once for reading and writing loses bytes under Mono's FileStream buffer, so one
    // stream reads and one writes.
    sealed class Duplex : Stream
    {
        FileStream read, write;

        public Duplex(string path)
        {
            read = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            write = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
        }

        public override int Read(byte[] buffer, int offset, int count) { return read.Read(buffer, offset, count); }
        /// <summary>
        /// Each write is flushed at once so the bytes reach the tty immediately, which leaves Flush
        /// with nothing to do.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count) { write.Write(buffer, offset, count); write.Flush(); }
        public override void Flush() { }
        public override bool CanRead { get { return true; } }
        public override bool CanWrite { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            read.Dispose();
            write.Dispose();
        }
    }
}
