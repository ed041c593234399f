/*
 * Places the blockade at local x = 10 × sin(server time + offset), sweeping between -10 and 10.
 */
using UnityEngine;

public class movingBlockade : serverRoomObject {

    private float time = 1;
    public float offset;

    public override void serverUpdate(float time) {
        time += offset;
        transform.localPosition = new Vector3(Mathf.Sin(time) * 10, 0, 0);

    }
}
