/*
 * Checks SoundConfig. The first read of each setting must return its default and store it in
 * PlayerPrefs, and values written must read back. A new effect volume must reach the live single
 * instances. Pausing is split: music is paused through the two delegates and effects through
 * SoundPlayer's instances, each alone and then both through Pause and UnPause.
 */
using Undying.Sound;
using UnityEngine;
using Xunit;

namespace Undying.Tests
{
    public class SoundConfigTests : SoundTest
    {
        [Fact]
        public void Settings_WriteTheirDefaultsOnFirstRead_AndKeepWhatIsSet()
        {
            // The SoundTest constructor empties PlayerPrefs, so these reads find no key and must
            // yield the defaults, 3 for each level and 1 for each volume.
            Assert.Equal(3, SoundConfig.BGMLevel);
            Assert.Equal(3, SoundConfig.SoundEffectLevel);
            Assert.Equal(1, SoundConfig.BGMVolume);
            Assert.Equal(1, SoundConfig.SoundEffectVolume);
            Assert.True(PlayerPrefs.HasKey("BGMLevel") && PlayerPrefs.HasKey("SoundEffectLevel"));
            Assert.True(PlayerPrefs.HasKey("Volume_BGM") && PlayerPrefs.HasKey("Volume_SoundEffect"));

            SoundConfig.BGMLevel = 1;
            SoundConfig.SoundEffectLevel = 2;
            SoundConfig.BGMVolume = 0.5f;
            Assert.Equal(1, SoundConfig.BGMLevel);
            Assert.Equal(2, SoundConfig.SoundEffectLevel);
            Assert.Equal(0.5f, SoundConfig.BGMVolume);
        }

        [Fact]
        public void SettingEffectVolume_ChangesValidSingleInstances_AndSkipsDroppedOnes()
        {
            var pot = SoundPlayer.CreateAndPlayWithInstance("pot", Cooking, default, 0);
            var stove = SoundPlayer.CreateAndPlayWithInstance("stove", Cooking, default, 0);
            // The stove is dropped before the volume changes, so the test expects its handle to be
            // invalid rather than set to 0.2. A released instance that has stopped turns invalid.
            SoundPlayer.DropInstance("stove", Cooking);

            SoundConfig.SoundEffectVolume = 0.2f;
            Assert.Equal(0.2f, SoundConfig.SoundEffectVolume);
            Assert.Equal(0.2f, Volume(pot));
            Assert.False(stove.isValid());
        }

        [Fact]
        public void PauseAndUnPause_ReachMusicAndEffects()
        {
            var music = SoundPlayer.CreateMainMenuBGM(default);
            music.start();
            SoundConfig.pauseBGMAction = () => music.setPaused(true);
            SoundConfig.resumeBGMAction = () => music.setPaused(false);
            SoundPlayer.PlayOneShot(Shot, default);
            var shot = SoundPlayer.dic[Shot][0];

            // Each half-pause is undone before the next check, so every assertion sees only one
            // kind of sound paused.
            SoundConfig.SetPauseSoundEffect(true);
            Assert.True(Paused(shot));
            Assert.False(Paused(music));
            SoundConfig.SetPauseSoundEffect(false);
            SoundConfig.SetPauseBGM(true);
            Assert.True(Paused(music));
            Assert.False(Paused(shot));
            SoundConfig.SetPauseBGM(false);

            SoundConfig.Pause();
            Assert.True(Paused(music) && Paused(shot));
            SoundConfig.UnPause();
            Assert.False(Paused(music) || Paused(shot));
        }
    }
}
