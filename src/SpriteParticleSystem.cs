/*
 * Emits sprite particles on a timer while emitting is true. FixedUpdate counts emitSpeed down as
 * the interval in seconds and calls SpawnParticle when it reaches zero. Each spawn builds an
 * object from the prefab or the sprite, then attaches a SpriteParticle with this component's
 * settings and a pushed Rigidbody2D. Each spawn counts toward a burst, and Emit turns emitting
 * back on.
 */
using UnityEngine;

public class SpriteParticleSystem : MonoBehaviour {

    
    public UnityEngine.Sprite sprite;
    public GameObject prefab;
    public float emitSpeed;
    public int amountOfSprites;
    public float particleLifespan;
    public Vector2 direction = new Vector2(0, 1);
    public bool randomDirectionX;
    public bool randomDirectionY;
    public float speed;
    public bool loop;
    public bool emitting;
    public bool angleWithVelocity;
    public bool scaleOverLifetime;
    public bool scaleWithVelocity;
    public float scaleFactor = 0.1f;
    public bool useCollider;
    public bool randomRotation;
    public bool local = true;
    public int spriteLayer;
    public float gravityScale;
    public bool fade;

    /// <summary>
    /// Counts spawns in the current burst; it is reset once it passes amountOfSprites.
    /// </summary>
    int activeParticles;

    GameObject prtcl;
    
   /// <summary>
   /// Start values, restored after each countdown and after each randomised push.
   /// </summary>
   float originalEmitSpeed;

   Vector2 originalDirection;

    // Use this for initialization
	void Start () {
        originalEmitSpeed = emitSpeed;
        originalDirection = direction;
	}
	
    void FixedUpdate()
    {
       if (emitting)
       {
           emitSpeed -= Time.fixedDeltaTime;
           if (emitSpeed <= 0 && emitting)
           {
               SpawnParticle();
               emitSpeed = originalEmitSpeed;
           }
       }

    }

    void SpawnParticle()
    {
        if (prefab != null)
        {
            prtcl = Instantiate(prefab) as GameObject;
        }
        else
        {
            prtcl = new GameObject();
            prtcl.AddComponent<SpriteRenderer>().sprite = sprite;
        }
         
        prtcl.transform.position = transform.position;
        if (local)
        {
            prtcl.transform.parent = transform;
        }
        prtcl.GetComponent<SpriteRenderer>().sortingOrder = spriteLayer;
        // SpriteParticle's Start reads the Rigidbody2D added below. Start runs only after this
        // method returns, so that body is in place by then.
        prtcl.AddComponent<SpriteParticle>().lifespan = particleLifespan;
        prtcl.GetComponent<SpriteParticle>().angleWithVelocity = angleWithVelocity;
        prtcl.GetComponent<SpriteParticle>().scaleWithVelocity = scaleWithVelocity;
        prtcl.GetComponent<SpriteParticle>().scaleOverLifetime = scaleOverLifetime;
        prtcl.GetComponent<SpriteParticle>().scaleFactor = scaleFactor;
        prtcl.GetComponent<SpriteParticle>().fade = fade;
        prtcl.GetComponent<SpriteParticle>().randomRotation= randomRotation;
        prtcl.GetComponent<SpriteParticle>().gravityScale = gravityScale;
        prtcl.layer = 11;

        if (useCollider)
        {
        prtcl.AddComponent<BoxCollider2D>();
        }

        if (randomDirectionX || randomDirectionY)
        {
            if (randomDirectionX)
            {
                // Each randomised axis gets an offset in [-1, 1] added to the base direction.
                direction += new Vector2(UnityEngine.Random.Range(-1f, 1f), 0);
            }
            if (randomDirectionY)
            {
                direction += new Vector2(0, UnityEngine.Random.Range(-1f, 1f));
            }
        }


        prtcl.AddComponent<Rigidbody2D>().AddForce(direction * speed);

        // Restoring the base direction keeps the random offsets from piling up across spawns.
        direction = originalDirection;

        activeParticles++;

        // The counter must exceed amountOfSprites, so an amountOfSprites of 5 gives 6 particles
        // before a non-looping system stops.
        if (activeParticles > amountOfSprites)
        {
            if (!loop)
            {
                emitting = false;
            }
            emitSpeed = originalEmitSpeed;
            activeParticles = 0;
        }

        prtcl = null;
    }

    public void Emit()
    {
        emitting = true;
    }
	
}
