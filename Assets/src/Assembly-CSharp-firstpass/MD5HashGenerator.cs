using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using RollSaveData;

/// <summary>
/// Produces an MD5 digest of a SaveData object as serialized by RollSerializer. Equal serialized
/// bytes give an equal key.
/// </summary>
public class MD5HashGenerator {

	/// <summary>
	/// Static, so only one Serialize call runs at a time across all instances and threads.
	/// </summary>
	static readonly object locker = new object();

	public MD5HashGenerator()
	{
		
	}

	/// <summary>
	/// Method to generate a hash string based on an object's data contents
	/// </summary>
	/// <param name="sourceObject"></param>
	/// <returns></returns>
	public static string GenerateKey(SaveData sourceObject)
	{
		// Checked before the try, so a null argument surfaces as ArgumentNullException and not as
		// the ApplicationException below.
		if (sourceObject == null)
		{
			throw new ArgumentNullException("Null as parameter is not allowed");
		}
		try
		{
			// If serialization fails, ObjectToByteArray returns null. md5.ComputeHash then throws,
			// ComputeHash catches it and returns null, so this path returns null instead of
			// throwing.
			string computedHash = ComputeHash(ObjectToByteArray(sourceObject));
			return computedHash;
		}
		catch
		{
			throw new ApplicationException("Could not definitely decide if object is serializable.");
		}
	}


	/// <summary>
	/// Method to compute a byte array into string
	/// </summary>
	/// <param name="objectAsBytes"></param>
	/// <returns></returns>
	private static String ComputeHash(byte[] objectAsBytes)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		try
		{
			byte[] result = md5.ComputeHash(objectAsBytes);

			// Build the final string
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < result.Length; i++)
			{
				// "X2" writes each byte as two uppercase hex digits, e.g. 0x0A becomes "0A". MD5
				// yields 16 bytes, so the key is 32 characters.
				sb.Append(result[i].ToString("X2"));
			}

			return sb.ToString();
		}
		catch
		{
			return null;

		}
	}

	/// <summary>
	/// Serialize the object and compute it to byte array for easier return
	/// </summary>
	/// <param name="objectToSerialize"></param>
	/// <returns></returns>
	private static byte[] ObjectToByteArray(SaveData objectToSerialize)
	{
		using (MemoryStream fs = new MemoryStream())
		{
			RollSerializer binSerializer = new RollSerializer();
			try
			{
				lock (locker)
				{
					binSerializer.Serialize(fs, objectToSerialize);
				}
				// ToArray copies what Serialize wrote. It runs before the finally block closes the
				// stream.
				return fs.ToArray();
			}
			catch
			{
				return null;
			}
			finally
			{
				fs.Close();
			}
		}
	}
}
