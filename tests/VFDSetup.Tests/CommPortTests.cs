/*
 * Writes framed telegrams into the far end of a Line and reads them back from a CommPort made by
 * reflection. GetIncoming is polled, and it gives null while no whole telegram is waiting.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

public class CommPortTests
{
    [Fact]
    public void TelegramsComeOutDecoded()
    {
        using (Line line = new Line())
        using (Stream device = line.Open())
        {
            // CommPort is internal to the program.
            Type type = typeof(VFDSetup.Form1).Assembly.GetType("CommPort");
            using (IDisposable port = (IDisposable)Activator.CreateInstance(type, "COM1", 14400))
            {
                Func<Telegram> incoming = () => (Telegram)type.GetMethod("GetIncoming").Invoke(port, null);

                // Several in one read.
                for (int i = 0; i < 3; i++)
                    Line.Send(device, 0xc8, 200 + i, 40, i);
                // The pause lets all three arrive before any is taken, and they must come out in
                // the order they were sent.
                Thread.Sleep(200);
                for (int i = 0; i < 3; i++)
                    Check(incoming(), 0xc8, 200 + i, 40, i);
                Assert.Null(incoming());

                // One split over two reads.
                MemoryStream ms = new MemoryStream();
                Line.Send(ms, 0xe0, 0x81, 2, 3, 4, 5, 0xff);
                // The telegram's 10 bytes are split 4 and 6; nothing may come out until the rest,
                // with the end byte, has arrived.
                device.Write(ms.ToArray(), 0, 4);
                Thread.Sleep(200);
                Assert.Null(incoming());
                device.Write(ms.ToArray(), 4, 6);
                Telegram t = null;
                Assert.True(Line.Until(() => (t = incoming()) != null));
                Check(t, 0xe0, 0x81, 2, 3, 4, 5, 0xff);

                // Past the end of the ring of 128.
                for (int i = 0; i < 200; i++)
                {
                    Line.Send(device, 0xc9 + i % 22, i);
                    Assert.True(Line.Until(() => (t = incoming()) != null));
                    Check(t, 0xc9 + i % 22, i);
                }
            }
        }
    }

    static void Check(Telegram t, params int[] bytes)
    {
        Assert.True(t.Decode());
        for (int i = 0; i < bytes.Length; i++)
            Assert.Equal(bytes[i], t[i]);
    }
}
