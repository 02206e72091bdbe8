using UnityEngine;

public class Example : MonoBehaviour {

    public Transform sunrise;
    public Transform sunset;


    private float startTime;

    public float journeyTime = 1.0F;

    void Start()
    {
        // Keep a note of the time the movement started.
        startTime = Time.time;
    }

    void Update()
    {
        // Slerp turns around the origin, so both ends are made relative to a center and the result
        // moved back.
        Vector3 center = (sunrise.position + sunset.position) * 0.5F;


        // Change the center axis up or down.
        center -= new Vector3(0, 0.1F, 0);


        // Move relative to the center.
        Vector3 riseRelCenter = sunrise.position - center;
        Vector3 setRelCenter = sunset.position - center;


        // Fraction of journey completed equals elapsed time divided by journey time.
        float fracJourney = (Time.time - startTime) / journeyTime;

        transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracJourney);
        transform.position += center;
    }
}
