// Stand-in for a card in a reader: plays a Mifare Classic 1K or 4K (or an Ultralight) in the vpcd
// virtual reader of pcscd. It is a TCP client of vpcd; every message both ways is a 2-byte
// big-endian length then the payload. It answers the reader commands that the VellaRio Mifare
// classes send; access bits are not enforced.
using System.Net.Sockets;

namespace VirtualCard;

public class VirtualMifareCard
{
    private static readonly byte[] ClassicAtr = [0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A];
    private static readonly byte[] FourKAtr = [0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x69];
    private static readonly byte[] UltralightAtr = [0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x03, 0x00, 0x00, 0x00, 0x00, 0x68];

    private readonly Dictionary<byte, byte[]> _keys = [];
    private int _authenticatedSector = -1;
    private TcpClient? _client;
    private Thread? _thread;

    /// <summary>
    /// A factory card: blank data, block 0 holding the UID, every trailer with keys FF..FF.
    /// </summary>
    public VirtualMifareCard(byte[] uid, bool ultralight = false, bool fourK = false)
    {
        Uid = uid;
        Ultralight = ultralight;
        FourK = fourK;
        Blocks = new byte[fourK ? 256 : 64][];
        for (int block = 0; block < Blocks.Length; block++)
            Blocks[block] = block == Trailer(Sector(block))
                ? [0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF]
                : new byte[16];
        uid.CopyTo(Blocks[0], 0);
        Blocks[0][uid.Length] = (byte)uid.Aggregate(0, (bcc, b) => bcc ^ b);
    }

    public byte[] Uid { get; }

    public bool Ultralight { get; }

    public bool FourK { get; }

    public byte[][] Blocks { get; }

    /// <summary>
    /// A 4K card has 32 sectors of 4 blocks, then 8 sectors of 16 blocks from block 128.
    /// </summary>
    private static int Sector(int block) => block < 128 ? block / 4 : 32 + (block - 128) / 16;

    private static int Trailer(int sector) => sector < 32 ? sector * 4 + 3 : 128 + (sector - 32) * 16 + 15;

    public static byte[] RandomUid(int length)
    {
        var uid = new byte[length];
        new Random().NextBytes(uid);
        if (length == 7)
            uid[0] = 0x04;
        return uid;
    }

    /// <summary>
    /// Puts the card in the reader listening on that port; it stays until Stop.
    /// </summary>
    public void Start(int port = 35963, string host = "127.0.0.1")
    {
        _client = new TcpClient();
        _client.Connect(host, port);
        var stream = _client.GetStream();
        _thread = new Thread(() => Serve(stream)) { IsBackground = true };
        _thread.Start();
    }

    /// <summary>
    /// Takes the card out of the reader.
    /// </summary>
    public void Stop()
    {
        _client?.Close();
        _thread?.Join(2000);
        _client = null;
    }

    public void Serve(NetworkStream stream)
    {
        try
        {
            while (true)
            {
                var message = Read(stream, 2);
                if (message == null)
                    return;
                var payload = Read(stream, (message[0] << 8) | message[1]);
                if (payload == null)
                    return;
                byte[]? answer = null;
                if (payload.Length == 1)
                {
                    // 0 power off, 1 power on, 2 reset: no answer; 4: the ATR (vpcd also asks it
                    // to poll the card's presence, which leaves the authentication as it is).
                    if (payload[0] == 4)
                        answer = Ultralight ? UltralightAtr : FourK ? FourKAtr : ClassicAtr;
                    else
                        _authenticatedSector = -1;
                }
                else
                    answer = Process(payload);
                if (answer != null)
                {
                    stream.Write([(byte)(answer.Length >> 8), (byte)answer.Length], 0, 2);
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private static byte[]? Read(NetworkStream stream, int length)
    {
        var buffer = new byte[length];
        for (int read = 0, n; read < length; read += n)
        {
            n = stream.Read(buffer, read, length - read);
            if (n <= 0)
                return null;
        }
        return buffer;
    }

    /// <summary>
    /// Answers one command APDU: data then SW1 SW2.
    /// </summary>
    public byte[] Process(byte[] apdu)
    {
        if (apdu.Length < 4 || apdu[0] != 0xFF)
            return [0x6E, 0x00];
        byte ins = apdu[1], p1 = apdu[2], p2 = apdu[3];
        byte[] data = apdu.Length > 5 ? apdu.Skip(5).Take(apdu[4]).ToArray() : [];
        switch (ins)
        {
            case 0xCA: // GET UID
                return [.. Uid, 0x90, 0x00];
            case 0x82 when !Ultralight: // LOAD KEY, volatile or not
                if (data.Length != 6)
                    return [0x67, 0x00];
                _keys[p2] = data;
                return [0x90, 0x00];
            case 0x86 when !Ultralight: // GENERAL AUTHENTICATE: 01 00 block keyType keyNumber
                {
                    if (data.Length != 5 || data[2] >= Blocks.Length || (data[3] != 0x60 && data[3] != 0x61))
                        return [0x6A, 0x80];
                    _authenticatedSector = -1;
                    var trailer = Blocks[Trailer(Sector(data[2]))];
                    var key = data[3] == 0x60 ? trailer.Take(6) : trailer.Skip(10);
                    if (!_keys.TryGetValue(data[4], out var loaded) || !key.SequenceEqual(loaded))
                        return [0x63, 0x00];
                    _authenticatedSector = Sector(data[2]);
                    return [0x90, 0x00];
                }
            case 0xB0 when !Ultralight && p1 == 0: // READ BINARY of one block
                if (p2 >= Blocks.Length || Sector(p2) != _authenticatedSector)
                    return [0x69, 0x82];
                return [.. Blocks[p2], 0x90, 0x00];
            case 0xD6 when !Ultralight && p1 == 0: // UPDATE BINARY of one block
                if (p2 >= Blocks.Length || Sector(p2) != _authenticatedSector)
                    return [0x69, 0x82];
                if (data.Length != 16)
                    return [0x67, 0x00];
                Blocks[p2] = data;
                return [0x90, 0x00];
            default:
                return [0x6D, 0x00];
        }
    }
}
