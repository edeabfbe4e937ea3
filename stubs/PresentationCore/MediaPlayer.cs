// Stand-in for WPF's System.Windows.Media.MediaPlayer (PresentationCore), which Mono doesn't have:
// a plain player with the members the Lighthouse demo calls. It does nothing: no sound device is
// driven, nothing is heard.
namespace System.Windows.Media
{
	public class MediaPlayer
	{
		public void Open(Uri source)
		{
		}

		public void Play()
		{
		}
	}
}
