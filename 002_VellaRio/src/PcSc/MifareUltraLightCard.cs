/*
 * Reads and caches a Mifare Ultralight family card's seven-byte serial number, choosing the
 * command by the connected reader's name. ASK RDR4x7 readers get a fixed raw request wrapped in a
 * vendor APDU, and the number is picked out of its reply. ASK LoGO readers get a vendor
 * card-number command, and every other reader gets the standard GET UID. A failed or too-short
 * reply leaves the cache null, so the next read of SerialNumber sends the command again.
 */
using System;
using PCSC;
using PCSC.Iso7816;
using Serilog;

namespace VellaRio.PcSc;

/// <summary>
/// Classe de base pour la manipulation des cartes MifareUltralight (EV1, NTAG, ...)
/// </summary>
public class MifareUltraLightCard : GenericCard, ICardSerialNumber
{
    /// <summary>
    /// Stays null until a reply passes every check of its branch; after that it is returned without
    /// contacting the card.
    /// </summary>
    private byte[]? _serialNumber;

    /// <summary>
    /// Commande GET UID
    /// </summary>
    private static CommandApdu GetUidCommand
    {
        get
        {
            // Le = 0 asks for the whole UID whatever its length; the generic branch keeps only the
            // first seven bytes.
            return new CommandApdu(IsoCase.Case2Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0xCA,
                P1 = 0x00,
                P2 = 0x00,
                Le = 0
            };
        }
    }

    /// <summary>
    /// Commande UL READ NS
    /// </summary>
    private static CommandApdu UlReadNSCommand
    {
        // Each get builds a new APDU with its own data array, so a caller changing it cannot
        // affect later calls.
        get
        {
            var command = new CommandApdu(IsoCase.Case3Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0x01,
                P1 = 0x00,
                P2 = 0x00
            };
            command.Data = [
                0x80,
                0x04,
                0x06,
                0x22,
                0x00,
                0x08,
                0x00
            ];
            return command;
        }
    }

    /// <summary>
    /// Commande GET CARDNUMBER (LoGO)
    /// </summary>
    private static CommandApdu GetCardNumberLoGOCommand
    {
        get
        {
            return new CommandApdu(IsoCase.Case2Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0x41,
                P1 = 0x00,
                P2 = 0x00,
                Le = 0
            };
        }
    }
    
    /// <summary>
    /// Constructor
    /// </summary>
    public MifareUltraLightCard() : base()
    {
    }

    /// <summary>
    /// Numéro de série
    /// </summary>
    public byte[]? SerialNumber
    {
        get
        {
            if (_serialNumber == null)
            {
                Response response;
                byte[]? data;
                // ConnectedReader?.StartsWith yields bool?, so == true makes a null reader name
                // fall through to the generic GET UID branch.
                if (ConnectedReader?.StartsWith("ASK RDR4x7") == true)
                {
                    response = SendCommandWithTrace(UlReadNSCommand);
                    data = response?.GetData();
                    // Length > 13 guarantees index 13, the last one the loop reads; data[5] must
                    // also equal 0x02 before anything is copied.
                    if (response?.SW1 == 0x90 && response.SW2 == 0x00 && data != null && data.Length > 13 && data[5] == 0x02)
                    {
                        // extraction du numéro
                        _serialNumber = new byte[7];
                        var j = 0;
                        for (int i = 6; i < 14; i++)
                        {

                            // Index 9 is skipped, so the seven bytes come from indices 6, 7, 8,
                            // 10, 11, 12 and 13, leaving j at 7.
                            if (i == 9)
                            {
                                i++;
                            }
                            _serialNumber[j++] = data[i];
                        }
                    }

                }
                else if (ConnectedReader?.StartsWith("ASK LoGO") == true)
                {
                    response = SendCommandWithTrace(GetCardNumberLoGOCommand);
                    data = response?.GetData();
                    // Seven bytes are the minimum; any extra bytes in the reply are ignored.
                    if (response?.SW1 == 0x90 && response.SW2 == 0x00 && data != null && data.Length >= 7)

                    {
                        // transfert
                        _serialNumber = new byte[7];
                        for (int i = 0; i < 7; i++)
                        {
                            _serialNumber[i] = data[i];
                        }

                    }

                }
                else
                {
                    response = SendCommandWithTrace(GetUidCommand);
                    data = response?.GetData();

                    if (response?.SW1 == 0x90 && response.SW2 == 0x00 && data != null && data.Length >= 7)
                    {
                        // transfert
                        _serialNumber = new byte[7];
                        for (int i = 0; i < 7; i++)
                        {
                            _serialNumber[i] = data[i];
                        }

                    }
                }

            }
            return _serialNumber;
        }
    }
}
