/*
 * Checks the music and sound scripts on host-built objects: a shuffled playlist's order and gaps,
 * stopping and restarting it, a source crossfading with the music by the hero's distance, music
 * surviving a level load and fading out, and footsteps by surface and volume. The seeded tests run
 * RandFuncs' shuffle with a seed and reseed before the player starts, so the expected order
 * matches the player's draws. Inventory volumes are set after waking and the tests expect volumes
 * scaled by them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J16: music and sound. Playlists play in the order RandFuncs shuffles them, sources near the
// hero crossfade with the music, the music outlives a level and fades on its message, footsteps
// follow the ground under the hero, and every volume follows the settings in Inventory.
public class SoundTests : HostTest
{
	HeroWorld world;
	WalkingAudio steps;

	static AudioClip Clip (string name, float length = 2) { return new AudioClip(name, length); }

	/// <summary>
	/// Shuffles 0 to count-1 with the given seed, then reseeds so the player's own shuffle draws
	/// the same numbers; Shuffled(3, 3) gives the order the three-song list will play.
	/// </summary>
	static int[] Shuffled (int seed, int count)
	{
		Host.SeedRandom(seed);
		int[] order = Enumerable.Range(0, count).ToArray();
		RandFuncs.Shuffle(order);
		Host.SeedRandom(seed);
		return order;
	}

	/// <summary>
	/// Built inactive so the playlist, volume tag and fade are all set before any of them wakes;
	/// base volume 0.8 with a one-second interlude.
	/// </summary>
	static GameObject MusicPlayer (params AudioClip[] songs)
	{
		GameObject music = new GameObject("MusicPlayer");
		music.SetActive(false);
		music.tag = "musicPlayer";
		music.AddComponent<AudioSource>().volume = 0.8f;
		audioPlayList list = music.AddComponent<audioPlayList>();
		list.audioArray = songs;
		list.shuffle = true;
		list.audioInterlude = 1;
		music.AddComponent<VolumeTagger>().sType = VolumeTagger.SoundType.Music;
		music.AddComponent<Musicfade>().dontDestroyOnLoad = true;
		music.SetActive(true);
		return music;
	}

	/// <summary>
	/// Names of played clips that start with prefix, in play order.
	/// </summary>
	static List<string> Played (string prefix) { return Host.SoundsPlayed.Where(c => c.name.StartsWith(prefix)).Select(c => c.name).ToList(); }

	void Level ()
	{
		Ku.NewGame();
		world = new HeroWorld(Vector3.zero);
		// The hero world supplies a Footsteps child; one clip per surface makes each step's ground
		// readable from its name.
		steps = world.hero.transform.Find("Footsteps").GetComponent<WalkingAudio>();
		steps.GrassSteps = new[] { Clip("step grass") };
		steps.StoneSteps = new[] { Clip("step stone") };
		steps.MetalSteps = new[] { Clip("step metal") };
		steps.WoodSteps = new[] { Clip("step wood") };
	}

	[Fact]
	public void TheMusicPlaysItsShuffledListAtTheSetVolumeAndTheStepsSoundTheBridgeUnderfoot ()
	{
		int[] order = Shuffled(3, 3);
		Level();
		GameObject music = MusicPlayer(Clip("song 0"), Clip("song 1"), Clip("song 2"));
		GameObject bridge = new GameObject("Bridge");
		bridge.transform.position = new Vector3(5, 0, 0);
		BoxCollider boards = bridge.AddComponent<BoxCollider>();
		boards.isTrigger = true;
		// A trigger 3 wide centred at x 5 covers x 3.5 to 6.5; the walks reach it at 4, cross it
		// at 6 and leave it by 9.
		boards.size = new Vector3(3, 4, 1);
		bridge.AddComponent<walkingAudioChanger>().hero = world.hero;
		GameObject glade = new GameObject("GladeEdge");
		glade.transform.position = new Vector3(14, 0, 0);
		glade.AddComponent<BoxCollider>().isTrigger = true;
		glade.AddComponent<killGladeMusic>();
		world.Wake();
		Inventory.musicVolume = 0.5f;
		Inventory.sfxVolume = 0.4f;

		// Three 2-second songs with 1-second gaps take 2 + 1 + 2 + 1 + 2 = 8 seconds, so all three
		// have played; the music volume is 0.8 × 0.5 = 0.4.
		Host.Run(8);
		Assert.Equal(order.Select(i => "song " + i), Played("song"));
		Assert.Equal(0.4f, music.audio.volume, 4);

		Ku.WalkTo(new Vector3(3, 0, 0));
		Assert.Equal("step grass", Played("step").Distinct().Single());
		// Step volume stays within sfxVolume 0.4.
		Assert.InRange(steps.audio.volume, 0, 0.4f);
		Ku.WalkTo(new Vector3(4, 0, 0));
		// SoundsPlayed is cleared after the boundary walk so only steps on the new ground are
		// counted.
		Host.SoundsPlayed.Clear();
		Ku.WalkTo(new Vector3(6, 0, 0));
		Assert.Equal("step wood", Played("step").Distinct().Single());
		Ku.WalkTo(new Vector3(9, 0, 0));
		Host.SoundsPlayed.Clear();
		Ku.WalkTo(new Vector3(12, 0, 0));
		Assert.Equal("step grass", Played("step").Distinct().Single());

		Ku.WalkTo(new Vector3(14, 0, 0));
		Host.Step();
		// Reaching the glade trigger at x 14 destroys the music player, which == null reports.
		Assert.True(music == null);
		Assert.Empty(Ku.Errors());
	}

	[Fact]
	public void AListPlaysEachPassInTheOrderRandFuncsGivesAndAStoppedListWaitsForStartList ()
	{
		// Two shuffles in a row after seeding 8 give the first and second pass; reseeding lets the
		// player draw the same numbers.
		Host.SeedRandom(8);
		int[] order = { 0, 1, 2 };
		RandFuncs.Shuffle(order);
		int[] first = (int[])order.Clone();
		RandFuncs.Shuffle(order);
		Host.SeedRandom(8);
		GameObject music = MusicPlayer(Clip("song 0"), Clip("song 1"), Clip("song 2"));
		// 17 seconds are six 2-second songs plus five 1-second gaps, two full passes.
		Host.Run(17);
		Assert.Equal(first.Concat(order).Select(i => "song " + i), Played("song"));

		music.BroadcastMessage("StopList");
		// After StopList nothing new plays for 10 seconds; after StartList the next song starts
		// later than 1.2 seconds but by 1.4.
		Host.Run(10);
		Assert.Equal(6, Played("song").Count);
		music.BroadcastMessage("StartList");
		Host.Run(1.2f);
		Assert.Equal(6, Played("song").Count);
		Host.Run(0.2f);
		Assert.Equal(7, Played("song").Count);
	}

	[Fact]
	public void StartListRightAfterStopListLeavesOneChainPlaying ()
	{
		GameObject music = MusicPlayer(Clip("song 0"), Clip("song 1"));
		Host.Run(2);
		music.BroadcastMessage("StopList");
		music.BroadcastMessage("StartList");
		Host.Run(7.5f);
		// Four songs by 9.5 seconds is the count for a single chain; stopping and restarting at
		// once must not leave a second chain adding songs.
		Assert.Equal(4, Played("song").Count);
	}

	[Fact]
	public void ASoundNearTheHeroCrossfadesWithTheMusic ()
	{
		Level();
		GameObject music = new GameObject("MusicPlayer");
		music.AddComponent<AudioSource>().volume = 0.8f;
		GameObject falls = new GameObject("Waterfall");
		falls.SetActive(false);
		falls.transform.position = new Vector3(12, 0, 0);
		falls.AddComponent<AudioSource>().clip = Clip("falls", 30);
		stereoMixer mixer = falls.AddComponent<stereoMixer>();
		mixer.hero = world.hero;
		mixer.musicPlayer = music;
		mixer.thisFullVol = 1;
		mixer.fullVolRange = 4;
		// The expected volumes treat the ranges as squared distances: full volume below d² = 4,
		// silent beyond d² = 100.
		mixer.mixRange = 100;
		mixer.MusicPisMusic = true;
		falls.SetActive(true);
		world.Wake();
		Inventory.musicVolume = 0.5f;
		Inventory.sfxVolume = 0.5f;
		Host.Step();
		Assert.False(falls.audio.isPlaying);
		// At x 0 the hero is 12 away, d² = 144 > 100: the falls stay silent and the music is 0.8 ×
		// 0.5.
		Assert.Equal(0.4f, music.audio.volume, 4);

		// d² = 6: falls at (100 - 6) / 96 × 0.5 ≈ 0.49 and music at (6 - 4) / 96 × 0.8 × 0.5 ≈
		// 0.0083.
		world.hero.transform.position = new Vector3(12 - (float)System.Math.Sqrt(6), 0, 0);
		Host.Step();
		Assert.True(falls.audio.isPlaying);
		Assert.Equal((100 - 6) / 96f * 0.5f, falls.audio.volume, 3);
		Assert.Equal((6 - 4) / 96f * 0.8f * 0.5f, music.audio.volume, 4);

		// d² = 1 is inside the full range: falls at the sfx setting, music off.
		world.hero.transform.position = new Vector3(11, 0, 0);
		Host.Step();
		Assert.Equal(0.5f, falls.audio.volume);
		Assert.Equal(0, music.audio.volume);
		world.hero.transform.position = new Vector3(0, 0, 0);
		Host.Step();
		Assert.False(falls.audio.isPlaying);
		Assert.Equal(0.4f, music.audio.volume, 4);
		// d² = 49 is within mixRange again, so the falls play again.
		world.hero.transform.position = new Vector3(5, 0, 0);
		Host.Step();
		Assert.True(falls.audio.isPlaying);
	}

	[Fact]
	public void TheMusicOutlivesTheLevelAndFadesOutOnItsMessage ()
	{
		GameObject music = new GameObject("MusicPlayer");
		music.SetActive(false);
		music.AddComponent<AudioSource>().volume = 0.8f;
		music.AddComponent<audioPlayList>().audioArray = new[] { Clip("song 0"), Clip("song 1") };
		Musicfade fade = music.AddComponent<Musicfade>();
		fade.dontDestroyOnLoad = true;
		fade.destroyThis = true;
		music.SetActive(true);
		Host.Run(0.5f);
		// dontDestroyOnLoad keeps the player through the level load, and both songs play across
		// it.
		Application.LoadLevel("village_residential_Beta");
		Host.Run(3);
		Assert.Equal(new[] { "song 0", "song 1" }, Played("song"));

		Inventory.musicVolume = 0.5f;
		music.BroadcastMessage("FadeOut");
		Host.Step();
		// One frame after FadeOut the volume is 0.75 of 0.5; two more frames reach 0.
		Assert.Equal(0.75f * 0.5f, music.audio.volume, 4);
		Host.Step(2);
		Assert.Equal(0, music.audio.volume);
		// destroyThis removes only the fade component; the object and its playlist stay.
		Assert.True(fade == null);
		Assert.NotNull(music.GetComponent<audioPlayList>());
	}

	[Fact]
	public void StepsFallOnTheirFramesAtTheSetVolumeAndDipUntilTheGroundChanges ()
	{
		GameObject feet = new GameObject("Footsteps");
		feet.SetActive(false);
		feet.AddComponent<AudioSource>();
		WalkingAudio walk = feet.AddComponent<WalkingAudio>();
		walk.GrassSteps = new[] { Clip("step grass") };
		walk.StoneSteps = new[] { Clip("step stone") };
		// Footfalls on frames 4 and 10 of a 12-frame cycle, two steps per cycle.
		walk.firstFootfall = 4;
		walk.secondFootfall = 10;
		walk.framesInAnimation = 12;
		walk.audioMax = 1;
		walk.audioMin = 0.5f;
		walk.volDipTime = 1;
		feet.SetActive(true);
		Host.Step();
		feet.BroadcastMessage("StartMoving");
		// No step in the first two frames after StartMoving; the first falls on the third.
		Host.Step(2);
		Assert.Empty(Played("step"));
		Host.Step();
		Assert.Single(Played("step"));
		Host.Step(19);
		// After 22 frames four steps have played, at a volume between audioMin and audioMax.
		Assert.Equal(4, Played("step").Count);
		Assert.InRange(walk.audio.volume, 0.5f, 1);

		// Over two seconds audioMax dips to audioMin within volDipTime; ChangeToStone puts it back
		// to 1 at once.
		Host.Run(2);
		Assert.InRange(walk.audioMax, 0.49f, 0.51f);
		feet.BroadcastMessage("ChangeToStone");
		Assert.Equal(1, walk.audioMax);
		Host.SoundsPlayed.Clear();
		Host.Run(0.5f);
		Assert.Equal("step stone", Played("step").Distinct().Single());
		feet.BroadcastMessage("StopMoving");
		Inventory.sfxVolume = 0.3f;
		// After StopMoving and sfxVolume 0.3, one frame sets audioMax to 0.3 and audioMin to 0,
		// and no steps play for a second.
		Host.Step();
		Assert.Equal(0.3f, walk.audioMax);
		Assert.Equal(0, walk.audioMin);
		Host.SoundsPlayed.Clear();
		Host.Run(1);
		Assert.Empty(Played("step"));
	}
}
