using UnityEngine;
using Xunit;

// J36: the first front end.
public class FrontEndTests : HostTest
{
	[Fact]
	public void IntroLoadsTitleScreenWhenItsFadeEndsOrAtOnceOnAClick ()
	{
		GameObject screen = new GameObject("intro");
		screen.AddComponent<AudioSource>().clip = new AudioClip("titleSound", 3);
		screen.AddComponent<intro>();
		Host.Run(11);
		Assert.Empty(Host.LoadedLevels);
		Host.Run(1.5f);
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);

		Host.Reset();
		new GameObject("intro").AddComponent<AudioSource>().gameObject.AddComponent<intro>();
		Host.Step();
		Host.Click(new Vector2(500, 300));
		Assert.Equal(new[] { "titleScreen" }, Host.LoadedLevels);
	}
}
