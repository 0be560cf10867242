using System;
using System.Text;

/// <summary>
/// The packet encoding shared with the game server: UTF-8 bytes XORed with a fixed key, then
/// Base64.
/// </summary>
public class DGCipher
{
    private static readonly byte[] key = Encoding.UTF8.GetBytes("dg-packet-key");

    public static string EncryptParam(string json)
    {
        byte[] data = Encoding.UTF8.GetBytes(json);
        Xor(data);
        return Convert.ToBase64String(data);
    }

    public static string DecryptParam(string param)
    {
        byte[] data = Convert.FromBase64String(param);
        Xor(data);
        return Encoding.UTF8.GetString(data);
    }

    static void Xor(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] ^= key[i % key.Length];
        }
    }
}
