// Stand-in for WPF's System.Windows.Media.MediaPlayer (PresentationCore), which Mono doesn't have:
// a plain player with the members the Lighthouse demo calls. It keeps the opened source and
// whether it plays; no sound device is driven, nothing is heard.
using System;

namespace System.Windows.Media
{
	public class MediaPlayer
	{
		private Uri source;
		private bool playing;

		public void Open(Uri source)
		{
			this.source = source;
			this.playing = false;
		}

		public void Play()
		{
			this.playing = this.source != null;
		}
	}
}
