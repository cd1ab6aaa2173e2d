/*
 * Tests AudioManager by building it with every public AudioSource field filled by a new source
 * named after that field. Each test then checks which sources play, and the music volume and clip,
 * after calls. Setting the PlayerPrefs keys "sound" or "music" to 0 partway through a test turns
 * effects or music off for the calls that follow.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
    static AudioManager Audio(string name = "AudioManager")
    {
        return Build<AudioManager>(name, audio =>
        {
            // Reflection fills each public AudioSource field, so a source added to AudioManager is
            // covered without changing this helper, and Playing can report sources by their field
            // names.
            foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                field.SetValue(audio, new GameObject(field.Name).AddComponent<AudioSource>());
            audio.TitleMusic = new AudioClip { name = "TitleMusic" };
            audio.racingMusic = new AudioClip { name = "racingMusic" };
            // The music source starts on the title clip, which the later Assert.Same checks
            // compare against.
            audio.musicAudioSource.clip = audio.TitleMusic;
        });
    }

    /// <summary>
    /// Returns the names of the AudioSource fields whose sources are playing, or an empty array
    /// when none play.
    /// </summary>
    static string[] Playing(AudioManager audio) => typeof(AudioManager).GetFields()
        .Select(f => f.GetValue(audio)).OfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.name).ToArray();

    [Fact]
    public void PlayEffectPlaysTheMappedSourceOnlyWhileSoundIsOn()
    {
        AudioManager audio = Audio();
        // NOCOINS is expected to start no source.
        audio.PlayEffect(SOUNDEFFECT.NOCOINS);
        Assert.Empty(Playing(audio));
        audio.PlayEffect(SOUNDEFFECT.JUMP);
        Assert.Equal(new[] { "jumpAS" }, Playing(audio));
        // With sound set to 0, CHAIN starts nothing, and jumpAS is still playing from the earlier
        // call.
        PlayerPrefs.SetInt("sound", 0);
        audio.PlayEffect(SOUNDEFFECT.CHAIN);
        Assert.Equal(new[] { "jumpAS" }, Playing(audio));
    }

    [Fact]
    public void UpdateMusicMutesByVolumeAndRestoresItOnlyWhileSoundIsOn()
    {
        AudioManager audio = Audio();
        // Muting sets the volume to 0 but keeps the title clip on the source.
        audio.UpdateMusic(false);
        Assert.Equal(0f, audio.musicAudioSource.volume);
        Assert.Same(audio.TitleMusic, audio.musicAudioSource.clip);
        audio.UpdateMusic(true);
        Assert.Equal(1f, audio.musicAudioSource.volume);
        audio.UpdateMusic(false);
        // With sound off, UpdateMusic(true) leaves the volume at 0.
        PlayerPrefs.SetInt("sound", 0);
        audio.UpdateMusic(true);
        Assert.Equal(0f, audio.musicAudioSource.volume);
    }

    [Fact]
    public void ChangeMusicFadesBetweenTitleAndRaceMusicWhileMusicIsOn()
    {
        AudioManager audio = Audio();
        audio.ChangeMusic(1);
        Run(1.5);
        Assert.Same(audio.racingMusic, audio.musicAudioSource.clip);
        // The fade to race music ends at 0.8 rather than the title's 1, so this is compared to
        // three decimal places.
        Assert.Equal(0.8f, audio.musicAudioSource.volume, 3);
        audio.ChangeMusic(0);
        Run(1.5);
        Assert.Same(audio.TitleMusic, audio.musicAudioSource.clip);
        Assert.Equal(1f, audio.musicAudioSource.volume);
        // With music off, ChangeMusic(1) keeps the title clip at full volume.
        PlayerPrefs.SetInt("music", 0);
        audio.ChangeMusic(1);
        Run(1.5);
        Assert.Same(audio.TitleMusic, audio.musicAudioSource.clip);
        Assert.Equal(1f, audio.musicAudioSource.volume);
    }

    [Fact]
    public void ASecondCopyDestroysItsOwnObject()
    {
        AudioManager first = Audio();
        AudioManager second = Audio("Copy");
        // Unity's overloaded == reports a destroyed object as null, which shows that the copy
        // removed its own object.
        Assert.True(second.gameObject == null);
        Assert.Same(first, AudioManager.getInstance);
    }
}
