/// <summary>
/// Contract for password-based string encryption, with a decrypt that reports success instead of
/// throwing.
/// </summary>
public interface IEncryption
{
    string Encrypt(string plainText,string password);
    bool TryDecrypt(string cipherText, string password, out string plainText);
}
