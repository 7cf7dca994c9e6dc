namespace VellaRio.PcSc;

/// <summary>
/// Cartes Mifare UltraLight (EV1, NTAG, ...)
/// </summary>
public class MifareUltraLightPcScCardProvider : IPcScCardProvider
{
    public bool CheckAtr(byte[] atr, string readerName, out GenericCard? card)
    {
        card = null;
        // This length check guards the fixed indexes below.
        if (atr == null || atr.Length < 20)
        {
            return false;
        }

        if (
            atr[0] == 0x3B && (atr[1] & 0xF0) == 0x80 // TS & T0 ( 0xF43B MIFARE card ATR attributes; F241AA820000  0xF8  0x3b)
            && atr[2] == 0x80 && atr[3] == 0x01 // TCK : 1B TCK(not checked)
                                                // ---------------------------------------
            && atr.Length == 20 // Historical Table Length
            && atr[4] == 0x80 // '80' : Category Identifier (compact-TLV data object)
            && atr[5] == 0x4F // '4F' : Application identifier data object
            && atr[6] == 0x0C // '0C' : Length = 12 bytes
            && atr[7] == 0xA0 && atr[8] == 0x00 && atr[9] == 0x00 && atr[10] == 0x03 && atr[11] == 0x06 // 'A0 00 00 03 06': MIFARE PC/SC specification's RID
                                                                                                        // -------------------------
            && ((atr[13] << 8) | atr[14]) == 0x0003 // 'SS' application standard identifier
        )
        {
            // Carte Mifare UltraLight / EV1
            card = new MifareUltraLightCard();
            return true;
        }
        return false;
    }
}
