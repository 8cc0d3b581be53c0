/*
 * Holds a parameter set made of an ID string, seventeen scalar integers and a flag, plus ten
 * setpoint slots of eight integers each. It moves that set between objects, binary-serialized
 * files and a fixed 132-byte image that is cut into six-byte telegram payloads. The copy
 * constructor and Equals treat only the first noOfSetpoints slots as meaningful, while ToBytes and
 * CopyFromTelegram always carry all ten. CopyFromTelegram rebuilds the whole image from the
 * current fields, patches one telegram's slice and then re-reads every field, so telegrams may be
 * applied in any order. APMBinder restricts deserialization to the APM type.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

namespace VFDSetup
{
    /// <summary>
    /// Field-based serialization stores the private fields by name, so renaming or retyping a field
    /// stops parameter files saved earlier from loading.
    /// </summary>
    [Serializable]
    public class APM
    {
        /// <summary>
        /// Deep copy: each of the eight setpoint arrays is allocated fresh, so editing the copy
        /// never touches the input's arrays.
        /// </summary>
        public APM(APM input)
        {
            id = input.id;
            voltage = input.voltage;
            ts = input.ts;
            limit_1 = input.limit_1;
            limit_2 = input.limit_2;
            p1Max = input.p1Max;
            p1Max_zoom = input.p1Max_zoom;
            currentRange = input.currentRange;
            maxFrequency = input.maxFrequency;
            minFrequency = input.minFrequency;
            divider = input.divider;
            frequencyInput = input.frequencyInput;
            blocking = input.blocking;
            blockingTime = input.blockingTime;
            dFdt = input.dFdt;
            kWh = input.kWh;
            reset_kWh = input.reset_kWh;
            noOfSetpoints = input.noOfSetpoints;

            points_Power = new int[10];
            points_Frequency = new int[10];
            powerSetpoints_Max = new int[10];
            powerSetpoints_Min = new int[10];
            freqSetpoints_Max = new int[10];
            freqSetpoints_Min = new int[10];
            responsTimes_Max = new int[10];
            responsTimes_Min = new int[10];

            // Only slots below noOfSetpoints are copied, and the rest stay 0. A slot the input's
            // array is too short for becomes -1. For example, input arrays of length 3 with
            // noOfSetpoints 5 give slots 0–2 copied, 3–4 set to -1 and 5–9 left at 0.
            for (int i = 0; i < noOfSetpoints; i++)
            {
                points_Frequency[i] = (i < input.points_Frequency.Length ? input.points_Frequency[i] : -1);
                points_Power[i] = (i < input.points_Power.Length ? input.points_Power[i] : -1);
                powerSetpoints_Max[i] = (i < input.powerSetpoints_Max.Length ? input.powerSetpoints_Max[i] : -1);
                powerSetpoints_Min[i] = (i < input.powerSetpoints_Min.Length ? input.powerSetpoints_Min[i] : -1);
                freqSetpoints_Max[i] = (i < input.freqSetpoints_Max.Length ? input.freqSetpoints_Max[i] : -1);
                freqSetpoints_Min[i] = (i < input.freqSetpoints_Min.Length ? input.freqSetpoints_Min[i] : -1);
                responsTimes_Max[i] = (i < input.responsTimes_Max.Length ? input.responsTimes_Max[i] : -1);
                responsTimes_Min[i] = (i < input.responsTimes_Min.Length ? input.responsTimes_Min[i] : -1);
            }
        }

        /// <summary>
        /// Defaults to five slots in use out of ten, with every setpoint value zero. minFrequency
        /// is not assigned here and keeps its field default of 0.
        /// </summary>
        public APM()
        {
            id = "";
            voltage = 2;
            ts = _DEFAULT_MIN;
            limit_1 = 1;
            limit_2 = 1;
            p1Max = 692;
            p1Max_zoom = 100;
            currentRange = 2;
            maxFrequency = 5;
            divider = 1;
            frequencyInput = 0;
            blocking = 0;
            blockingTime = 250;
            dFdt = 5;
            kWh = 0;
            reset_kWh = false;
            noOfSetpoints = 5;

            points_Power = new int[10];
            points_Frequency = new int[10];
            powerSetpoints_Max = new int[10];
            powerSetpoints_Min = new int[10];
            freqSetpoints_Max = new int[10];
            freqSetpoints_Min = new int[10];
            responsTimes_Max = new int[10];
            responsTimes_Min = new int[10];

            points_Frequency[0] = 0;
        }

        /// <summary>
        /// Public constants are compiled into calling code, so changing a value means rebuilding
        /// those callers too. _DEFAULT_MIN is the initial Ts.
        /// </summary>
        public const int _DEFAULT_MAX = 80;
        public const int _DEFAULT_MIN = 20;
        public const int _DEFAULT_TR = 2;

        private string id;
        private int voltage;
        private int ts;
        private int limit_1;
        private int limit_2;
        private int p1Max;
        private int p1Max_zoom;
        private int currentRange;
        private int maxFrequency;
        private int divider;
        private int frequencyInput;
        private int blocking;
        private int blockingTime;
        private int dFdt;
        private int kWh;
        private bool reset_kWh;
        private int noOfSetpoints;
        private int minFrequency;
        
        
        //Set points:
        int[] points_Frequency, points_Power;
        /// <summary>
        /// Index i across all eight arrays together forms setpoint slot i, and every array is
        /// created with ten entries.
        /// </summary>
        int[] powerSetpoints_Max, powerSetpoints_Min, freqSetpoints_Max, freqSetpoints_Min;
        int[] responsTimes_Max, responsTimes_Min;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public int Voltage
        {
            get { return voltage; }
            set { voltage = value; }
        }

        public int Ts
        {
            get { return ts; }
            set { ts = value; }
        }
        public int Limit_1
        {
            get { return limit_1; }
            set { limit_1 = value; }
        }
        public int Limit_2
        {
            get { return limit_2; }
            set { limit_2 = value; }
        }
        public int P1Max
        {
            get { return p1Max; }
            set { p1Max = value; }
        }
        public int P1Max_zoom
        {
            get { return p1Max_zoom; }
            set { p1Max_zoom = value; }
        }
        public int CurrentRange
        {
            get { return currentRange; }
            set { currentRange = value; }
        }
        public int MaxFrequency
        {
            get { return maxFrequency; }
            set { maxFrequency = value; }
        }
        public int Divider
        {
            get { return divider; }
            set { divider = value; }
        }
        public int FrequencyInput
        {
            get { return frequencyInput; }
            set { frequencyInput = value; }
        }
        public int Blocking
        {
            get { return blocking; }
            set { blocking = value; }
        }
        public int BlockingTime
        {
            get { return blockingTime; }
            set { blockingTime = value; }
        }
        public int DFdt
        {
            get { return dFdt; }
            set { dFdt = value; }
        }
        public int KWh
        {
            get { return kWh; }
            set { kWh = value; }
        }
        public int NoOfSetpoints
        {
            get { return noOfSetpoints; }
            set { noOfSetpoints = value; }
        }
        public int MinFrequency
        {
            get { return minFrequency; }
            set { minFrequency = value; }
        }

        /// <summary>
        /// Reading past the array end yields -1 instead of an exception, and the other array
        /// getters and the indexer getter follow the same rule. Only the upper bound is checked, so
        /// a negative index reaches the array, which raises IndexOutOfRangeException.
        /// </summary>
        public int get_Points_Frequency(int index)
        {
            if (index >= points_Frequency.Length)
                return -1;

            return points_Frequency[index];
        }
        /// <summary>
        /// Writing past the end throws, unlike the getter, and the other array setters follow the
        /// same rule.
        /// </summary>
        public void set_Points_Frequency(int index, int value)
        {
            if (index >= points_Frequency.Length)
                throw new Exception("Index out of range (points_Frequency)");

            points_Frequency[index] = value;
        }
        public int get_Points_Power(int index)
        {
            if (index >= points_Power.Length)
                return -1;

            return points_Power[index];
        }
        public void set_Points_Power(int index,int value)
        {
            if (index >= points_Power.Length)
                throw new Exception("Index out of range (points_Power)");

            points_Power[index] = value;
        }

        public int get_PowerSetpoints_Max(int index)
        {
            if (index >= powerSetpoints_Max.Length)
                return -1;

            return powerSetpoints_Max[index];
        }
        public void set_PowerSetpoints_Max(int index, int value)
        {
            if (index >= powerSetpoints_Max.Length)
                throw new Exception("Index out of range (powerSetpoints_Max)");
            powerSetpoints_Max[index] = value;
        }
        public int get_PowerSetpoints_Min(int index)
        {
            if (index >= powerSetpoints_Min.Length)
                return -1;

            return powerSetpoints_Min[index];
        }
        public void set_PowerSetpoints_Min(int index, int value)
        {
            if (index >= powerSetpoints_Min.Length)
                throw new Exception("Index out of range (powerSetpoints_Min)");
            powerSetpoints_Min[index] = value;
        }

        public int get_FreqSetpoints_Max(int index)
        {
            if (index >= freqSetpoints_Max.Length)
                return -1;

            return freqSetpoints_Max[index];
        }
        public void set_FreqSetpoints_Max(int index, int value)
        {
            if (index >= freqSetpoints_Max.Length)
                throw new Exception("Index out of range (freqSetpoints_Max)");
            freqSetpoints_Max[index] = value;
        }
        public int get_FreqSetpoints_Min(int index)
        {
            if (index >= freqSetpoints_Min.Length)
                return -1;

            return freqSetpoints_Min[index];
        }
        public void set_FreqSetpoints_Min(int index, int value)
        {
            if (index >= freqSetpoints_Min.Length)
                throw new Exception("Index out of range (freqSetpoints_Min)"); 
            freqSetpoints_Min[index] = value;
        }

        public int get_ResponsTimes_Max(int index)
        {
            if (index >= responsTimes_Max.Length)
                return -1;

            return responsTimes_Max[index];
        }
        public void set_ResponsTimes_Max(int index, int value)
        {
            if (index >= responsTimes_Max.Length)
                throw new Exception("Index out of range (responsTimes_Max)");

            responsTimes_Max[index] = value;
        }

        /// <summary>
        /// The indexer gives access to responsTimes_Min, so C# callers write apm[i]. IndexerName
        /// makes other .NET languages see it as the property ResponsTimes_Min.
        /// </summary>
        [IndexerName("ResponsTimes_Min")]
        public int this[int index]
        {
            get
            {
                if (index >= responsTimes_Min.Length)
                    return -1;

                return responsTimes_Min[index];
            }
            set
            {
                if (index >= responsTimes_Min.Length)
                    throw new Exception("Index out of range (responsTimes_Min)"); 
            
                responsTimes_Min[index] = value;
            }
        }

        public bool Reset_kWh
        {
            get { return reset_kWh; }
            set { reset_kWh = value; }
        }

        /// <summary>
        /// Equal settings, the kWh count and the reset flag aside; setpoint slots are compared up
        /// to noOfSetpoints, since the copy constructor copies only those.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Scalars are compared first, including minFrequency, and a different noOfSetpoints
            // already counts as unequal.
            APM other = obj as APM;
            if (other == null || id != other.id || voltage != other.voltage || ts != other.ts ||
                limit_1 != other.limit_1 || limit_2 != other.limit_2 || p1Max != other.p1Max ||
                p1Max_zoom != other.p1Max_zoom || currentRange != other.currentRange ||
                maxFrequency != other.maxFrequency || minFrequency != other.minFrequency ||
                divider != other.divider || frequencyInput != other.frequencyInput ||
                blocking != other.blocking || blockingTime != other.blockingTime ||
                dFdt != other.dFdt || noOfSetpoints != other.noOfSetpoints)
                return false;

            // The loop goes through the getters, so if noOfSetpoints exceeds 10, the slots past
            // the end read -1 on both sides and compare equal instead of throwing.
            for (int i = 0; i < noOfSetpoints; i++)
            {
                if (get_Points_Frequency(i) != other.get_Points_Frequency(i) ||
                    get_Points_Power(i) != other.get_Points_Power(i) ||
                    get_PowerSetpoints_Max(i) != other.get_PowerSetpoints_Max(i) ||
                    get_PowerSetpoints_Min(i) != other.get_PowerSetpoints_Min(i) ||
                    get_FreqSetpoints_Max(i) != other.get_FreqSetpoints_Max(i) ||
                    get_FreqSetpoints_Min(i) != other.get_FreqSetpoints_Min(i) ||
                    get_ResponsTimes_Max(i) != other.get_ResponsTimes_Max(i) ||
                    this[i] != other[i])
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Both id and noOfSetpoints take part in Equals, so two equal objects get the same
            // hash.
            return id.GetHashCode() ^ noOfSetpoints;
        }

        /// <summary>
        /// The 22 parameter telegrams carry 132 payload bytes, six each in their bytes 1 to 6:
        /// the ID in 16 characters, the other scalars in two bytes each and kWh in four, then the
        /// eight values of each of the ten setpoint slots, one byte each.
        /// </summary>
        public void CopyToTelegram(Telegram t, int n)
        {
            // The whole 132-byte image is built on every call, and telegram n takes bytes 6n to
            // 6n+5 into its positions 1 to 6. For example, n = 2 carries ID characters 12–15 and
            // both bytes of voltage. n = 8 carries the four kWh bytes and then points_Frequency
            // and points_Power of slot 0. n must lie between 0 and 21, or indexing b fails.
            byte[] b = ToBytes();
            for (int i = 0; i < 6; i++)
                t[i + 1] = b[6 * n + i];
        }

        /// <summary>
        /// Takes telegram n's six payload bytes into the settings, by the layout above.
        /// </summary>
        public void CopyFromTelegram(Telegram t, int n)
        {
            // The image starts from the current fields so that the bytes outside telegram n's
            // slice keep their present values when everything is read back below.
            byte[] b = ToBytes();
            for (int i = 0; i < 6; i++)
                b[6 * n + i] = (byte)t[i + 1];

            // Fields are read in the exact order and widths ToBytes writes them. Any change to one
            // method's layout has to be mirrored in the other.
            BinaryReader r = new BinaryReader(new MemoryStream(b), Encoding.ASCII);
            // Sixteen ASCII bytes are read, and trailing '\0' padding is stripped to recover an ID
            // shorter than 16 characters.
            id = new String(r.ReadChars(16)).TrimEnd('\0');
            // ReadInt16 sign-extends, so a stored 0xFFFF comes back as -1.
            voltage = r.ReadInt16();
            ts = r.ReadInt16();
            limit_1 = r.ReadInt16();
            limit_2 = r.ReadInt16();
            p1Max = r.ReadInt16();
            p1Max_zoom = r.ReadInt16();
            currentRange = r.ReadInt16();
            maxFrequency = r.ReadInt16();
            minFrequency = r.ReadInt16();
            divider = r.ReadInt16();
            frequencyInput = r.ReadInt16();
            blocking = r.ReadInt16();
            blockingTime = r.ReadInt16();
            dFdt = r.ReadInt16();
            // Any nonzero value is read as true, matching the 1 or 0 that ToBytes writes.
            reset_kWh = r.ReadInt16() != 0;
            noOfSetpoints = r.ReadInt16();
            // kWh is the only four-byte field and fills image bytes 48 to 51.
            kWh = r.ReadInt32();
            // All ten slots are reloaded whatever noOfSetpoints says. Each value is read as an
            // unsigned byte, so it lands between 0 and 255, and -1 written out as 255 comes back
            // as 255.
            for (int i = 0; i < 10; i++)
            {
                points_Frequency[i] = r.ReadByte();
                points_Power[i] = r.ReadByte();
                powerSetpoints_Max[i] = r.ReadByte();
                powerSetpoints_Min[i] = r.ReadByte();
                freqSetpoints_Max[i] = r.ReadByte();
                freqSetpoints_Min[i] = r.ReadByte();
                responsTimes_Max[i] = r.ReadByte();
                responsTimes_Min[i] = r.ReadByte();
            }
        }

        /// <summary>
        /// Serializes to exactly 132 bytes with BinaryWriter's little-endian layout: 16 ID bytes at
        /// 0, sixteen shorts at 16–47, kWh at 48–51, and slot i's eight bytes at 52 + 8i.
        /// </summary>
        private byte[] ToBytes()
        {
            MemoryStream ms = new MemoryStream(132);
            BinaryWriter w = new BinaryWriter(ms, Encoding.ASCII);
            // Padding with '\0' fixes the ID at 16 characters, and characters past 16 are dropped.
            // With ASCII encoding, characters outside ASCII are written as '?'.
            w.Write(id.PadRight(16, '\0').ToCharArray(), 0, 16);
            // Each scalar keeps only its low 16 bits, so 40000 would go out as -25536. The order
            // here, with minFrequency after maxFrequency and the flag before noOfSetpoints,
            // defines the wire layout.
            foreach (int v in new int[] { voltage, ts, limit_1, limit_2, p1Max, p1Max_zoom, currentRange,
                maxFrequency, minFrequency, divider, frequencyInput, blocking, blockingTime, dFdt,
                reset_kWh ? 1 : 0, noOfSetpoints })
                w.Write((short)v);
            w.Write(kWh);
            // Values are interleaved slot by slot, giving all eight arrays for slot 0, then slot
            // 1, and so on. Each value keeps only its low 8 bits, so 300 is sent as 44.
            for (int i = 0; i < 10; i++)
                foreach (int[] a in new int[][] { points_Frequency, points_Power, powerSetpoints_Max,
                    powerSetpoints_Min, freqSetpoints_Max, freqSetpoints_Min, responsTimes_Max, responsTimes_Min })
                    w.Write((byte)a[i]);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Lets a parameter file bring APM objects alone, whatever other types it names.
    /// </summary>
    internal sealed class APMBinder : SerializationBinder
    {
        /// <summary>
        /// Only the type's full name is checked, and assemblyName is ignored, so a matching name
        /// from any assembly binds to this APM.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Every other type name this binder is asked to resolve throws SerializationException,
            // which stops deserialization.
            if (typeName == typeof(APM).FullName)
                return typeof(APM);
            throw new SerializationException("Not a parameter file (" + typeName + ")");
        }
    }
}
