/*
 * Members differ only in the two high bits, leaving the six low bits free.
 */
namespace VellaRio.Mifare
{
    /// <summary>
    /// 标识字节的类型
    /// 1100 0000
    /// 姓氏和名字
    /// </summary>
    public enum Type : byte
    {
        Surname = 0,
        GivenName = 0x40,
        Sex = 0x80,
        Other = 0xc0,
    }
}
