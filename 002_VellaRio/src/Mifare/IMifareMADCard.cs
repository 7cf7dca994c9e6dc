/*
 * Extends Mifare card access with a MAD, the key number used to update it, and its creation.
 */
namespace VellaRio.Mifare
{
    public interface IMifareMADCard:IMifareCard
    {
        byte? UpdateMadKeyNumber { get; set; }
        MAD Mad { get; }
        bool CreateMad(bool isMultiApplication, byte version, byte cps,byte[] keyB);
    }
}
