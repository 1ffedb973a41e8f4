/*
 * Builds the relative Graph path for a user's picture, so id 42 at 128 by 128 gives
 * "/42/picture?g&width=128&height=128".
 */
namespace PluginObject.FacebookHelper {
	internal static class FacebookUtils {

		public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
			string url = string.Format("/{0}/picture", facebookID);
			string query = width.HasValue ? "&width=" + width.ToString() : string.Empty;
			query += height.HasValue ? "&height=" + height.ToString() : string.Empty;
			query += type != null ? "&type=" + type : string.Empty;
			// Without width, height or type the bare path is returned.
			if(query != string.Empty) {
				url = url + "?g" + query;
			}
			return url;
		}
	}
}
