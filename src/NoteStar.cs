/*
 * Animates one star in the music note minigame. It spins on creation and gets an upward push
 * whenever it comes to rest while the game runs. Once fading is allowed, it fades out, destroys
 * itself and is removed from the manager's brokenNotes list. Broken notes begin fading after 10
 * seconds of running time. Activated notes count how long they have been active.
 */
using UnityEngine;

public class NoteStar : MonoBehaviour {

    public bool canFade = false;

    public float fade = 1;
    public float fadeStep = 0.08f;
    private float timeToFade = 10;

    private tk2dSprite sprite;

    private Vector3 initTorque;
    private Vector3 initForce;

    public bool isBrokenNote;

    public bool noteActivated = false;
    public float timeSinceActive = 0;

	void Start () {
        sprite = gameObject.GetComponent<tk2dSprite>();

        // Each star gets a random spin about the z axis between -0.5 and 0.6.
        initTorque = Vector3.forward * Random.Range(-0.5f, 0.6f);
        initForce = Vector3.up * 2000;
        GetComponent<Rigidbody>().AddTorque(initTorque, ForceMode.VelocityChange);
    }

    public void Fade()
    {
        canFade = true;
    }

    void FixedUpdate()
    {
        // Only an exactly zero velocity triggers the push.
        if (MusicNoteManager.instance && MusicNoteManager.instance.state == MinigameStates.RUNNING && GetComponent<Rigidbody>().velocity == Vector3.zero)
        {
            GetComponent<Rigidbody>().AddForce(initForce);
            GetComponent<Rigidbody>().AddTorque(initTorque, ForceMode.VelocityChange);
        }
    }
	
	void Update () {
        if (MusicNoteManager.instance.state == MinigameStates.RUNNING)
        {
            if (isBrokenNote)
            {
                if (timeToFade > 0)
                {
                    timeToFade -= Time.deltaTime;
                }
                else
                {
                    canFade = true;
                }
            }
            if (noteActivated)
            {
                timeSinceActive += Time.deltaTime;
            }
        }

        if(canFade == true)
        {
            if(fade > 0)
            {
                Color col = sprite.color;
                // Lerping toward -1 lets fade reach zero in a finite number of frames. With step
                // 0.08 it goes 1, 0.84, 0.69 and so on, and it crosses 0 after about 9 frames; the
                // next frame then destroys the star.
                fade = Mathf.Lerp(fade, -1, fadeStep);
                col.a = fade;

                sprite.color = col;
            }   
            else
            {
                Destroy(gameObject);
                // Destroy takes effect at the end of the frame, so the reference is still valid
                // for removal from the list.
                MusicNoteManager.instance.brokenNotes.Remove(gameObject);
            }

        }	
	}

    internal void ActivateNote()
    {
        noteActivated = true;
        sprite.SetSprite("musica_estrela_certa");
    }
}
