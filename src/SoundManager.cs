using UnityEngine;

// Plays clips from Resources by name; music loops on one source that survives scene loads.
public static class SoundManager
{
    static AudioSource music;

    public static void PlayMusicLoop(string name)
    {
        if (music == null)
        {
            GameObject go = new GameObject("Music");
            Object.DontDestroyOnLoad(go);
            music = go.AddComponent<AudioSource>();
            music.loop = true;
        }
        // The same tune keeps playing rather than starting over.
        if (music.isPlaying && music.clip != null && music.clip.name == name)
            return;
        music.clip = Resources.Load(name) as AudioClip;
        music.Play();
    }

    public static void PlayOnce(AudioSource source, string name)
    {
        source.PlayOneShot(Resources.Load(name) as AudioClip);
    }
}
