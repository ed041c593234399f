/*
 * Restarts both teeth animations when a collider named frontcol enters, and does nothing if either
 * teeth animator is unassigned.
 */
using UnityEngine;

public class MonsterMouthTrigger : MonoBehaviour 
{

    public Animator teeth1;
    public Animator teeth2;
    public AudioSource monsterAudio;

	public MonsterMouthTrigger () {
	}
	
    void OnTriggerEnter(Collider e)
    {
        if (e.name != "frontcol" || teeth1 == null || teeth2 == null)
            return;

        teeth1.Play(0);
        teeth2.Play(0);
    }
}
