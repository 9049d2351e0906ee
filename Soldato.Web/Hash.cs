/*
 * Hashes bytes or UTF-8 strings with a chosen algorithm and returns the digest as text from
 * Convert.ToUrlSafeBase64String. Overloads without a method use the configured one, and salted
 * overloads append the configured salt first; every path ends in the byte-array overload.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Soldato.Web.Configuration;

namespace Soldato.Web {
	public static class Hash {
		public enum HashMethod { MD5, SHA1, SHA256, SHA384, SHA512, MD160 }

		/// <summary>
		/// Read once when the type is first used, so configuration changes made after that are not
		/// seen.
		/// </summary>
		private static UtilsSection config = UtilsSection.GetCurrentOrDefault();

		public static string ComputeHash(HashMethod method, byte[] data) {
			HashAlgorithm ha;
			switch (method) {
				case HashMethod.MD160:
					ha = RIPEMD160.Create();
					break;
				case HashMethod.MD5:
					ha = MD5.Create();
					break;
				case HashMethod.SHA1:
					ha = SHA1.Create();
					break;
				case HashMethod.SHA256:
					ha = SHA256.Create();
					break;
				case HashMethod.SHA384:
					ha = SHA384.Create();
					break;
				case HashMethod.SHA512:
					ha = SHA512.Create();
					break;
				default:
					throw new ArgumentException("Unsupported hash method.", "method");
			}
			// Disposes the algorithm after use; reassigning data replaces only the local
			// reference, not the caller's array.
			using (ha) data = ha.ComputeHash(data);
			return Convert.ToUrlSafeBase64String(data);
		}

		public static string ComputeHash(HashMethod method, string s) {
			return ComputeHash(method, Encoding.UTF8.GetBytes(s));
		}

		public static string ComputeHash(HashMethod method, string s, bool useSalt) {
			if (useSalt) {
				// Salt defaults to empty, so salting fails unless one is configured; with salt
				// "x", the input "abc" is hashed as "abcx".
				if (string.IsNullOrEmpty(config.Hash.Salt)) throw new InvalidOperationException("Salted hash cannot be performed when soldato.web/utils/hash/@salt configuration property is empty.");
				s += config.Hash.Salt;
			}
			return ComputeHash(method, s);
		}

		public static string ComputeHash(byte[] data) {
			return ComputeHash(Hash.config.Hash.Method, data);
		}

		public static string ComputeHash(string s) {
			return ComputeHash(Hash.config.Hash.Method, s);
		}

		public static string ComputeHash(string s, bool useSalt) {
			return ComputeHash(Hash.config.Hash.Method, s, useSalt);
		}

	}
}
