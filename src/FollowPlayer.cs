/*
 * Once level 0 is being played in police mode, runs a one-time animation that moves this object's
 * local y between 70 and 80 every 0.2 seconds. FixedUpdate starts it through the isAnimate flag,
 * and each coroutine run starts the next.
 */
using UnityEngine;
using System.Collections;

public class FollowPlayer : MonoBehaviour {

	private Transform mPlayer;
	private bool isAnimate;
    private int AnimationCounter;
    private float yPos;

    // Use this for initialization
    void Start()
    {
        yPos = this.transform.localPosition.y;
	}

    void FixedUpdate()
    {
        if (!this.isAnimate)
        {
            if (Constants.currentLevel == 0 && Constants.Police_Mode && Constants.Level_Playing_State)
            {
                isAnimate = true;
                showMapForwardAnimation();
            }
        }
    }
    private void showMapForwardAnimation ()
	{
		StartCoroutine (showMapAnimation ());
	}

	IEnumerator showMapAnimation()
		{
		AnimationCounter ++;
        // Counts 1 to 10, with odd steps setting y to 70 and even steps to 80, so it ends at 80
        // after about 2 seconds; the eleventh call stops.
        if (AnimationCounter < 11)
        {
            if (AnimationCounter % 2 == 0)
            {
                transform.localPosition = new Vector3(this.transform.localPosition.x, 80, this.transform.localPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(this.transform.localPosition.x, 70, this.transform.localPosition.z);
            }
               yield return new WaitForSeconds(0.2f);
            showMapForwardAnimation();
        }
	}
    

   
}
