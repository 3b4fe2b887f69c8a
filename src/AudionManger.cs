using UnityEngine;

/// <summary>
/// Plays each sound on its own AudionObject under one manager that is kept across scenes. Music
/// loops, and a new music stops the one before it.
/// </summary>
public class AudionManger : MonoBehaviour {

	private static AudionManger _inter;
	public static AudionManger inter {
		get {
			if (_inter == null) {
				GameObject managerObj = new GameObject("AudionManger");
				DontDestroyOnLoad(managerObj);
				_inter = managerObj.AddComponent<AudionManger>();
			}
			return _inter;
		}
	}

	public AudionObject musiceObj;

	public AudionObject Play(string name){
		return Play(name, false);
	}

	// A missing clip still gives an AudionObject, so callers never get null.
	public AudionObject Play(string name, bool isMusice){
		GameObject audionObj = new GameObject(name);
		audionObj.transform.parent = transform;
		AudionObject audion = audionObj.AddComponent<AudionObject>();
		audion.audionSource = audionObj.AddComponent<AudioSource>();
		audion.audionSource.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
		audion.audionSource.loop = isMusice;
		audion.audionSource.Play();

		if(isMusice){
			if(musiceObj != null){
				musiceObj.Stop();
			}
			musiceObj = audion;
		}
		return audion;
	}
}
