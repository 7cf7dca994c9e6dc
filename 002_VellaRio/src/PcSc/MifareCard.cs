using PCSC;
using PCSC.Iso7816;
using Serilog;
using System.Collections.Generic;
using VellaRio.Mifare;

namespace VellaRio.PcSc;

/// <summary>
/// Implantation pour les cartes Mifare "classiques" 1k et 4k
/// </summary>
public class MifareCard : GenericCard, ICardSerialNumber, IMifareMADCard, IMifareCard
{
    private static readonly ILogger _log = Log.ForContext<MifareCard>();

    protected byte[]? _serialNumber;

    /// <summary>
    /// Clés chargées en mémoire volatile du lecteur
    /// </summary>
    private bool _useVolatileKeyStorage;
    /// <summary>
    /// Clés chargées en mémoire non volatile du lecteur
    /// </summary>
    private bool _useNonVolatileKeyStorage;

    /// <summary>
    /// Commande GET UID
    /// </summary>
    protected static CommandApdu GetUidCommand
    {
        get
        {
            // Each access builds a new APDU, so callers may set P1/P2/Le on it without affecting
            // later commands.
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
    /// Commande LOAD Authentication Keys
    /// </summary>
    protected static CommandApdu LoadKeyCommand
    {
        get
        {
            return new CommandApdu(IsoCase.Case3Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0x82,
                P1 = 0x00,
                P2 = 0x00
            };
        }
    }

    /// <summary>
    /// Commande Générale d'Authentication
    /// </summary>
    protected static CommandApdu GeneralAuthenticateCommand
    {
        get
        {
            return new CommandApdu(IsoCase.Case3Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0x86,
                P1 = 0x00,
                P2 = 0x00
            };
        }
    }

    /// <summary>
    /// Commande READ BINARY
    /// </summary>
    protected static CommandApdu ReadBinaryCommand
    {
        get
        {
            return new CommandApdu(IsoCase.Case2Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0xB0,
                P1 = 0x00,
                P2 = 0x00
            };
        }
    }

    /// <summary>
    /// Commande Update Binary
    /// </summary>
    protected static CommandApdu UpdateBinaryCommand
    {
        get
        {
            return new CommandApdu(IsoCase.Case3Short, SCardProtocol.Any)
            {
                CLA = 0xFF,
                Instruction = (InstructionCode)0xD6,
                P1 = 0x00,
                P2 = 0x00
            };
        }
    }

    public MifareCard() : base()
    {
    }

    /// <summary>
    /// Numéro de série
    /// </summary>
    public virtual byte[]? SerialNumber
    {
        get
        {
            if (_serialNumber == null)
            {
                // Read only once: a successful response is cached in _serialNumber, while a
                // failure leaves it null so the next access sends the command again.
                Response response = SendCommandWithTrace(GetUidCommand);
                byte[]? data = response?.GetData();
                if (response?.SW1 == 0x90 && response.SW2 == 0x00 && data != null)
                {
                    // Permutation des octets
                    _serialNumber = new byte[4];
                    int j = 0;
                    // Only the first four bytes are used, and data is not length-checked, so a
                    // reply shorter than four bytes throws IndexOutOfRangeException.
                    for (int i = 3; i >= 0; i--)
                    {
                        _serialNumber[j++] = data[i];
                    }

                }
            }
            return _serialNumber;
        }
    }

    /// <summary>
    /// Numéro de clé à utiliser pour le chargement de la clé de transport par défaut
    /// </summary>
    public byte? TransportKeyNumber { get; set; }
    /// <summary>
    /// Numéro de clé alternative pour le chargement de la clé de transport par défaut
    /// </summary>
    public byte? AltTransportKeyNumber { get; set; }

    /// <summary>
    /// Charge une clé de transport dans la carte
    /// </summary>
    /// <param name="keyNumber"></param>
    /// <param name="value"></param>
    public void LoadKey(byte keyNumber, byte[] value)
    {
        // A new value for the number last loaded must be loaded again by Authenticate.
        if (_lastKeyNumber == keyNumber)
        {
            _lastKeyNumber = 0xFF;
        }
        if (_keySets.ContainsKey(keyNumber))
        {
            _keySets[keyNumber] = value;
        }
        else
        {
            _keySets.Add(keyNumber, value);
        }
    }

    /// <summary>
    /// Authentification
    /// </summary>
    /// <param name="sector">Numéro du secteur</param>
    /// <param name="keyNumber">Numéro de la clé chargée</param>
    /// <param name="key">Clé A ou B</param>
    /// <returns></returns>
    public virtual bool Authenticate(byte sector, byte keyNumber, MifareKey key)
    {
        bool authentification = false;

        if (_keySets.TryGetValue(keyNumber, out var keyData) && keyData is not null)
        {
            Response? response = null;
            // The load step is skipped when the same key number was loaded last, which saves one
            // exchange per sector.
            bool loadOk = _lastKeyNumber == keyNumber;
            if (!loadOk)
            {
                // Cleared before loading so that a failed load never leaves a stale key number
                // marked as loaded.
                _lastKeyNumber = 0xFF;
                CommandApdu command = LoadKeyCommand;
                command.P2 = 0x00;
                command.Data = keyData;
                // Storage mode is unknown until one load has succeeded. Non-volatile storage (P1
                // bit 5) is tried first, with volatile storage as the fallback, and whichever
                // works is kept for later loads.
                if (!(_useVolatileKeyStorage || _useNonVolatileKeyStorage))
                {
                    // Charge en mémoire non volatile
                    command.P1 = 0b00100000;
                    response = SendCommandWithTrace(command);
                    _useNonVolatileKeyStorage = (response?.SW1 == 0x90 && response?.SW2 == 0x00);
                    if (!_useNonVolatileKeyStorage)
                    {
                        // Charge en mémoire volatile
                        command.P1 = 0x00;
                        response = SendCommandWithTrace(command);
                        _useVolatileKeyStorage = (response?.SW1 == 0x90 && response?.SW2 == 0x00);
                    }
                    loadOk = _useNonVolatileKeyStorage || _useVolatileKeyStorage;
                }
                else
                {
                    // After the first success, only the storage mode that was found to work is
                    // used again.
                    command.P1 = _useNonVolatileKeyStorage ? (byte)0b00100000 : (byte)0;
                    response = SendCommandWithTrace(command);
                    loadOk = response?.SW1 == 0x90 && response?.SW2 == 0x00;
                }
            }
            if (loadOk)
            {
                _lastKeyNumber = keyNumber;

                CommandApdu authCommand = GeneralAuthenticateCommand;
                // The key is always loaded into reader slot 0 (P2 = 0), so the authenticate
                // command always refers to key number 0, whatever keyNumber is.
                authCommand.Data = [
                    1,                                  // Version
                    0,                                  // Reserved
					BlockNumber(sector, 0),          // Block number
					key == MifareKey.KeyA ? (byte)0x60 : (byte)0x61, // Key type
                    0                                   // Key number
                ];
                response = SendCommandWithTrace(authCommand);
                if (response?.SW1 == 0x90 && response?.SW2 == 0x00)
                {
                    authentification = true;
                }
                else
                {
                    _log.Error("Erreur authentification clé {KeyNumber:X2} secteur {Sector} {Key} : SW={SW1:X2}{SW2:X2}",
                          keyNumber, sector, key, response?.SW1, response?.SW2);
                }
            }
            else
            {
                _log.Error("Erreur chargement clé {KeyNumber:X2} : SW={SW1:X2}{SW2:X2}",
                                            keyNumber, response?.SW1, response?.SW2);
            }
        }
        else if (!_keySets.ContainsKey(keyNumber))
        {
            _log.Error("Clé {KeyNumber} absente ou non définie", keyNumber);
        }
        return authentification;
    }

    public virtual byte[]? ReadBlock(byte sector, byte block)
    {
        CommandApdu command = ReadBinaryCommand;
        command.P1 = 0x00;
        // Absolute block number: for example, sector 2, block 1 gives 9.
        command.P2 = BlockNumber(sector, block);
        // A MIFARE Classic block is 16 bytes long.
        command.Le = 16;
        Response response = SendCommandWithTrace(command);
        if (response?.SW1 == 0x90 && response.SW2 == 0x00)
        {
            return response.GetData();
        }
        else
        {
            _log.Error("Erreur lecture SW={SW1:X2}{SW2:X2} {Sector}/{Block}", response?.SW1, response?.SW2, sector, block);
            return null;
        }
    }

    public virtual bool UpdateBlock(byte sector, byte block, byte[] data)
    {
        CommandApdu command = UpdateBinaryCommand;
        command.P1 = 0x00;
        command.P2 = BlockNumber(sector, block);
        command.Data = data;
        Response response = SendCommandWithTrace(command);
        if (response?.SW1 == 0x90 && response.SW2 == 0x00)
        {
            return true;
        }
        else
        {
            _log.Error("Erreur écriture SW={SW1:X2}{SW2:X2} {Sector}/{Block}", response?.SW1, response?.SW2, sector, block);
            return false;
        }
    }

    public virtual bool UpdateTrailler(byte sector, Trailler trailler)
    {
        CommandApdu command = UpdateBinaryCommand;
        command.P1 = 0x00;
        // The last block (3, or 15 in the large sectors of a 4k card) is the sector trailer that
        // holds the keys and access bits, so a wrong image can lock the sector.
        command.P2 = BlockNumber(sector, (byte)(sector < 32 ? 3 : 15));
        command.Data = trailler.Image;
        Response response = SendCommandWithTrace(command);
        if (response?.SW1 == 0x90 && response.SW2 == 0x00)
        {
            return true;
        }
        else
        {
            _log.Error("Erreur écriture trailler SW={SW1:X2}{SW2:X2} {Sector}", response?.SW1, response?.SW2, sector);
            return false;
        }
    }

    /// <summary>
    /// Numéro absolu du bloc : les secteurs 32 à 39 d'une carte 4k ont 16 blocs, à partir du bloc 128
    /// </summary>
    private static byte BlockNumber(byte sector, byte block) => (byte)(sector < 32 ? sector * 4 + block : 128 + (sector - 32) * 16 + block);

    protected readonly Dictionary<int, byte[]?> _keySets = [];
    /// <summary>
    /// Numéro de la dernière clé chargée
    /// </summary>
    private byte _lastKeyNumber = 0xFF;

    /// <summary>
    /// Numéro de la clé à utiliser pour réécrire le Mad 
    /// </summary>
    public byte? UpdateMadKeyNumber { get; set; }


    /// <summary>
    /// Gestion du Mad
    /// </summary>
    private MAD? _mad;
    /// <summary>
    /// Lit le Mad
    /// </summary>
    public MAD? Mad
    {
        get
        {
            // Cached after the first successful read; a null result is read again on the next
            // access.
            _mad ??= this.ReadMAD();
            return _mad;
        }
    }
    /// <summary>
    /// Crée un MAD, et l'écrit sur la carte 
    /// </summary>
    /// <param name="isMultiApplication"></param>
    /// <param name="version"></param>
    /// <param name="cps"></param>
    /// <param name="keyB"></param>
    public bool CreateMad(bool isMultiApplication, byte version, byte cps, byte[] keyB)
    {
        // Replaces the cached MAD, and on failure stores null, so Mad will try to read it from the
        // card again.
        _mad = this.InternalCreateMAD(isMultiApplication, version, cps, keyB);
        return _mad != null;
    }

}
