/*
 * Round-trips mixed-script text through ProtectProblem.Encrypt and Decrypt with one key, expects
 * ciphertext different from the input, and expects any exception when another key decrypts it.
 */
using System;
using Xunit;

public class ProtectProblemTests
{
    [Fact]
    public void EncryptedTextDecryptsWithItsKeyAndFailsWithAnother()
    {
        string secret = ProtectProblem.Encrypt("단어 word ことば", "a key of more than sixteen bytes");

        Assert.NotEqual("단어 word ことば", secret);
        Assert.Equal("단어 word ことば", ProtectProblem.Decrypt(secret, "a key of more than sixteen bytes"));
        Assert.ThrowsAny<Exception>(() => ProtectProblem.Decrypt(secret, "another key"));
    }
}
