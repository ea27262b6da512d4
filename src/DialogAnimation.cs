using UnityEngine;

public class DialogAnimation : MonoBehaviour
{
    // Closes the dialog this script sits on.
    public void exitAnimation()
    {
        this.gameObject.SetActive(false);
    }
}
