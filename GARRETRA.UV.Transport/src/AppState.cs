/*
 * Application-wide settings, saved with a workspace. PageSize and PageCutoff decide when and how a
 * dataset is shown a page at a time.
 */
namespace GARRETRA.UV.Utility
{
	public class AppState
	{
		public static AppState Current = new AppState();

		public int PageSize { get; set; } = 10000;
		public int PageCutoff { get; set; } = 10000;
		public bool UsePaging { get; set; } = true;
	}
}
