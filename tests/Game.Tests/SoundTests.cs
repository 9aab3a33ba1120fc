/*
 * Tests SoundEffect and SoundManager by building effects from JSON and checking the AudioSource
 * children the manager creates, along with their settings and the log lines they produce. The
 * first test covers how a finished source is reused and how overrides combine. The second covers
 * how a reused source is reset between sounds, and how muting works. The third covers an effect
 * type that has no setting. TestHost resets the engine around each test, so source indexes count
 * from the first sound each test plays.
 */
using System.Linq;
using Briletia.Extensions;
using Briletia.Sound;
using UnityEngine;
using Xunit;

public class SoundTests : TestHost
{
	readonly SoundManager Manager;

	public SoundTests()
	{
		// A camera carrying an AudioListener is placed in the scene before the manager component
		// is added.
		new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		Manager = new GameObject("SoundManager").AddComponent<SoundManager>();
	}

	/// <summary>
	/// Each access re-reads the manager's children in child order, so the array includes sources
	/// created since the last read.
	/// </summary>
	AudioSource[] Sources => Manager.transform.GetChildren().Select(t => t.GetComponent<AudioSource>()).ToArray();

	[Fact]
	public void SoundEffect_PlaysItsSettingOnAPooledSourceWithOverridesAndOverwrites()
	{
		JsonUtility.FromJson<SoundEffect>("{\"_type\": 1}").Play();
		AudioSource source = Assert.Single(Sources);
		Assert.Equal(("Menu_Move_01", 0.5f, 1f, 0f, true), (source.clip.name, source.volume, source.pitch, source.panStereo, source.isPlaying));
		Assert.True(Logged("AudioSource_00 plays Menu_Move_01 (volume 0.5, pitch 1, pan 0, delay 0)"));

		var overridden = JsonUtility.FromJson<SoundEffect>("{\"_type\": 20, \"_overrideVolume\": true, \"_volume\": 0.25, \"_overrideDelay\": true, \"_delay\": 0.1}");
		// The call's overwrite of pitch 1.5 and delay 0.2 shows up in the log, while the volume
		// 0.25 comes from the setting's own override.
		overridden.Play(new GameObject("Origin").transform, new SoundEffect.CustomOverwrite { Pitch = 1.5f, Delay = 0.2f });
		Assert.Equal(2, Sources.Length);
		Assert.Equal(("PointsScore", 0.25f, 1.5f), (Sources[1].clip.name, Sources[1].volume, Sources[1].pitch));
		Assert.True(Logged("AudioSource_01 plays PointsScore (volume 0.25, pitch 1.5, pan 0, delay 0.2)"));

		// After 11 frames the first sound has ended and the second still plays, so the type-12
		// effect reuses the first source instead of adding a third.
		Frames(11);
		Assert.False(source.isPlaying);
		Assert.True(Sources[1].isPlaying);
		var origin = new GameObject("Right").transform;
		origin.position = new Vector3(10, 0, 0);
		JsonUtility.FromJson<SoundEffect>("{\"_type\": 12}").Play(origin);
		Assert.Equal(2, Sources.Length);
		// With the origin at x = 10, the reused source pans to 0.5 and gets a pitch between 0.8
		// and 1.2.
		Assert.Equal(0.5f, source.panStereo, 5);
		Assert.InRange(source.pitch, 0.8f, 1.2f);
		Frames(7);
		Assert.False(Sources[1].isPlaying);
	}

	[Fact]
	public void PooledSource_RampsOnlyThePlayedPartAndCarriesNothingToItsNextSound()
	{
		var rising = JsonUtility.FromJson<SoundEffect>("{\"_type\": 10, \"_overridePitchModulation\": true, \"_pitchModulation\": \"Continuous\", \"_overrideTimeOffset\": true, \"_timeOffset\": 0.1}");
		rising.Play();
		AudioSource source = Assert.Single(Sources);
		Frames(2);
		// Two frames into the continuous modulation, the pitch has risen to between 1.05 and 1.2.
		Assert.InRange(source.pitch, 1.05f, 1.2f);
		Frames(10);
		// Replaying on the same source with a pitch overwrite of 0.5 must stop the earlier ramp,
		// so two frames later the pitch is exactly 0.5.
		rising.Play(null, new SoundEffect.CustomOverwrite { Pitch = 0.5f });
		Frames(2);
		Assert.Equal(0.5f, source.pitch);
		Frames(15);

		var spatial = JsonUtility.FromJson<SoundEffect>("{\"_type\": 10, \"_overridePanningMode\": true, \"_panningMode\": \"Spatial\"}");
		var origin = new GameObject("Right").transform;
		origin.position = new Vector3(10, 0, 0);
		spatial.Play(origin);
		spatial.Play(origin, new SoundEffect.CustomOverwrite { Pan = -0.5f });
		// Spatial panning moves the source to the origin with full blend, but a Pan overwrite
		// keeps the second source at blend 0 with a stereo pan of -0.5.
		Assert.Equal((1f, new Vector3(10, 0, 0)), (source.spatialBlend, source.transform.position));
		Assert.Equal((0f, -0.5f), (Sources[1].spatialBlend, Sources[1].panStereo));
		Frames(12);
		// A plain clip played on the reused source must clear its spatial blend and position.
		Manager.Play(source.clip);
		Assert.Equal((0f, Vector3.zero), (source.spatialBlend, source.transform.localPosition));

		// While muted, neither kind of Play adds a " plays " log line, which is counted before and
		// after.
		Manager.SoundMuted = true;
		int played = Logs.Count(l => l.Text.Contains(" plays "));
		rising.Play();
		Manager.Play(source.clip);
		Assert.Equal(played, Logs.Count(l => l.Text.Contains(" plays ")));
	}

	[Fact]
	public void UnknownSound_LogsAnErrorAndPlaysNothing()
	{
		// A default SoundEffect has type None, and no setting exists for that type.
		new SoundEffect().Play();

		Assert.True(Logged("No SoundSetting defined for type 'None'"));
		Assert.Empty(Sources);
	}
}
