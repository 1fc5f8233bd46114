/*
 * Checks which track the shared "GameMusic" AudioSource gets on each scene load, when it plays,
 * and how the volume calls move it. It also checks that one banner object outlives scene loads.
 * SceneWithMusic registers a scene builder, and Load runs it plus one frame, so the scene's
 * MusicManager has started before the source is read back. The music field always points at the
 * manager of the latest loaded scene. GameMode, arcadelevel and musicOn choose the track and
 * whether it plays, so they must be set before Load.
 */
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

public class MusicAndAdsTests : Fresh
{
	/// <summary>
	/// Five distinct clips, so each assertion on source.clip names exactly which track field the
	/// manager used.
	/// </summary>
	readonly AudioClip justice = new AudioClip("justice"), roaming = new AudioClip("roaming"), pigs = new AudioClip("pigs");
	readonly AudioClip delaware = new AudioClip("delaware"), drums = new AudioClip("drums");
	MusicManager music;

	/// <summary>Each scene holds a MusicManager; the first one also the kept "GameMusic" source.</summary>
	void SceneWithMusic(string scene, bool clips)
	{
		StandIn.RegisterScene(scene, () =>
		{
			// Only the first load builds the source; later loads find it again, so its clip and
			// playing state carry over from scene to scene.
			if (GameObject.Find("GameMusic") == null)
			{
				GameObject source = new GameObject("GameMusic");
				source.AddComponent<AudioSource>();
				source.AddComponent<MyUnitySingleton>();
			}
			music = new GameObject("MusicManager").AddComponent<MusicManager>();
			// With clips false every track field stays null, which is the case
			// WithNoClipsMusicManagerDoesNothing covers.
			if (!clips) return;
			music.LevelMusicJusticeTheme = justice;
			music.LevelMusicFreeRoaming = roaming;
			music.LevelMusicPigsWigs = pigs;
			music.LevelMusicDelaware = delaware;
			music.DrumsMusic = drums;
		});
	}

	AudioSource Load(string scene)
	{
		StandIn.LoadScene(scene);
		StandIn.RunFrame();
		return GameObject.Find("GameMusic").audio;
	}

