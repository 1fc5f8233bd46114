/*
 * Chooses the background track for the current scene and drives the AudioSource on a GameObject
 * named "GameMusic". Awake picks the clip from the scene name, Globals.GameMode and
 * Globals.arcadelevel, and swaps and restarts playback only when the clip differs, so a track
 * shared by consecutive scenes keeps playing. The other methods load saved sound preferences into
 * Globals and set or step the volume, with Globals.MusicFaded marking a fade-out in progress or
 * done. Every method that touches playback does nothing if GameMusic was not found.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	
	public AudioClip LevelMusicJusticeTheme;
	public AudioClip LevelMusicFreeRoaming;
	public AudioClip LevelMusicPigsWigs;
	public AudioClip LevelMusicDelaware;
	public AudioClip DrumsMusic;
	
	/// <summary>
	/// Starts null; the level tables below assign it only for arcadelevel 1 to 20.
	/// </summary>
	private AudioClip thislevelmusic;
	
	private GameObject mainmusicgo;
	
	void Awake() {
		// Without this clip, Awake returns before finding GameMusic, leaving mainmusicgo null and
		// all playback methods inert.
		if(LevelMusicJusticeTheme == null) {
			return;
		}
		
		mainmusicgo = GameObject.Find("GameMusic");
		
		if(mainmusicgo != null) {
			
			// In storyscene, arcade mode uses the level table; every other mode gets the drums
			// track.
			if(Application.loadedLevelName == "storyscene") {
				if(Globals.GameMode == Globals.gamemode.arcade) {
					// Example: arcadelevel 1 plays drums here but the Justice theme in levelscene;
					// the two tables differ.
					if(Globals.arcadelevel == 1) { thislevelmusic = DrumsMusic; }
					
					if(Globals.arcadelevel == 2) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 3) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 4) { thislevelmusic = LevelMusicFreeRoaming; }
					if(Globals.arcadelevel == 5) { thislevelmusic = LevelMusicDelaware; }
					if(Globals.arcadelevel == 6) { thislevelmusic = LevelMusicDelaware; }
					if(Globals.arcadelevel == 7) { thislevelmusic = LevelMusicPigsWigs; }
					if(Globals.arcadelevel == 8) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 9) { thislevelmusic = LevelMusicFreeRoaming; }
					if(Globals.arcadelevel == 10) { thislevelmusic = LevelMusicDelaware; }
					if(Globals.arcadelevel == 11) { thislevelmusic = LevelMusicDelaware; }
					
					if(Globals.arcadelevel == 12) { thislevelmusic = LevelMusicPigsWigs; }
					if(Globals.arcadelevel == 13) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 14) { thislevelmusic = LevelMusicFreeRoaming; }
					if(Globals.arcadelevel == 15) { thislevelmusic = LevelMusicPigsWigs; }
					if(Globals.arcadelevel == 16) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 17) { thislevelmusic = LevelMusicFreeRoaming; }
					if(Globals.arcadelevel == 18) { thislevelmusic = LevelMusicPigsWigs; }
					if(Globals.arcadelevel == 19) { thislevelmusic = LevelMusicJusticeTheme; }
					if(Globals.arcadelevel == 20) { thislevelmusic = LevelMusicDelaware; }
					
					// Comparing first lets an identical track continue without restarting. When
					// music is off, the clip is set but not played.
					if(mainmusicgo.audio.clip != thislevelmusic) {
						
						mainmusicgo.audio.clip = thislevelmusic;
						
						if(Globals.musicOn) {
							mainmusicgo.audio.Play();
						}
					}
				} else {
					if(mainmusicgo.audio.clip != DrumsMusic) {
						
						mainmusicgo.audio.clip = DrumsMusic;
						
						if(Globals.musicOn) {
							mainmusicgo.audio.Play();
						}
					} 
				}
			} else if(Application.loadedLevelName == "levelscene") {
				// levelscene uses its own table regardless of game mode.
				if(Globals.arcadelevel == 1) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 2) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 3) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 4) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 5) { thislevelmusic = LevelMusicDelaware; }
				if(Globals.arcadelevel == 6) { thislevelmusic = LevelMusicPigsWigs; }
				if(Globals.arcadelevel == 7) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 8) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 9) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 10) { thislevelmusic = LevelMusicDelaware; }
				if(Globals.arcadelevel == 11) { thislevelmusic = LevelMusicPigsWigs; }
				if(Globals.arcadelevel == 12) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 13) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 14) { thislevelmusic = LevelMusicPigsWigs; }
				if(Globals.arcadelevel == 15) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 16) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 17) { thislevelmusic = LevelMusicPigsWigs; }
				if(Globals.arcadelevel == 18) { thislevelmusic = LevelMusicJusticeTheme; }
				if(Globals.arcadelevel == 19) { thislevelmusic = LevelMusicFreeRoaming; }
				if(Globals.arcadelevel == 20) { thislevelmusic = LevelMusicDelaware; }
				
				if(mainmusicgo.audio.clip != thislevelmusic) {
						
					mainmusicgo.audio.clip = thislevelmusic;
					
					if(Globals.musicOn) {
						mainmusicgo.audio.Play();
					}
				}
			} else {
				// Any other scene uses the Justice theme.
				if(mainmusicgo.audio.clip != LevelMusicJusticeTheme) {
					
					mainmusicgo.audio.clip = LevelMusicJusticeTheme;
					
					if(Globals.musicOn) {
						mainmusicgo.audio.Play();
					}
				}
				
			}
			
		}
		
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
			
	}
	
	/// <summary>
	/// A missing key counts as on; a stored 0 means off and any other value on. Turning music off
	/// also stops GameMusic.
	/// </summary>
	public void SetMusicAndAudioAtGameStart() {
		
		if(PlayerPrefs.HasKey("audioOn")) {
			int audioval = PlayerPrefs.GetInt("audioOn");
			
			if(audioval == 0) {
				Globals.audioOn = false;
			} else {
				Globals.audioOn = true;
			}
		} else {
			Globals.audioOn = true;
		}
		
		if(PlayerPrefs.HasKey("musicOn")) {
			int musicval = PlayerPrefs.GetInt("musicOn");
			
			if(musicval == 0) {
				Globals.musicOn = false;
				StopMusic();
			} else {
				Globals.musicOn = true;
			}
		} else {
			Globals.musicOn = true;
		}
	}
	
	/// <summary>
	/// One step per call: 0.025 down, so from full volume it takes 40 calls to reach silence;
	/// callers must call it repeatedly. MusicFaded is set even when GameMusic is missing.
	/// </summary>
	public void FadeOut() {
		
		Globals.MusicFaded = true;
		
		if(mainmusicgo != null) {
			if(mainmusicgo.audio.volume == 0) {
				return;
			}
			
			mainmusicgo.audio.volume -= 0.025f;
			
			if(mainmusicgo.audio.volume < 0) {
				mainmusicgo.audio.volume = 0;
			}
		}
	}
		
	/// <summary>
	/// Steps up by 0.025 per call, 40 calls from silence to full; MusicFaded is cleared only once
	/// the volume reaches 1.
	/// </summary>
	public void FadeIn() {
		
		if(mainmusicgo != null) {
			if(mainmusicgo.audio.volume == 1) {
				Globals.MusicFaded = false;
				return;
			}
			
			mainmusicgo.audio.volume += 0.025f;
			
			if(mainmusicgo.audio.volume > 1) {
				Globals.MusicFaded = false;
				
				mainmusicgo.audio.volume = 1;
			}
		}
	}
	
	/// <summary>
	/// Leaves MusicFaded unchanged, unlike SetMusicVolumeToNormalLevel, which also clears it.
	/// </summary>
	public void SetMusicVolumeToReducedLevel() {
		
		if(mainmusicgo != null) {
			mainmusicgo.audio.volume = .15f;
		}
	}
	
	public void SetMusicVolumeToNormalLevel() {
		
		if(mainmusicgo != null) {
			mainmusicgo.audio.volume = 1.00f;
			Globals.MusicFaded = false;
		}
	}
		
	public void StopMusic() {
		
		if(mainmusicgo != null) {
			mainmusicgo.audio.Stop();
		}
	}
	
	/// <summary>
	/// Does not check Globals.musicOn; that is left to the caller.
	/// </summary>
	public void PlayMusic() {
		
		if(mainmusicgo != null) {
			mainmusicgo.audio.Play();
		}
	}

	
}
