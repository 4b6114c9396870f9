/*
 * Shows the end-of-game effect: Show activates the object, sets the animator's IsSuccess flag,
 * calls GameControl.GameParuse and then enables just one of the success and failure effects.
 */
using UnityEngine;

public class GameOverEffcet : MonoBehaviour {

    public GameObject FailureEffect;
    public GameObject SuccessEffect;

    private void Start()
    {
        // Places the object at local y 1 when it first starts.
        transform.localPosition = new Vector3(0,1,0);
    }

    public void Show(bool isSuccess)
    {
        this.gameObject.SetActive(true);
        Animator animator = this.GetComponent<Animator>();
        animator.SetBool("IsSuccess", isSuccess);
        FailureEffect.SetActive(false);
        SuccessEffect.SetActive(false);
        GameControl.GameParuse();
        if(isSuccess)
        {
            SuccessEffect.SetActive(true);
        }
        else
        {
            FailureEffect.SetActive(true);
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
