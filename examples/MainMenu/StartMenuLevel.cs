using UnityEngine;

// The objects of the StartMenu level, as its scene holds them (scenes are not written).
public static class StartMenuLevel
{
	public static void Build ()
	{
		GameObject music = new GameObject("MusicPlayer");
		music.tag = "musicPlayer";
		music.AddComponent<AudioSource>().loop = true;
		music.AddComponent<Musicfade>();

		TestMenu menu = new GameObject("Menu").AddComponent<TestMenu>();
		menu.MusicPlayer = music;
		menu.mySkin = new GUISkin();
		menu.tempSkin = new GUISkin();
		menu.buttonsHeight = 48;
	}
}
