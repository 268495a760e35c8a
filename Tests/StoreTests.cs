/*
 * Checks AudioStore and ObjectStore in the battle scene. Sounds play only after the scene has
 * started and only by a known name, and the first AudioStore stays AudioStore.use. Sound-off
 * silences Play but not playSound, and GetObject returns the first prefab entry with a given name.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoreTests : SceneTest
	{
		[Fact]
		public void AudioStorePlaysNamedSoundsAndDropsUnknownOnesAndEarlyCalls()
		{
			Scenes.Load("battle");
			// Called before the scene's start-up wait, this prints nothing.
			AudioStore.Play("explosion");
			Assert.DoesNotContain("Sound:", Printed());
			Run("wait 0.1");
			Printed();
			AudioStore.Play("explosion");
			AudioStore.Play("no such sound");
			Assert.Equal("Sound: explosion", Printed().Trim());
		}

		[Fact]
		public void FirstAudioStoreWinsAndSoundOffSilencesOnlyPlaySoundByName()
		{
			Scenes.Load("battle");
			Run("wait 0.1");
			AudioStore first = AudioStore.use;
			new GameObject("Second").AddComponent<AudioStore>();
			Run("wait 0.1");
			Assert.Same(first, AudioStore.use);

			GameSetting.bSoundOff = true;
			Printed();
			AudioStore.Play("miss");
			Assert.Equal(string.Empty, Printed());
			AudioStore.use.playSound("miss", 1);
			Assert.Contains("Sound: miss", Printed());
		}

		[Fact]
		public void ObjectStoreFindsPrefabsByNameFirstEntryWins()
		{
			Scenes.Load("battle");
			Run("wait 0.1");
			GameObject snow = ObjectStore.use.GetObject("snow");
			Assert.Equal("snow", snow.name);
			Assert.Null(ObjectStore.use.GetObject("banana"));
			// A later entry with the same name is ignored.
			ObjectStore.use.store.Add(new ObjectPack { name = "snow", obj = ObjectStore.use.GetObject("rocket") });
			Assert.Same(snow, ObjectStore.use.GetObject("snow"));
		}
	}
}
