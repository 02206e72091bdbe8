/*
 * Draws a flickering bolt from this object to EndPoint using the legacy particle emitter. It emits
 * a fixed set of zigs particles once and then rewrites their positions every frame. The bolt
 * repeats on a 6 second cycle: hidden for the first 3 seconds, then shown with its end light,
 * collision object and sound until 6 seconds, when everything is hidden and the cycle timer
 * restarts.
 */
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public int zigs = 100;
    public float speed = 1f;
    public float scale = 1f;
    public Light startLight;
    public Light endLight;

    private Perlin noise;
    /// <summary>
    /// Cached 1/zigs, so index i maps to fraction i/zigs of the path; with zigs = 100, i = 50 gives
    /// 0.5 and the last particle sits at 0.99.
    /// </summary>
    private float oneOverZigs;
    private Particle[] particles;

	public Transform EndPoint;
	public GameObject	CollisionObj;

	public AudioClip Sound;
	private AudioSource audio;


	private float stime;


    void Start()
	{
        oneOverZigs = 1f / zigs;
        // Continuous emission is switched off and exactly zigs particles are emitted once; the
        // same set is repositioned every frame.
        GetComponent<ParticleEmitter>().emit = false;
        GetComponent<ParticleEmitter>().Emit(zigs);
        particles = GetComponent<ParticleEmitter>().particles;
		audio = GetComponent<AudioSource>();
        if (noise == null)
            noise = new Perlin();

		endLight.gameObject.SetActive(false);
        GetComponent<ParticleRenderer>().enabled = false;
		CollisionObj.SetActive(false);

		stime = Time.time;
    }

    void Update()
	{
		// Seconds since the current cycle began; stime is reset at 6 seconds, so the bolt shows
		// from just after 3 s to 6 s of every cycle.
		float passed	= Time.time - stime;
		if(passed > 3 && passed < 6)
		{
			// The activeSelf check makes the reveal and the sound happen once per cycle, on the
			// first frame inside the window.
			if(!endLight.gameObject.activeSelf)
			{
				endLight.gameObject.SetActive(true);
				GetComponent<ParticleRenderer>().enabled = true;
				CollisionObj.SetActive(true);
				SoundPlay();
			}

	        // Each axis advances through the noise at its own rate, so the three offset components
	        // move independently.
	        float timex = Time.time*speed*0.1365143f;
	        float timey = Time.time*speed*1.21688f;
	        float timez = Time.time*speed*2.5564f;
	        for (int i=0; i<particles.Length; i++)
	        {
	            Vector3 position = Vector3.Lerp(transform.position, EndPoint.position, oneOverZigs*i);
	            Vector3 offset = new Vector3(noise.Noise(timex + position.x, timex + position.y, timex + position.z),
	                                        noise.Noise(timey + position.x, timey + position.y, timey + position.z),
	                                        noise.Noise(timez + position.x, timez + position.y, timez + position.z));
	            // The offset is scaled by i/zigs, so particle 0 stays on this transform and
	            // displacement grows toward EndPoint; at i = 50 of 100 it is half of scale.
	            position += (offset * scale * ((float)i*oneOverZigs));

	            particles[i].position = position;
	            particles[i].color = Color.white;
	            particles[i].energy = 1.0f;
	        }
	        // Edits to the particles array reach the emitter only once the array is assigned back.
	        GetComponent<ParticleEmitter>().particles = particles;

	        // The lights follow the first and last particles.
	        if (GetComponent<ParticleEmitter>().particleCount >= 2)
			{
	            if (startLight)					startLight.transform.position = particles[0].position;
	            if (endLight)					endLight.transform.position = particles[particles.Length-1].position;
	        }
		}

		if(passed >= 6)
		{
			audio.Stop();
			endLight.gameObject.SetActive(false);
			GetComponent<ParticleRenderer>().enabled = false;
			stime = Time.time;

			CollisionObj.SetActive(false);
		}
	}

	void SoundPlay()
	{
		// Plays only when the global sound option is on, and never restarts a clip that is already
		// playing.
		if(!GameDataManager.Sound)	return;

		if(!audio.isPlaying)
		{
			audio.clip = Sound;
			audio.Play();
		}
	}
}
