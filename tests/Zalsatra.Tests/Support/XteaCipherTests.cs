using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The block cipher under the stored passwords: 32 TEA cycles, little-endian 8-byte blocks.
    /// </summary>
    public class XteaCipherTests
    {
        [Fact]
        public void ZeroBlockGivesTheKnownTeaVector()
        {
            // TEA with key 0 and plaintext 0 gives 0x41EA3A0A 0x94BAA940, written little-endian.
            byte[] cipher = XteaCipher.EncryptBytes(new byte[8]);
            Assert.Equal(new byte[] { 0x0A, 0x3A, 0xEA, 0x41, 0x40, 0xA9, 0xBA, 0x94 }, cipher);
        }

        [Fact]
        public void DecryptingGivesTheBytesBackAndRejectsAPartialBlock()
        {
            byte[] plain = System.Text.Encoding.ASCII.GetBytes("abcdefghsurveyor");
            byte[] cipher = XteaCipher.EncryptBytes(plain);
            Assert.Equal(new byte[] { 49, 50, 16, 182, 245, 239, 241, 149 }, cipher[..8]);
            Assert.Equal(plain, XteaCipher.DecryptSafe(cipher));
            Assert.Null(XteaCipher.DecryptSafe(new byte[7]));
        }
    }
}
