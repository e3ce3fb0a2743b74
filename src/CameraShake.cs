/*
 * Shakes the object along x around the position stored in Awake. It moves ShakeCount times to
 * random offsets within ±ShakeDistance, ShakeSpeed/ShakeCount seconds apart; for example, 0.5 and
 * 5 give 0.1s gaps. It then snaps back.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{

    public float ShakeDistance;
    public float ShakeSpeed;
    public float ShakeCount;

	private Vector3 initLocation;
    
	public void Awake(){
		initLocation = transform.position;
	}
	public void Shake(){
		// Stopping a running shake first keeps two coroutines from moving the object at once.
		StopAllCoroutines();
		StartCoroutine ( ShakeEffect() );
	}
	
	IEnumerator ShakeEffect()
	{
	    float timeGap = ShakeSpeed / ShakeCount;
	    float shakesLeft = ShakeCount;
	    while (shakesLeft > 0)
	    {
            transform.position = new Vector3(getRandomOffset(initLocation.x), initLocation.y, initLocation.z);
	        yield return new WaitForSeconds(timeGap);
	        shakesLeft--;
	    }
	    transform.position = initLocation;
	}

    float getRandomOffset(float original)
	{
        return original + Random.Range(-ShakeDistance, ShakeDistance);
	}
			
}
