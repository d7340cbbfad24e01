using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace alleNor.CommonBL.Configuration
{
	/// <summary>
	/// Encapsulates some low-level encryption functions.
	/// </summary>
	public class Crypt
	{
		/// <summary>
		/// Encrypts a secure string.
		/// </summary>
		public static string EncryptString(SecureString input)
		{
			// DataProtectionScope.CurrentUser means only the same Windows user account can
			// unprotect the result. The UTF-16 encoding and SALT must match DecryptString.
			byte[] encryptedData = ProtectedData.Protect(
				Encoding.Unicode.GetBytes(ToInsecureString(input)),
				SALT,
				DataProtectionScope.CurrentUser);
			return Convert.ToBase64String(encryptedData);
		}

		/// <summary>
		/// Decrypts a secure string. Returns an empty secure string on error.
		/// </summary>
		public static SecureString DecryptString(string encryptedData)
		{
			// Any failure, such as bad Base64, another user or different entropy, returns an empty
			// SecureString, so failure looks the same as a stored empty value.
			try
			{
				byte[] decryptedData = ProtectedData.Unprotect(
					Convert.FromBase64String(encryptedData),
					SALT,
					DataProtectionScope.CurrentUser);

				return ToSecureString(Encoding.Unicode.GetString(decryptedData));
			}
			catch
			{
				return new SecureString();
			}
		}

		/// <summary>
		/// Encodes a string to secure string.
		/// </summary>
		public static SecureString ToSecureString(string input)
		{
			var secure = new SecureString();
			foreach (char c in input)
			{
				secure.AppendChar(c);
			}

			secure.MakeReadOnly();
			return secure;
		}

		/// <summary>
		/// Decodes a secure string to string.
		/// </summary>
		public static string ToInsecureString(SecureString input)
		{
			string returnValue;

			// The unmanaged copy is zeroed in finally so the plain text does not linger even if
			// conversion throws.
			IntPtr ptr = Marshal.SecureStringToBSTR(input);
			try
			{
				returnValue = Marshal.PtrToStringBSTR(ptr);
			}

			finally
			{
				Marshal.ZeroFreeBSTR(ptr);
			}

			return returnValue;
		}


		/// <summary>
		/// Changing these bytes makes every previously stored value undecryptable.
		/// </summary>
		static readonly byte[] SALT = Encoding.Unicode.GetBytes("YOUR_ENTROPY_HERE");
	}
}
