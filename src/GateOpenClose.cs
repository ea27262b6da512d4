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
        startingPostion = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpenDoor)
        {
            Vector3 openPosition = startingPostion;
            if (isMoveRight)
            {
                openPosition.x += difference;
            }
            else if (isMoveLeft)
            {
                openPosition.x -= difference;
            }
            else if (isMoveTop)
            {
                openPosition.y += difference;
            }
            else if (isMoveDown)
            {
                openPosition.y -= difference;
            }
            if (isCloseDoor)
            {
                // Back on its place, so a later contact opens it again.
                openPosition = startingPostion;
                isOpenDoor = false;
                isCloseDoor = false;
            }
            this.transform.position = openPosition;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first collision starts the timer. Later hits are ignored until Update has closed
        // the gate.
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