	[Fact]
	public void EachSceneLoadPicksItsTrackAndPlaysItOnlyWhenItChanged()
	{
		foreach (string scene in new[] { "introscene", "storyscene", "levelscene" }) SceneWithMusic(scene, true);
		AudioSource source = Load("introscene");
		Assert.Equal(justice, source.clip);
		Assert.True(source.isPlaying);

		Globals.GameMode = Globals.gamemode.arcade;
		// In arcade mode the story scene plays DrumsMusic before arcadelevel is set and
		// LevelMusicPigsWigs at level 7; endless mode goes back to drums.
		source = Load("storyscene");
		Assert.Equal(drums, source.clip);
		Globals.arcadelevel = 7;
		source = Load("storyscene");
		Assert.Equal(pigs, source.clip);
		Globals.GameMode = Globals.gamemode.endless;
		source = Load("storyscene");
		Assert.Equal(drums, source.clip);

		// The same track carries on without a new Play; a new one starts only with music on.
		music.StopMusic();
		source = Load("storyscene");
		Assert.Equal(drums, source.clip);
		Assert.False(source.isPlaying);
		// With musicOn false, levelscene at level 20 switches the clip to delaware but leaves it
		// silent; turning musicOn back on and loading the intro plays again.
		Globals.musicOn = false;
		Globals.arcadelevel = 20;
		source = Load("levelscene");
		Assert.Equal(delaware, source.clip);
		Assert.False(source.isPlaying);
		Globals.musicOn = true;
		source = Load("introscene");
		Assert.Equal(justice, source.clip);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void WithNoClipsMusicManagerDoesNothing()
	{
		SceneWithMusic("introscene", false);
		AudioSource source = Load("introscene");
		// Fading, reducing and playing on a manager with no clips must leave the source as it was:
		// no clip, full volume, silent.
		music.FadeOut();
		music.SetMusicVolumeToReducedLevel();
		music.PlayMusic();
		Assert.Null(source.clip);
		Assert.Equal(1f, source.volume);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void SavedSettingsAndTheVolumeCalls()
	{
		SceneWithMusic("introscene", true);
		AudioSource source = Load("introscene");
		// With no saved audioOn or musicOn value, the test expects both flags on and the music
		// playing.
		music.SetMusicAndAudioAtGameStart();
		Assert.True(Globals.audioOn && Globals.musicOn);
		Assert.True(source.isPlaying);
		PlayerPrefs.SetInt("audioOn", 0);
		PlayerPrefs.SetInt("musicOn", 0);
		music.SetMusicAndAudioAtGameStart();
		Assert.False(Globals.audioOn || Globals.musicOn);
		Assert.False(source.isPlaying);
		// PlayMusic starts the track even though the saved 0 has just set musicOn false.
		music.PlayMusic();
		Assert.True(source.isPlaying);

		// 39 fades leave the volume between 0.01 and 0.03 and already set MusicFaded. Two more
		// must land exactly on 0, and 41 FadeIn calls exactly on 1, so the steps stop at the
		// limits rather than running past them.
		for (int i = 0; i < 39; i++) music.FadeOut();
		Assert.True(Globals.MusicFaded);
		Assert.InRange(source.volume, 0.01f, 0.03f);
		music.FadeOut();
		music.FadeOut();
		Assert.Equal(0f, source.volume);
		for (int i = 0; i < 41; i++) music.FadeIn();
		Assert.Equal(1f, source.volume);
		Assert.False(Globals.MusicFaded);
		music.SetMusicVolumeToReducedLevel();
		Assert.Equal(0.15f, source.volume);
		// MusicFaded is set by hand to show that SetMusicVolumeToNormalLevel clears it as well as
		// restoring volume 1.
		Globals.MusicFaded = true;
		music.SetMusicVolumeToNormalLevel();
		Assert.Equal(1f, source.volume);
		Assert.False(Globals.MusicFaded);
	}

	[Fact]
	public void TheOneBannerShowsOnlyInTheGameScenesAndASecondCopyDestroysItself()
	{
		foreach (string scene in new[] { "introscene", "charselectscene", "endlessscene", "levelscene", "racescene" })
		{
			// Each builder captures its own copy of the scene name.
			string name = scene;
			StandIn.RegisterScene(name, () =>
			{
				// Only the intro builds the banner object; every scene builds an AdManager.
				if (name == "introscene") new GameObject("AdMobBannerAd").AddComponent<GoogleMobileAdsDemoScript>();
				new GameObject("AdManager").AddComponent<AdManager>();
			});
		}
		StandIn.LoadScene("introscene");
		StandIn.RunFrame();
		GameObject ad = GameObject.Find("AdMobBannerAd");
		// Loading the intro alone makes no banner request.
		Assert.Null(StandInAdClient.lastBanner);

		foreach (string scene in new[] { "endlessscene", "charselectscene", "levelscene", "introscene", "racescene" })
		{
			StandIn.LoadScene(scene);
			StandIn.RunFrame();
			// A banner is created and loaded in every later scene but shown only outside
			// charselectscene and introscene.
			bool game = scene != "charselectscene" && scene != "introscene";
			Assert.True(StandInAdClient.lastBanner.created && StandInAdClient.lastBanner.loaded);
			Assert.Equal(game, StandInAdClient.lastBanner.shown);
		}
		// Reloading the intro builds a second AdMobBannerAd. The first object must remain, be the
		// only one with that name, and still be the static adInstance.
		Assert.Equal(ad, GameObject.Find("AdMobBannerAd"));
		Assert.Single(System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "AdMobBannerAd"));
		Assert.Same(ad.GetComponent<GoogleMobileAdsDemoScript>(), GoogleMobileAdsDemoScript.adInstance);
	}
}
