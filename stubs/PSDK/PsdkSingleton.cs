// Stand-in for the TabTale PSDK's PsdkSingleton<T>: one shared instance of T, made on first use.
namespace TabTale.Plugins.PSDK
{
	public class PsdkSingleton<T> where T : class, new()
	{
		static T sInstance;
		public static T Instance { get { return sInstance ?? (sInstance = new T()); } }
		internal static void Forget() { sInstance = null; }
	}
}
