/*
 * Declares a pair of calls that turn plain text into cipher text and back.
 */
using UnityEngine;

namespace Common.Utils.Encryption
{
	public interface IEncryptionService
    {
        string EncryptString(string plainText);

        string DecryptString(string cipherText);
    }
}
