/*
 * Mifare card operations addressed by sector and block, using numbered keys, key A or B, and
 * separate writes for data blocks and sector trailers.
 */
namespace VellaRio.Mifare
{
    public interface IMifareCard
    {
        byte? TransportKeyNumber { get; set; }
        byte? AltTransportKeyNumber { get; set; }
        void LoadKey(byte keyNumber, byte[] value);
        bool Authenticate(byte sector, byte keyNumber, MifareKey key);
        byte[] ReadBlock(byte sector,byte block);
        bool UpdateBlock(byte sector, byte block, byte[] data);
        bool UpdateTrailler(byte sector, Trailler trailler);
    }
}
