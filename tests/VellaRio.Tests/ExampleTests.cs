/*
 * Runs the PersonalizeCard example twice against a virtual printer and a simulated card, checking
 * the console output and the blocks that each run leaves on the card.
 */
using System.Text;

namespace VellaRio.Tests;

public class ExampleTests
{
    private static string Run(params string[] args)
    {
        // Output is captured for the run and restored in finally, so a failing Main cannot leave
        // the console redirected; Main must return 0.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Assert.Equal(0, PersonalizeCard.Program.Main(args));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void ExampleCreatesTheMadThenAddsASectorEachRun()
    {
        var printer = Evolis.Evolis.Printer = new Evolis.VirtualPrinter();
        using var session = new CardSession();
        var output = Run(CardSession.ReaderName, printer.Info.name, "Bonjour");
        Assert.Contains("MAD créée", output);
        Assert.Contains("Texte écrit dans le secteur 1", output);
        // Sector 1 block 0 holds "Bonjour" (7 bytes) padded with 9 zeros to 16; byte 9 of sector
        // 0's trailer is the GPB position of a Trailler image.
        Assert.Equal(Encoding.UTF8.GetBytes("Bonjour").Concat(new byte[9]), session.Card.Blocks[4]);
        Assert.Equal(0xC1, session.Card.Blocks[3][9]);

        output = Run(CardSession.ReaderName, printer.Info.name, "Encore");
        Assert.DoesNotContain("MAD créée", output);
        Assert.Contains("Texte écrit dans le secteur 2", output);
        Assert.Equal(Encoding.UTF8.GetBytes("Encore").Concat(new byte[10]), session.Card.Blocks[8]);
        Assert.Equal(2, printer.Printed);
        // Both sectors are recorded in the MAD.
        Assert.Equal([0x42, 0x42, 0x42, 0x42], session.Card.Blocks[1].Skip(2).Take(4));
    }
}
