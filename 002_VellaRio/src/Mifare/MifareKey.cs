/*
 * Selects which of a Mifare sector's two keys, A or B, applies.
 */
namespace VellaRio.Mifare
{
    public enum MifareKey
    {
        KeyA,
        KeyB
    }
}
