/*
 * Moves the object along MoveAxis at Speed units per second while adding a sine offset along
 * CurveAxis, starting from its local position at Start. The base position accumulates separately
 * in pos, so the wave offset never builds up.
 */
using UnityEngine;

public class SineCurveSC : MonoBehaviour
{
	public float Phase;
	public float Speed=0.5f;
	public float Frequency=20.0f;
	public float Amplitude=0.5f;
	public Vector3 CurveAxis=new Vector3(0,1,0);
	public Vector3 MoveAxis=new Vector3(1,0,0);
	
	private Vector3 pos;

	void Start () 
	{
		pos = transform.localPosition;
		
	}

	void Update () 
	{
		pos += MoveAxis * Time.deltaTime * Speed;
		// The peak offset equals Amplitude. With Frequency 20, the wave repeats about every 2π /
		// 20 ≈ 0.31 seconds.
		transform.localPosition = pos + CurveAxis * Mathf.Sin (Time.time * Frequency + Phase) * Amplitude;
	}
}
