/*
 * Checks an ATR from a named reader, giving back a flag and an optional GenericCard.
 */
using PCSC.Iso7816;

namespace VellaRio.PcSc
{
    public interface IPcScCardProvider
    {
        bool CheckAtr(byte[] atr, string readerName, out GenericCard? card);
    }
}
