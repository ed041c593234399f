/*
 * Trigger volume that alerts its shark when a layer 8 collider enters, targeting that object, and
 * calms the shark on exit.
 */
using UnityEngine;

public class SharkAlarm : MonoBehaviour {
	
	[SerializeField] Shark alertedShark;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			DB.Log(DB.Sonny,"Marlo hit the shark alarm!");
			alertedShark.alert(other.gameObject.transform);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == 8)
		{
			alertedShark.unalert();
		}
	}
}
