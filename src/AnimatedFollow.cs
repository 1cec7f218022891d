/*
 * Eases this object each frame toward a point held offsetToTarget units short of the followed
 * transform, plus a random offset. The offset is re-rolled every moveFrequency seconds. Follow
 * sets the target and ignores null, and nothing moves while no target is set.
 */
using UnityEngine;

public class AnimatedFollow : MonoBehaviour {
    [SerializeField]
    private float offsetToTarget = 5;
    [SerializeField]
    private Vector3 minVariation;
    [SerializeField]
    private Vector3 maxVariation;
    [SerializeField]
    private float followsSpeed = 5;
    [SerializeField]
    private float moveFrequency = 2;

    public Transform followsTF;

    private Transform myTF;
    private float nextMoveTime;
    private Vector3 offset;

    private void Awake(){
        myTF = transform;
    }

    private void Update(){
        if(followsTF == null){
            return;
        }

        FollowsTarget();
    }

    private void FollowsTarget(){
        if(followsTF == null){
            return;
        }

        // nextMoveTime starts at 0, so the first frame with a target already rolls an offset.
        if(Time.time > nextMoveTime){
            nextMoveTime = Time.time + moveFrequency;
            offset = new Vector3(
                Random.Range(minVariation.x, maxVariation.x),
                Random.Range(minVariation.y, maxVariation.y),
                Random.Range(minVariation.z, maxVariation.z)
            );
        }

        Vector3 targetPos = followsTF.position;
        Vector3 currentPos = myTF.position;
        Vector3 dir = targetPos - currentPos;
        Vector3 normalized = dir.normalized;

        // The aim point sits on the line from the target back to this object. For example, with a
        // target 10 units away and offsetToTarget 5, it lies 5 units short of the target. Lerp by
        // deltaTime times speed closes part of the gap each frame.
        myTF.position = Vector3.Lerp(currentPos, (targetPos - (normalized * offsetToTarget)) + offset, Time.deltaTime * followsSpeed);
    }

    public void Follow(Transform target){
        if(target == null){
            return;
        }

        followsTF = target;
    }
}
