// Stand-in for the anti-cheat plug-in's ObscuredByte: a byte kept masked in memory with a key of its own.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredByte
    {
        static readonly System.Random keys = new System.Random();

        readonly byte key;
        readonly byte masked;

        ObscuredByte(byte value)
        {
            key = (byte)keys.Next(1, 256);
            masked = (byte)(value ^ key);
        }

        public static implicit operator ObscuredByte(byte value)
        {
            return new ObscuredByte(value);
        }

        public static implicit operator byte(ObscuredByte value)
        {
            return (byte)(value.masked ^ value.key);
        }

        public static ObscuredByte operator ++(ObscuredByte value)
        {
            return new ObscuredByte((byte)(value + 1));
        }

        public override string ToString()
        {
            return ((byte)this).ToString();
        }
    }
}
