/*
 * Tilts a camera with the accelerometer. Each frame the tilt, capped at length one, moves the
 * camera by up to Speed units per second along its own local axes, and any world axis that leaves
 * its limit is set back.
 */
using UnityEngine;

public class WTF_isThis_Script : MonoBehaviour {
	public Camera Camera;
	
	public float XAxeLimit = 0.5f;
	public float YAxeLimit = 0.5f;
	public float Speed = 1.0f;
	
	private Vector3 _limitBound;

	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {		
		var move = Vector3.zero;
		move.y = -Input.acceleration.y;
		move.x = Input.acceleration.x;
		
    	if (move.sqrMagnitude > 1)
        {
            move.Normalize();
        }
        
		move *= Time.deltaTime;
		var speed = move * Speed;
		if (Camera != null)
		{
			 var prevPos = Camera.transform.position;
			
			Camera.transform.Translate(move * Speed);

			// Only the axis that crossed its limit reverts to last frame's value: with XAxeLimit
			// 0.5, x 0.49 plus 0.02 gives 0.51, so x returns to 0.49.
			if (Mathf.Abs(Camera.transform.position.x) > XAxeLimit)
			{
				Camera.transform.position = new Vector3(prevPos.x, Camera.transform.position.y, Camera.transform.position.z);
			}

			if (Mathf.Abs(Camera.transform.position.y) > YAxeLimit)
			{
				Camera.transform.position = new Vector3(Camera.transform.position.x, prevPos.y, Camera.transform.position.z);
			}
		}
	}
} 
