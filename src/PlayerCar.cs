/*
 * Drives the player's taxi. Update handles acceleration, damage sprites and sparks based on HPBar
 * health. FixedUpdate moves and steers the body from keys and TouchControls, aims the target arrow
 * and stops the car when health or TimerController time runs out. Collision and trigger callbacks
 * cut health and speed, set Backup so FixedUpdate reverses, and set Hit, which blocks acceleration
 * until another script clears it.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour {

    public static PlayerCar instance;

    public float maxSpeed = 16f;
    public float accel = 2f;

    public GameObject CarParts;
    public LayerMask Layermsk;

    public float speed;

    public bool Hit;

    public GameObject[] SmokeEmitters;
    public SpriteParticleSystem[] ElectricityEmitters;

    public AudioClip[] Hitsounds;

    /// <summary>
    /// Set while an obstacle sits close ahead; FixedUpdate then drives along +up instead of -up,
    /// and clears the flag once the way ahead is free.
    /// </summary>
    bool Backup;

    public Animator driveranim;

    /// <summary>
    /// Touch steering: HorEnd is the target from the buttons (-1, 0 or 1), and Hor is the value
    /// FixedUpdate applies.
    /// </summary>
    float Hor;
    float HorEnd;

    public bool Started = false;

    public Sprite[] DmgSprites;
    SpriteRenderer rend;

    bool SpeedUp;

    public GameObject IndicArrow;

    public GameObject Target;
	// Use this for initialization
	void Start () {
        if (!AudioManagerScript.instance)
        {
            AudioManagerScript.SpawnSelf();
        }
        if (!BGMusicManager.instance)
        {
            BGMusicManager.SpawnSelf();
        }
        PlayerPrefs.SetString("LastLevelPlayed", Application.loadedLevelName);

        driveranim = GameObject.Find("TaxiDriver").GetComponent<Animator>();
        IndicArrow.transform.parent = null;
        instance = this;

        transform.position = GameObject.FindGameObjectWithTag("Spawn").transform.position;
        rend = GetComponent<SpriteRenderer>();
	}

    public void SetTarget(GameObject obj)
    {
        Target = obj;
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("MuteSFX") == 1)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = 0.5f;
        }

        if (Started && Mathf.Round(speed) < maxSpeed && !Hit)
        {
            // The speed ceiling shrinks with damage: 14 * clamp(HP/100, 0.5, 1). At 100 HP the cap
            // is 14 and at 30 HP it is 7, while the floor of -5 still allows reversing.
            speed = Mathf.Clamp(Mathf.Lerp(speed, maxSpeed, accel * Time.deltaTime), -5f, 14f * Mathf.Clamp(HPBar.instance.CurrentHP / 100f,0.5f,1f));
            foreach (SpriteParticleSystem prtcl in ElectricityEmitters)
            {
                prtcl.emitting = false;
            }
        }

        // Exactly 65 or 40 HP falls in none of the three ranges, so the previous sprite stays.
        if (HPBar.instance.CurrentHP > 65 && rend.sprite != DmgSprites[0])
        {
            rend.sprite = DmgSprites[0];
        }
        if (HPBar.instance.CurrentHP < 65 && HPBar.instance.CurrentHP > 40 && rend.sprite != DmgSprites[1])
        {
            rend.sprite = DmgSprites[1];
        }
        if (HPBar.instance.CurrentHP < 40 && rend.sprite != DmgSprites[2])
        {
            rend.sprite = DmgSprites[2];
        }

        if (speed > maxSpeed)
        {
            foreach (SpriteParticleSystem prtcl in ElectricityEmitters)
            {
                prtcl.emitting = true;
            }
        }

    }

    void FixedUpdate()
    {
        float wobble = 0;
        if (UnityEngine.Random.Range(0f,1f) > 0.5f)
        {
            wobble = UnityEngine.Random.Range(-0.2f, 0.2f);
        }
        // Engine pitch rises with speed, for example 1.5 at speed 14, with a ±0.2 jitter on about
        // half the steps.
        GetComponent<AudioSource>().pitch = 1f + (speed / 28f) + wobble;
        if (Target != null)
        {
            Vector2 dir = IndicArrow.transform.position - Target.transform.position;
            float AngleRad = Mathf.Atan2(dir.y, dir.x);
            // Get Angle in Degrees
            float Angle = AngleRad * Mathf.Rad2Deg;
            // The vector runs from target to arrow, so adding 180 degrees turns the arrow toward
            // the target. The arrow sits on that line, at most 2 units from the car.
            IndicArrow.transform.rotation = Quaternion.Slerp(IndicArrow.transform.rotation,Quaternion.AngleAxis(Angle + 180, Vector3.forward), 10 * Time.fixedDeltaTime);
            IndicArrow.transform.position = transform.position + (( Target.transform.position - transform.position).normalized * Mathf.Min(2, Vector2.Distance(transform.position, Target.transform.position)));
            IndicArrow.SetActive(true);
        }
        else
        {
            IndicArrow.SetActive(false);
        }
      // The car stays still and the timer stays paused until the first steering input from keys or
      // touch.
      if (Input.GetAxis("Horizontal") != 0 || Hor != 0)
      {
          Started = true;
      }
      TimerController.instance.StopTimer = !Started;
        if(HPBar.instance.CurrentHP <= 0 || TimerController.instance.timeinMS <= 0f)
      {
          speed = 0f;

          if (HPBar.instance.CurrentHP <= 0)
          {
              CarParts.SetActive(true);
              GetComponent<SpriteRenderer>().enabled = false;
              audio.enabled = false;
          }
      }


      if (Started)
      {
          // Forward travel is along -transform.up; Backup flips the direction, so the same speed
          // drives in reverse.
          rigidbody2D.velocity = Backup ? transform.up * speed : -transform.up * speed;
          transform.Rotate(new Vector3(0, 0, -Input.GetAxis("Horizontal") * speed / 5));
          rigidbody2D.AddTorque(-Input.GetAxis("Horizontal") * Mathf.Abs(speed * 0.8f));
          transform.Rotate(new Vector3(0, 0, -Hor * speed / 5));
          rigidbody2D.AddTorque(-Hor * Mathf.Abs(speed * 0.8f));

      }
      if (TouchControls.instance.Left)
      {
          HorEnd = -1f;
      }
      if (TouchControls.instance.Right)
      {
          HorEnd = 1f;
      }
      if (TouchControls.instance.Right && TouchControls.instance.Left || !TouchControls.instance.Right && !TouchControls.instance.Left)
      {
          HorEnd = 0;
      }
      // Unity clamps the Lerp factor to 1. With a 0.02 s step the factor is 0.8, so Hor becomes
      // 0.8 of HorEnd at once rather than easing in.
      Hor = Mathf.Lerp(0, HorEnd, Time.fixedDeltaTime * 40);
      // Once nothing lies within 3.5 units ahead, reversing ends with speed -5. That gives a short
      // backwards push, which Update then accelerates away from.
      if (!Physics2D.Raycast(transform.position - transform.up, -transform.up, 3.5f, Layermsk) && Backup)
      {
          speed = -5f;
          Backup = false;
      }
       driveranim.SetFloat("Speed", speed);
    }

    public void HitSomething()
    {
        AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0, Hitsounds.Length)], transform.position, 1f + Random.Range(-0.1f, 0.75f), 0.8f);

        driveranim.SetTrigger("Hit");
    }

    void OnCollisionEnter2D()
    {

        if (Physics2D.Raycast(transform.position - transform.up, -transform.up, 1.5f, Layermsk))
        {
            // When the nose is blocked within 1.5 units, the hit costs 10 HP plus half the speed,
            // for example 16 HP at speed 12. At or above maxSpeed it costs only 10.
            HPBar.instance.CurrentHP-= 10 + Mathf.RoundToInt(speed < maxSpeed ? speed/2f : 0);

            AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0, Hitsounds.Length)], transform.position, 1f + Random.Range(-0.5f, 0.2f), 0.8f);
            driveranim.SetTrigger("Hit");
        }
        else
        {
            AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0, Hitsounds.Length)], transform.position, 1f + Random.Range(-0.5f, 0.2f), 0.6f);
            HPBar.instance.CurrentHP-=2;
        }

    }

    void OnCollisionStay2D()
    {
        // If the car is pressed against something within 2 units ahead, it stops and switches to
        // reversing. Otherwise it loses 1 speed per physics step while above 2.
        if (Physics2D.Raycast(transform.position - transform.up, -transform.up, 2, Layermsk))
        {
                speed = 0f;
                Backup = true;
        }
        else
        {
            if(speed > 2f)
            {
                speed--;
            }      
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.collider2D.tag == "BreakCircle")
        {
            // Hit stops Update from accelerating. With defaults and a 0.02 s step, the Lerp factor
            // is 2 * 0.02 * 10 = 0.4, so each step keeps 60% of the speed.
            Hit = true;
            if (col.GetComponent<BreakCircleScript>())
            {
                col.GetComponent<BreakCircleScript>().Player = gameObject;
            }
            speed = Mathf.Lerp(speed, 0, accel * Time.fixedDeltaTime * 10f);
        }
        if (col.collider2D.tag == "Road" && !Hit)
        {
            speed = 16;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.collider2D.tag == "BreakCircle")
        {
            driveranim.SetTrigger("Brake");
        }
    }
}
