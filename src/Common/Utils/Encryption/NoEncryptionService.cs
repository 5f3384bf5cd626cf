/*
 * Pass-through IEncryptionService: EncryptString and DecryptString both return their argument
 * unchanged, so data stays plain text.
 */
namespace Common.Utils.Encryption
{
    public class NoEncryptionService : IEncryptionService
    {
        public NoEncryptionService() { }

        public string EncryptString(string plainText)
        {
            return plainText;
        }

        public string DecryptString(string cipherText)
        {
            return cipherText;
        }
    }
}
