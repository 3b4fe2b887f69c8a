using UnityEngine;

/// <summary>
/// One playing sound of AudionManger.
/// </summary>
public class AudionObject : MonoBehaviour {
	public AudioSource audionSource;

	public void Stop(){
		audionSource.Stop();
	}
}
