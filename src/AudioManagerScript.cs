using UnityEngine;

public class AudioManagerScript : MonoBehaviour {

    public static AudioManagerScript instance;

    void Awake()
    {
        instance = this;
    }

    public static void SpawnSelf()
    {
        GameObject obj = new GameObject("AudioManager");
        obj.AddComponent<AudioManagerScript>();
        DontDestroyOnLoad(obj);
    }

    /// <summary>
    /// Plays the clip once on its own source at the position, silent while MuteSFX is 1.
    /// </summary>
    public void PlayClip(AudioClip clip, Vector3 position, float pitch, float volume)
    {
        GameObject obj = new GameObject(clip.name);
        obj.transform.position = position;
        AudioSource source = obj.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = PlayerPrefs.GetInt("MuteSFX") == 1 ? 0 : volume;
        source.Play();
        // The source goes once the clip has played.
        Destroy(obj, clip.length);
    }
}
