using UnityEngine;

public class UIControler : MonoBehaviour {

	static UIControler Instance;
	/// <summary>
	/// The newest instance wins; any earlier root is destroyed at once, so one survives scene
	/// loads.
	/// </summary>
	void Awake () {
		if ( Instance )
		{
			Instance.gameObject.SetActive(false);
			DestroyImmediate(Instance.gameObject);
		}
		DontDestroyOnLoad( this );
		Instance = this;
	}
}
