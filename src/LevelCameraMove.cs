/*
 * Scrolls the level-select camera sideways. A drag moves it with the finger within 0 to
 * ScreenXMax. On release it keeps moving with decaying momentum, then snaps to the nearest
 * multiple of 3 on x. Update drives the touch path each frame and opens the close window on
 * Escape. OnMouseMoveCamera mirrors the touch path for a mouse with a slower decay.
 * screen_event_type is CLICK while a press is held and WAIT otherwise.
 */
using UnityEngine;

public class LevelCameraMove : MonoBehaviour {
    public enum SCREEN_EVENT_TYPE {
        IDLE = 0,
        WAIT,
        CLICK,
        DRAG,
    }

    public GameObject CloseWindow;
    /// <summary>
    /// IDLE makes both move methods return at once.
    /// </summary>
    private SCREEN_EVENT_TYPE screen_event_type = SCREEN_EVENT_TYPE.WAIT;

    private Vector3 clickPos = Vector3.zero;
    private Vector3 CurrentPos = Vector3.zero;

    /// <summary>
    /// The fling step applied on x each frame, scaled down every frame until it dies out.
    /// </summary>
    private Vector3 autoMoveWay = Vector3.zero;
    private float ScreenXMax;

    void Start() {
        int Max = GameDataManager.MaxLevel;
        // The range grows 2 units per level, so MaxLevel 30 gives 54. Level 10 starts the camera
        // at x 12, neither clamped nor snapped.
        ScreenXMax = 2 * Max - 6f;
        Vector3 vPos = transform.position;
        vPos.x = GameDataManager.Level * 2 - 8;
        transform.position = vPos;
    }

    void Update() {
        OnTouchMoveCamera();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseWindow.active = true;
            CloseWindow.GetComponent<GameClose>().OpenWindow();
        }
    }

    void OnMouseMoveCamera() {
        if (screen_event_type == SCREEN_EVENT_TYPE.IDLE) {
            return;
        }
        
        if (Input.GetMouseButtonDown(0)) {
            screen_event_type = SCREEN_EVENT_TYPE.CLICK;
            clickPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        }

        if (screen_event_type == SCREEN_EVENT_TYPE.CLICK) {
            CurrentPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            if (clickPos != CurrentPos) {
                Vector3 vGab = CurrentPos - clickPos;
                Vector3 vPos = Vector3.zero;
                // vPos starts at zero, so dragging also sets the camera's y and z to 0.
                vPos.x = transform.position.x - vGab.x;
                if (vPos.x > ScreenXMax) {
                    vPos.x = ScreenXMax;
                }
                if (vPos.x < 0f) {
                    vPos.x = 0f;
                }
                transform.position = vPos;
            }
        }

        if (Input.GetMouseButtonUp(0) && screen_event_type == SCREEN_EVENT_TYPE.CLICK) {
            Vector3 upPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            if (CurrentPos != upPos)
                autoMoveWay = upPos - CurrentPos;
            if (autoMoveWay.sqrMagnitude < 0.001f)
            {
                SetPosition();
                autoMoveWay.Set(0f, 0f, 0f);
            }
            screen_event_type = SCREEN_EVENT_TYPE.WAIT;
        }

        if (autoMoveWay.sqrMagnitude > 0.001f) {

            transform.Translate(autoMoveWay.x, 0, 0);
            // The mouse path decays by 0.96 per frame, slower than the touch path's 0.93.
            autoMoveWay *= 0.96f;
            if (transform.position.x > ScreenXMax || transform.position.x < 0f || autoMoveWay.sqrMagnitude < 0.002f) {
                autoMoveWay.Set(0, 0, 0);
                SetPosition();
                screen_event_type = SCREEN_EVENT_TYPE.WAIT;
            }
        }
    }

    void OnTouchMoveCamera() {
        if (screen_event_type == SCREEN_EVENT_TYPE.IDLE) {
            return;
        }

        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                screen_event_type = SCREEN_EVENT_TYPE.CLICK;
                clickPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
            }

            if (screen_event_type == SCREEN_EVENT_TYPE.CLICK)
            {
                CurrentPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                if (clickPos != CurrentPos)
                {
                    Vector3 vGab = CurrentPos - clickPos;
                    Vector3 vPos = Vector3.zero;
                    // The camera moves opposite to the finger: a finger moving 2 units right
                    // lowers x by 2, clamped to 0..ScreenXMax.
                    vPos.x = transform.position.x - vGab.x;
                    if (vPos.x > ScreenXMax)
                    {
                        vPos.x = ScreenXMax;
                    }
                    if (vPos.x < 0f)
                    {
                        vPos.x = 0f;
                    }
                    transform.position = vPos;
                }
            }

            if (touch.phase == TouchPhase.Ended && screen_event_type == SCREEN_EVENT_TYPE.CLICK)
            {
                Vector3 upPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                // A release with almost no last-frame movement snaps at once instead of flinging.
                if (CurrentPos != upPos)
                    autoMoveWay = upPos - CurrentPos;
                if (autoMoveWay.sqrMagnitude < 0.001f)
                {
                    SetPosition();
                    autoMoveWay.Set(0f, 0f, 0f);
                }
                screen_event_type = SCREEN_EVENT_TYPE.WAIT;
            }
        }


        if (autoMoveWay.sqrMagnitude > 0.001f)
        {

            // With a 0.93 decay, a step of 0.5 falls below the 0.002 squared cutoff (about 0.045)
            // after roughly 34 frames, then snaps. Passing 0 or ScreenXMax also stops the fling.
            transform.Translate(autoMoveWay.x, 0, 0);
            autoMoveWay *= 0.93f;
            if (transform.position.x > ScreenXMax || transform.position.x < 0f || autoMoveWay.sqrMagnitude < 0.002f)
            {
                autoMoveWay.Set(0, 0, 0);
                SetPosition();
                screen_event_type = SCREEN_EVENT_TYPE.WAIT;
            }
        }
    }

    /// <summary>
    /// 카메라 이동 후 3 단위로 이동 시킴
    /// </summary>
    void SetPosition() {
        Vector3 vPos = transform.position;
        float pos = vPos.x;
        // Takes the whole number of threes and rounds up when the remainder exceeds 1.5. For
        // example, 7.6 becomes 9 and 4.4 becomes 3, while 4.5 stays at 3.
        int modular = (int)pos / 3;
        if ((pos - (modular * 3) ) > 1.5f) {
            modular += 1;
        }
        vPos.x = modular * 3;
        transform.position = vPos;
    }
}
