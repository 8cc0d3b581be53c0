/// <summary>
/// Zusammenfassung für Telegram.
/// </summary>
public class Telegram
{
    #region Definitions & Declarations
    /// <summary>
    /// Nine slots: payload bytes 0 to 6, byte 7 collecting their high bits, and byte 8 holding the
    /// 7-bit checksum.
    /// </summary>
    private int[] data;
    const int _nDATA=9;
    public const int _iTelegramEnd=0xaa;
    #endregion
    #region Constructor
    public Telegram()
    {
        data=new int[_nDATA];
    }
    #endregion
    #region Public helper functions
    /// <summary>
    /// Returns false and leaves data untouched when the low 7 bits of the sum of bytes 0 to 7
    /// differ from byte 8. Otherwise it restores each payload's high bit from byte 7. For example,
    /// data[0]=0x05 with data[7]=0x40 becomes 0x85.
    /// </summary>
    public bool Decode(){
        int   i,mask;
        int[] MASK=new int[]{0x40,0x20,0x10,0x08,0x04,0x02,0x01};
        int   sum=0;
        for(i=0;i<8;i++){
            sum+=data[i];
        }
        if((sum&0x7f)!=data[8]){
            return false;
        }
        for(i=0;i<7;i++){
            mask=MASK[i];
            if((mask&data[7])!=0){
                data[i]|=0x80;
            }
        }
        return true;
    }
    /// <summary>
    /// Inverse of Decode: moves bit 0x80 of bytes 0 to 6 into byte 7 (byte 0 to 0x40, down to byte
    /// 6 to 0x01) and clears it, so every byte fits in 7 bits. For example, data[0]=0x85 becomes
    /// 0x05 with data[7]=0x40.
    /// </summary>
    public void Encode(){
        data[7]=0;
        if((data[0]&0x80)!=0){
            data[7]|=0x40;
        }
        data[0]=data[0]&0x7f;
        if((data[1]&0x80)!=0){
            data[7]|=0x20;
        }
        data[1]=data[1]&0x7f;
        if((data[2]&0x80)!=0){
            data[7]|=0x10;
        }
        data[2]=data[2]&0x7f;
        if((data[3]&0x80)!=0){
            data[7]|=0x08;
        }
        data[3]=data[3]&0x7f;
        if((data[4]&0x80)!=0){
            data[7]|=0x04;
        }
        data[4]=data[4]&0x7f;
        if((data[5]&0x80)!=0){
            data[7]|=0x02;
        }
        data[5]=data[5]&0x7f;
        if((data[6]&0x80)!=0){
            data[7]|=0x01;
        }
        data[6]=data[6]&0x7f;
        // Checksum is the low 7 bits of the sum of bytes 0 to 7, the same value Decode checks.
        data[8]=data[0];
        data[8]+=data[1];
        data[8]+=data[2];
        data[8]+=data[3];
        data[8]+=data[4];
        data[8]+=data[5];
        data[8]+=data[6];
        data[8]+=data[7];
        data[8]=data[8]&0x7f;

    }
    #endregion

    #region Properties
    [System.Runtime.CompilerServices.IndexerName("Data")]
    public int this[int index]{
        set{
            if(index<data.Length){
                data[index]=value;
            }else{
                data[data.Length-1]=value;
            }
        }
        get{
            if(index<data.Length){
                return data[index];
            }
            return -1;
        }
    }
    public int ID
    {
        set{
            data[0]=value;
        }
        get{
            return data[0];
        }
    }
    public int CS
    {
        get
        {
            return data[8];
        }
    }
    #endregion
}
