namespace Soldato.Web {
	/// <summary>
	/// URL-safe Base64, as WebCore's ToUrlSafeBase64String writes it. Internal, so that callers importing
	/// both System and Soldato.Web still bind Convert to System.Convert.
	/// </summary>
	internal static class Convert {

		public static string ToUrlSafeBase64String(byte[] data) {
			return System.Convert.ToBase64String(data).Replace('+', '-').Replace('/', '_').TrimEnd('=');
		}

	}
}
