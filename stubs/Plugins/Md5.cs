// Small working replacement of the community script Md5: the MD5 sum of a text.
using System.Security.Cryptography;
using System.Text;

public static class Md5
{
	/// <summary>The lowercase hex MD5 of the text's UTF-8 bytes, e.g. "" gives "d41d8cd98f00b204e9800998ecf8427e".</summary>
	public static string Md5Sum (string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			StringBuilder hex = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				hex.Append(b.ToString("x2"));
			return hex.ToString();
		}
	}
}
