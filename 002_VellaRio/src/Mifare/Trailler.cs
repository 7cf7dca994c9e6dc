/*
 * Describes one sector trailer and lays it out as 16 bytes: KeyA at 0 to 5, access bytes 6 to 8,
 * GPB at 9 and KeyB from 10.
 */
namespace VellaRio.Mifare;

public class Trailler
{
  public required byte[] KeyB { get; set; }

  public byte GPB { get; set; }

  public byte AC0 { get; set; }

  public byte AC1 { get; set; }

  public byte AC2 { get; set; }

  public byte ACT { get; set; }

  public required byte[] KeyA { get; set; }

  /// <summary>
  /// Each AC value gives one bit to each of three nibbles (byte 7 high, byte 8 low, byte 8 high),
  /// and byte 6 plus the low nibble of byte 7 hold their inverses. For example, AC0 to AC2 at 0
  /// with ACT 4 give bytes 6 to 8 = FF 07 80.
  /// </summary>
  public byte[] Image
  {
    get
    {
      byte[] data = new byte[16 /*0x10*/];
      this.KeyA.CopyTo((Array) data, 0);
      data[7] = (byte) ((((int) this.AC0 & 1 | ((int) this.AC1 & 1) << 1 | ((int) this.AC2 & 1) << 2 | ((int) this.ACT & 1) << 3) & 15) << 4);
      data[8] = (byte) (((int) this.AC0 & 2) >> 1 | (int) this.AC1 & 2 | ((int) this.AC2 & 2) << 1 | ((int) this.ACT & 2) << 2 | (((int) this.AC0 & 4) >> 2 | ((int) this.AC1 & 4) >> 1 | (int) this.AC2 & 4 | ((int) this.ACT & 4) << 1) << 4);
      data[6] = (byte) (~((int) data[7] & 240 /*0xF0*/) >> 4 & 15 | ~((int) data[8] & 15) << 4 & 240 /*0xF0*/);
      data[7] |= (byte) (~((int) data[8] & 240 /*0xF0*/) >> 4 & 15);
      data[9] = this.GPB;
      this.KeyB.CopyTo((Array) data, 10);
      return data;
    }
  }

  public override string ToString()
  {
    return $"KeyB: {string.Join(" ", this.KeyB.Select(b => b.ToString("X2")))}, AC0: {this.AC0:x}, AC1: {this.AC1:x}, AC2: {this.AC2:x}, ACT: {this.ACT:x}, GPB: {this.GPB:X2}, KeyA: {string.Join(" ", this.KeyA.Select(b => b.ToString("X2")))}";
  }
}
