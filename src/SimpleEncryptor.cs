/*
 * Scrambles bytes by XOR with a four-byte code repeated along the data, so running the same step
 * again restores them. Encrypt first turns a string into UTF-8 bytes. Decrypt XORs the bytes back
 * and maps each restored byte to one char when it builds the string.
 */
using UnityEngine;
using System.Security;
using System.Text;

public static class SimpleEncryptor {

    private const long KEY_ENCRYPT_DB = 156941202438;

    private static byte[] _securityCode = null;

    /// <summary>
    /// Builds the code on the first read and reuses the same array afterwards.
    /// </summary>
    private static byte[] securityCode {
        get {
            if(_securityCode == null) {
                _securityCode = new byte[4];
                _securityCode [0] = 0x01; // placeholder key
                _securityCode [1] = 0x02; // placeholder key
                _securityCode [2] = 0x03; // placeholder key
                _securityCode [3] = 0x04; // placeholder key
            }

            return _securityCode;
        }
    }

    public static byte[] Encrypt(string s) {
        return Encrypt(Encoding.UTF8.GetBytes(s));
    }

    public static byte[] Encrypt(byte[] bytes) {
        byte[] sc = securityCode;
        byte[] encrypted = new byte[bytes.Length];

        // Use code with period
        for(int i = 0; i < bytes.Length; i += 4) {
            for(int j = 0; j < 4; j++) {
                // Stops inside the last, shorter block when the length is not a multiple of four.
                if(i + j >= bytes.Length)
                    break;
                byte b = bytes[i + j];
                b ^= sc[j];
                encrypted[i + j] = b;
            }
        }

        return encrypted;
    }

    public static string Decrypt(byte[] bytes) {
        byte[] sc = securityCode;
        var originalBuilder = new StringBuilder(bytes.Length);
        // Use code with period
        for(int i = 0; i < bytes.Length; i += 4) {
            for(int j = 0; j < 4; j++) {
                if(i + j >= bytes.Length)
                    break;
                byte b = bytes[i + j];
                // XOR restores the byte, which is then widened to a char one-to-one.
                char c = (char)(b ^ sc[j]);
                originalBuilder.Append(c);
            }
        }
        
        return originalBuilder.ToString();
    }
}
