/*
 * Runs a gesture tutorial once the game starts. After a 1.5 second delay, it plays the hand
 * animation for the current step of aniState and waits for a tap or swipe. A matching gesture
 * advances the step. The object destroys itself after the last step or after the first wrong
 * gesture. Swipe direction comes from comparing mouse press and release positions.
 */
using UnityEngine;

public class HelpHand : MonoBehaviour {
    public GameObject HandObj;
    public GameObject TouchObj;

    private Animator    animator;
    private int State;

    private GameObject  player;
    private bool        start;

    private float       stime;
    private int         fail;

    private float       gab_x;
    private float       gab_y;
    private Vector3     oldPos = Vector3.zero;
    private bool        action = true;

    // Touch=1, Left=2, Right=3, Forward=4, Back=5, Bomb=6
    private int[]       aniState = {
        (int)ACTION.right,
        (int)ACTION.touch,
        (int)ACTION.touch,
        (int)ACTION.forward,
        (int)ACTION.touch,
        (int)ACTION.bomb,
        (int)ACTION.back,
        (int)ACTION.touch
    };

    private Vector3 downPos = Vector3.zero;
    private Vector3 upPos = Vector3.zero;

    void Update () {
	    if (GameController.GC.StartGame) {
            StartHelp();
            if (start) {
                if ((Time.time - stime) < 1.5f) {
                    return;
                }

                // A single wrong gesture ends the tutorial, as does finishing all eight steps.
                if (State >= aniState.Length || fail >= 1) {
                    Destroy(gameObject);
                    return;
                }
                SetState(State);

                int action = CheckHandAction();
                // A bomb step also accepts a plain touch. Frames without a release return none and
                // count neither way.
                if (aniState[State] == action || (aniState[State] == (int)ACTION.bomb && action == (int)ACTION.touch))
                    State++;
                else if (action > 0)
                    fail++;
        
            }
	        }
    }

    int CheckHandAction() {
        if (Input.GetMouseButtonDown(0)) {
            downPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            upPos = Input.mousePosition;
            gab_x = upPos.x - downPos.x;
            gab_y = upPos.y - downPos.y;
            // Under 0.3 pixels on both axes counts as a touch. Otherwise the larger axis wins,
            // ties going horizontal; for example, a drag of (-40, 25) returns left.
            if (Mathf.Abs(gab_x) < 0.3f && Mathf.Abs(gab_y) < 0.3f) {
                return (int)ACTION.touch;
            } else if (Mathf.Max(Mathf.Abs(gab_x),Mathf.Abs(gab_y)) == Mathf.Abs(gab_x)) {
                return gab_x > 0 ? (int)ACTION.right : (int)ACTION.left;
            } else {
                return gab_y > 0 ? (int)ACTION.forward : (int)ACTION.back;
            }
        }

        return (int)ACTION.none;
    }

    void StartHelp() {
        if (!start) {
            animator = GetComponent<Animator>();
            // Needs an object tagged Player in the scene when the game starts.
            player = GameObject.FindGameObjectWithTag("Player");
            oldPos = player.transform.position;
            start = true;
            // Start Delay
            stime = Time.time;
        }
    }

    public void SetFalse () {
        animator.SetBool("bTouch", false);
        animator.SetBool("bLeft", false);
        animator.SetBool("bRight", false);
        animator.SetBool("bForward", false);
        animator.SetBool("bBack", false);
        animator.SetBool("bBomb", false);
    }

    public void SetState(int state) {
        // Only raises the flag for this step; SetFalse clears all of them.
        switch (aniState[state]) {
            case (int)ACTION.none:
                break;
            case (int)ACTION.touch:
                animator.SetBool("bTouch", true);
                break;
            case (int)ACTION.left:
                animator.SetBool("bLeft", true);
                break;
            case (int)ACTION.right:
                animator.SetBool("bRight", true);
                break;
            case (int)ACTION.forward:
                animator.SetBool("bForward", true);
                break;
            case (int)ACTION.back:
                animator.SetBool("bBack", true);
                break;
            case (int)ACTION.bomb:
                animator.SetBool("bBomb", true);
                break;
        }
    }
}
