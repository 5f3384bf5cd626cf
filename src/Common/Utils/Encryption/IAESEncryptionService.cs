/*
 * Extends the string encryption contract with a call that returns a public key as bytes.
 */
using UnityEngine;

namespace Common.Utils.Encryption
{
    public interface IAESEncryptionService : IEncryptionService
    {
        byte[] GetPublicKey();
    }
}
