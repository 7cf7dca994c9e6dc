using System;

namespace VellaRio.PcSc;

/// <summary>
/// Describes the PcSc provider to retrieve Mifare compatible cards
/// </summary>
public class MifarePcScCardProvider : IPcScCardProvider
{
    public bool CheckAtr(byte[] atr, string readerName, out GenericCard? card)
    {
        card = null;
        // This length check guards the fixed indexes below, and the comparisons further on require
        // exactly 20 bytes.
        if (atr == null || atr.Length < 20)
        {
            return false;
        }
        if (atr[0] == 0x3B && (atr[1] & 0xF0) == 0x80 // TS & T0 ( 0xF43B MIFARE card ATR attributes; F241AA820000  0xF8  0x3b)
            && atr[2] == 0x80 && atr[3] == 0x01 // TCK : 1B TCK(not checked)
                                                // ---------------------------------------
            && atr.Length == 20 // Historical Table Length
            && atr[4] == 0x80 // '80' : Category Identifier (compact-TLV data object)
            && atr[5] == 0x4F // '4F' : Application identifier data object
            && atr[6] == 0x0C // '0C' : Length = 12 bytes
            && atr[7] == 0xA0 && atr[8] == 0x00 && atr[9] == 0x00 && atr[10] == 0x03 && atr[11] == 0x06 // 'A0 00 00 03 06': MIFARE PC/SC specification's RID
        )
        {
            // Bytes 13-14 hold the card name (standard) code that follows the RID and standard
            // byte.
            int standard = ((atr[13] << 8) | atr[14]);
            // The accepted codes and the card class depend on the reader model, because each
            // reader reports them differently and needs its own command set.
            if (readerName.StartsWith("ASK RDR4x7"))
            {
                if (standard == 0x0001 || standard == 0x0002)
                {
                    card = new AskRdr4x7MifareCard();
                    return true;
                }
            }
            else if (readerName.StartsWith("ASK LoGO"))
            {
                if (standard == 0x0001 || standard == 0x0000)
                {
                    card = new AskLoGOMifareCard();
                    return true;
                }
            }
            else if (readerName.Contains("CrazyWriter"))
            {
                if (standard == 0x0001 || standard == 0 || standard == 0xFFA0)
                {
                    card = new CrazyWriterMifareCard();
                    return true;
                }
            }
            else if (readerName.Contains("ACR"))
            {
                if (standard == 0x0001 || standard == 0xFF88)
                {
                    card = new MifareCard();
                    return true;
                }

            }
            else if (standard == 0x0001)
            {
                // Carte Mifare standard
                card = new MifareCard();
                return true;
            }
        }
        return false;
    }
}
