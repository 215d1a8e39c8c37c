/*
 * Moves toward followTag plus offest each frame, using the same rule as HalfairyFollowBehaviour
 * but with default values, the player as fallback target, and no turning. Speed grows with squared
 * distance beyond followMinDis, and positions beyond 200 on x or y reset to the origin.
 */
using System;
using UnityEngine;
using Brivenex.AC.Extension;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;

public class YuPipaFollowTagBehaviour : MonoBehaviour
{
	public Transform followTag;
	public Vector3   offest;
	public float     followMinDis    = 1.5f;
	public float     followBaseSpeed = 1f;
	public float     speedIncFactor  = 0.5f;
    void Awake () {
        if (followTag == null)
        {
            // Falls back to the scene's PlayerController and throws if there is none.
            followTag = FindObjectOfType<PlayerController>().transform;
        }
    }
    // Use this for initialization
	void Start () {
		if (followTag == null)
		{
			this.LogError("followTag should not be null!");
			return;
		}
	}

	// Update is called once per frame
	void Update () {
        if (Math.Abs(this.transform.position.x) > 200 || Math.Abs(this.transform.position.y) > 200) {
            this.transform.position = Vector3.zero;
        }
		var vec3 = followTag.transform.position - transform.position + offest;

		if (vec3 == Vector3.zero) return;
		var distance = vec3.sqrMagnitude;
		// Compared squared; at 1.5 or closer the object stays still.
		if (distance > followMinDis * followMinDis)
		{
			// With the defaults 1.5, 1 and 0.5, a squared distance of 4 gives (1 + 4 − 2.25) × 0.5
			// = 1.375 units per unit of delta time.
			var speed = (1 + distance - followMinDis * followMinDis) * speedIncFactor * followBaseSpeed * Timer.Instance.DeltaTime;
		
			transform.position += vec3.normalized * speed;
		}
	}
}
