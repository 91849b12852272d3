namespace zenvoRia.Common
{
	/// <summary>
	/// The extension includes the leading dot, ready to append to a notification key.
	/// </summary>
	public sealed class BannerNotificationHelper
	{
		public static readonly string GarnoTroNotificationFileExtension = ".garnoTroNotification";
	}
}
