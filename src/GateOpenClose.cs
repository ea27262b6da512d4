using UnityEngine;
using System.Collections;

public class GateOpenClose : MonoBehaviour
{

    public bool isMoveRight, isMoveLeft, isMoveTop, isMoveDown;
    public Vector3 startingPostion;
    private bool isOpenDoor = false, isCloseDoor = false;
    public float difference = 0.5f;
    // Use this for initialization
    void Start()
    {
        // This replaces any Inspector value with the world position the gate has at Start.
        startingPostion = new Vector3();
        startingPostion = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpenDoor)
        {
            if (isMoveRight)
            {
            }
            else if (isMoveLeft)
            {
            }
            else if (isMoveTop)
            {
            }
            else if (isMoveDown)
            {
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first collision starts the timer. isOpenDoor is never reset here, so later hits
        // are ignored.
        if (!isOpenDoor)
        {
            isOpenDoor = true;
            StartCoroutine(OpenDoor(5.0f));
        }
    }

    IEnumerator OpenDoor(float pWait)
    {
        yield return new WaitForSeconds(pWait);
        isCloseDoor = true;
    }
}
