// One background music track: its resource name and its volume.
public class GameBgMusicContentInfo
{
	private string mBgMusicName;
	private float mBgMusicVolum;

	public GameBgMusicContentInfo(string pBgMusicName, float pBgMusicVolum)
	{
		mBgMusicName = pBgMusicName;
		mBgMusicVolum = pBgMusicVolum;
	}

	public string BgMusicName { get { return mBgMusicName; } }

	public float BgMusicVolum { get { return mBgMusicVolum; } }
}
