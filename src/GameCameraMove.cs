/*
 * While the game has started, moves the camera toward the player's x and z, clamped to the area
 * limits, keeping its own height.
 */
using UnityEngine;

public class GameCameraMove : MonoBehaviour {

    public float areaXMax = 4.0f;
    public float areaXMin = -4.0f;
    public float areaZMax = 5.0f;
    public float areaZMin = -3.0f;
    float speed = 5.5f;
    bool state = false;

    void Update()
    {
        if (GameController.GC.StartGame)
        {
            Vector3 tpos = GameController.GC.PlayerCharacter.transform.position;

            // For example, a player at x = 6 gives a target x of 4.
            if (tpos.x > areaXMax)
                tpos.x = areaXMax;
            if (tpos.x < areaXMin)
                tpos.x = areaXMin;
            if (tpos.z > areaZMax)
                tpos.z = areaZMax;
            if (tpos.z < areaZMin)
                tpos.z = areaZMin;

            tpos.y = transform.position.y;

            float step = speed * Time.deltaTime;
            // MoveTowards moves at most speed × deltaTime per frame and never overshoots the
            // target.
            transform.position = Vector3.MoveTowards(transform.position, tpos, step);

        }
    }

    public void OnButtonPoopClick()
    {
        GameController.GC.PlayerCharacter.GetComponent<PlayerController>().ButtonPoopClick();
    }
}
