using System;
using System.Security.Cryptography;
using System.Text;

// The web protocol's encoding: TripleDES (ECB, PKCS7) under the game's key, as Base64 text.
public class SimpleCryptor {
	static readonly byte[] key = Encoding.ASCII.GetBytes("Kq7rT2vX9mLp4wZs8nBc3hJd");
	
	static ICryptoTransform Cipher(bool encrypt)
	{
		var des = TripleDES.Create();
		des.Key = key;
		des.Mode = CipherMode.ECB;
		des.Padding = PaddingMode.PKCS7;
		return encrypt ? des.CreateEncryptor() : des.CreateDecryptor();
	}
	
	public static string SimpleTripleDes(string text)
	{
		var data = Encoding.UTF8.GetBytes(text);
		return Convert.ToBase64String(Cipher(true).TransformFinalBlock(data, 0, data.Length));
	}
	
	public static string SimpleTripleDesDecrypt(string text)
	{
		var data = Convert.FromBase64String(text);
		return Encoding.UTF8.GetString(Cipher(false).TransformFinalBlock(data, 0, data.Length));
	}
}
