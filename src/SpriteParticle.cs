/*
 * Drives one particle made by SpriteParticleSystem, which copies its settings into these fields.
 * Each physics step counts lifespan down and destroys the object at zero. The flags optionally
 * turn, stretch, grow or fade the particle.
 */
using UnityEngine;

public class SpriteParticle : MonoBehaviour {

    public float lifespan;
    public bool angleWithVelocity;
    public bool scaleWithVelocity;
    public float gravityScale;
    public bool scaleOverLifetime;
    public float scaleFactor;
    public bool fade;
    public bool randomRotation;
    // Use this for initialization
    void Start()
    {
        rigidbody2D.gravityScale = gravityScale;

        if (randomRotation)
        {
            // One of 0, 90, 180 or 270 degrees.
            float RND = 90 * Random.Range(0, 4);
            transform.rotation =  Quaternion.AngleAxis(RND, Vector3.forward);
        }
       Color tempc = GetComponent<SpriteRenderer>().color;
       GetComponent<SpriteRenderer>().color = tempc;
    }

    void FixedUpdate()
    {
        lifespan -= Time.fixedDeltaTime;
        if (lifespan <= 0f)
        {
            Destroy(gameObject);
        }

        if (angleWithVelocity)
        {
            Vector2 dir = new Vector3(GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y, 0);
            float AngleRad = Mathf.Atan2(dir.y, dir.x);
            // Get Angle in Degrees
            float Angle = AngleRad * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(Angle, Vector3.forward);
        }
        if (scaleWithVelocity)
        {
            Vector3 scale = transform.localScale;
            // Width follows speed: for example, 10 units/s gives an x scale of 2.
            scale.x = rigidbody2D.velocity.magnitude / 5f;
            transform.localScale = scale;
        }

        if (scaleOverLifetime)
        {
            Vector3 scale = transform.localScale;
            // Growth compounds each step: a scaleFactor of 0.1 makes the particle about 2.6 times
            // larger after 10 steps.
            scale *= (1 + scaleFactor);
            transform.localScale = scale;
        }

        if (fade)
        {
            Color tempc = GetComponent<SpriteRenderer>().color;
            // Alpha equals the seconds left, so the particle fades over its last second, for
            // example alpha 0.5 with half a second left.
            tempc.a = lifespan;
            GetComponent<SpriteRenderer>().color = tempc;
        }
       
            
          
        

    }
}
