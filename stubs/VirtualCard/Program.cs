// Stand-in for a card in a reader: puts a virtual card in the vpcd reader until it is stopped.
//   VirtualCard [--ultralight] [--uid HEX] [--port N]
using VirtualCard;

bool ultralight = args.Contains("--ultralight");
int port = 35963;
byte[]? uid = null;
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--uid")
        uid = Enumerable.Range(0, args[i + 1].Length / 2).Select(j => Convert.ToByte(args[i + 1].Substring(j * 2, 2), 16)).ToArray();
}
var card = new VirtualMifareCard(uid ?? VirtualMifareCard.RandomUid(ultralight ? 7 : 4), ultralight);
Console.WriteLine($"Carte {(ultralight ? "Ultralight" : "Mifare Classic 1K")} UID {BitConverter.ToString(card.Uid)} sur 127.0.0.1:{port}");
while (true)
{
    // Waits for vpcd (pcscd) to listen, and puts the same card back when pcscd restarts.
    try
    {
        using var client = new System.Net.Sockets.TcpClient("127.0.0.1", port);
        card.Serve(client.GetStream());
    }
    catch (System.Net.Sockets.SocketException)
    {
    }
    Thread.Sleep(1000);
}
