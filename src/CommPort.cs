/*
 * Wraps a serial port opened at 8 data bits, no parity and one stop bit, and hands out received
 * telegrams from a ring of 128 preallocated Telegram objects. The constructor fills the ring and
 * subscribes AsynchronousReader to DataReceived. GetIncoming also calls that reader directly
 * before taking the entry at Tail. WriteArray sends raw bytes, and Dispose closes the port.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

//----------------------------------------------------------------------------
//    CommPort class
//----------------------------------------------------------------------------

partial class CommPort : IDisposable
{
    const int _nTelegrams = 128;

    SerialPort SP;

    Telegram[] Buffer;
    /// <summary>
    /// Head and Tail index the ring, and Tail equal to Head means it is empty.
    /// </summary>
    int Head, Tail, ByteCount;

    public CommPort(string szPort, int iBaudRate)
    {
        Buffer = new Telegram[_nTelegrams];

        for(int i = 0; i < _nTelegrams; ++i) 
            Buffer[i] = new Telegram();

        ByteCount = Head = Tail = 0;
        SP = new SerialPort(szPort, iBaudRate, Parity.None, 8, StopBits.One);
        SP.DataReceived += new SerialDataReceivedEventHandler(AsynchronousReader);
        SP.Open();
    }

    private void ClosePort()
    {
        SP.Close();
        SP.DataReceived -= new SerialDataReceivedEventHandler(AsynchronousReader);
        SP = null;
    }

    public const int _iNoData = -1;

    public Telegram GetIncoming()
    {
        AsynchronousReader(SP, null);

        // Tail is stored back only after wrapping. For example, at Tail 127 slot 127 is returned
        // and Tail becomes 0.
        int iTail = Tail;

        if( iTail != Head )
        {
            Telegram t = Buffer[iTail++];
            Tail = iTail >= _nTelegrams ? 0 : iTail;
            return t;
        } else
            return null;
    }

    public void WriteArray(byte[] Array)
    {
        SP.Write(Array, 0, Array.Length);
    }

    protected virtual void Dispose(bool b)
    {
        // Dispose of managed resources, once
        if (b && SP != null)
        {
            SP.Close();
            SP.DataReceived -= new SerialDataReceivedEventHandler(AsynchronousReader);
            SP = null;
        }
    }

    // Public implementation of Dispose pattern callable by consumers.
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


} // CommPort class
