using System.IO.Ports;

//----------------------------------------------------------------------------
//    CommPort class: the reader
//----------------------------------------------------------------------------

partial class CommPort
{
    // Takes the bytes waiting on SP into Buffer[Head]; _iTelegramEnd ends a telegram. A telegram
    // that is too long spills into the checksum byte, so Decode rejects it. Runs from DataReceived
    // and from GetIncoming, since Mono never raises that event; the lock keeps the two apart.
    private void AsynchronousReader(object sender, SerialDataReceivedEventArgs e)
    {
        lock (Buffer)
        {
            while (SP.BytesToRead > 0)
            {
                int iByte = SP.ReadByte();
                if (iByte == Telegram._iTelegramEnd)
                {
                    Head = Head + 1 >= _nTelegrams ? 0 : Head + 1;
                    ByteCount = 0;
                }
                else
                    Buffer[Head][ByteCount++] = iByte;
            }
        }
    }
}
