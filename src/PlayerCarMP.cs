/*
 * Drives one player's car in a multiplayer level, with that player's HP kept in MPManager's bar
 * for PlayerNumber. Update ramps speed toward a cap that shrinks with damage and picks the damage
 * sprite, and FixedUpdate turns speed into velocity and steering, aims the indicator arrow at
 * Target and handles death or time running out. The collision and trigger callbacks change speed,
 * Backup and Hit, which the next Update and FixedUpdate read back. Start must run first, since it
 * fills rend, driveranim and instance.
 */
using UnityEngine;

public class PlayerCarMP : MonoBehaviour {
	
	public static PlayerCarMP instance;
	public int PlayerNumber = 0;
	public GameObject CarParts;
	public LayerMask Layermsk;
	public float maxSpeed =16f;
	public float accel = 2f;
	public float speed = 0;
	public bool Hit;
	public GameObject[] SmokeEmitters;
	public SpriteParticleSystem[] ElectricityEmitters;
	public AudioClip[] Hitsounds;
	/// <summary>
	/// Set while the nose is pressed against something; FixedUpdate then reverses velocity, and
	/// once the way ahead is clear it turns into a speed of -5.
	/// </summary>
	private bool Backup;
	public Animator driveranim;
	private float Hor;
	private float HorEnd;
	public bool Started;
	public Sprite[] DmgSprites;
	private SpriteRenderer rend;
	
	public GameObject IndicArrow;
	public GameObject Target;
	
	private bool SpeedUp;
	public bool HadRightChild = false;
	void Start () {
		//Start up audio
		if(!AudioManagerScript.instance){
			AudioManagerScript.SpawnSelf();
		}
		
		if(!BGMusicManager.instance){
			BGMusicManager.SpawnSelf();
		}
		
		GetComponent<SpriteRenderer>().material = MPManager.instance.GetPlayerMat(PlayerNumber);
		PlayerPrefs.SetString("LastLevelPlayed", Application.loadedLevelName);

		driveranim = GameObject.Find("TaxiDriver").GetComponent<Animator>();
		IndicArrow.transform.parent = null;
		// Each car that starts overwrites this, so with several cars only the last one started is
		// reachable here.
		instance = this;
		rend = GetComponent<SpriteRenderer>();
	}
	
	public void SetTarget(GameObject obj){
		Target = obj;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(PlayerPrefs.GetInt("MuteSFX") == 1){
			GetComponent<AudioSource>().volume = 0;
		}
		else{
			GetComponent<AudioSource>().volume = 0.5f;
		}
		// Only ramps while not Hit and rounded speed is below maxSpeed, so a speed of 16 set by a
		// Road trigger is left alone.
		if(Started && Mathf.Round(speed) < maxSpeed && !Hit){
			// The upper bound is 14 times HP/100, held between 0.5 and 1: at HP 70 speed tops out
			// at 9.8, at HP 30 or less at 7; the lower bound -5 keeps the reverse speed.
			speed = Mathf.Clamp(Mathf.Lerp(speed, maxSpeed, accel * Time.deltaTime), -5,14f * Mathf.Clamp(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP/100f,0.5f,1));
			foreach(SpriteParticleSystem s in ElectricityEmitters){
				s.emitting = false;
			}
		}
		// HP exactly 65 or exactly 40 matches none of the three checks, so the sprite stays as it
		// was.
		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP > 65 && rend.sprite != DmgSprites[0]){
			rend.sprite = DmgSprites[0];
		}
		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP < 65 && MPManager.instance.GetHPBar(PlayerNumber).CurrentHP > 40 && rend.sprite != DmgSprites[1]){
			rend.sprite = DmgSprites[1];
		}
		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP < 40  && rend.sprite != DmgSprites[2]){
			rend.sprite = DmgSprites[2];
		}
		if(speed > maxSpeed){
			foreach(SpriteParticleSystem s in ElectricityEmitters){
				s.emitting = true;
			}
		}
		
	}
	
	void FixedUpdate () {
		//handle pitch shifting: higher 'gas pedal' registered, higher the pitch.
		float extra = 0;
		if(Random.Range(0f,1f) > 0.5f){
			extra = Random.Range(-0.2f,0.2f);
		}
		// Pitch grows with speed: at speed 14 it is 1.5, shifted by up to 0.2 either way on about
		// half the steps.
		GetComponent<AudioSource>().pitch = 1+(speed/28f) + extra;
		
		//indicar is used to find the circle that needs to be destroyed
		if(Target != null){
			Vector2 targ = IndicArrow.transform.position - Target.transform.position;
			float Angle = Mathf.Atan2(targ.y, targ.x) * Mathf.Rad2Deg;
			// The vector runs from target to arrow, so adding 180 degrees turns the arrow to face
			// the target.
			IndicArrow.transform.rotation = Quaternion.Slerp( IndicArrow.transform.rotation, Quaternion.AngleAxis(Angle+180f, Vector3.forward), 10f*Time.fixedDeltaTime);
			// Puts the arrow on the line to the target, at most 2 units out: a target 5 units away
			// gets the arrow 2 units from the car, one 1 unit away gets it on the target.
			IndicArrow.transform.position = transform.position + ((Target.transform.position - transform.position).normalized * Mathf.Min(2f,Vector2.Distance(transform.position, Target.transform.position)));
			IndicArrow.SetActive(true);
		}
		else{
			IndicArrow.SetActive(false);
		}
		
		
		// The car drives only while the level timer runs.
		Started = !TimerControllerMP.instance.StopTimer;
		//you just died
		if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP <= 0 || TimerControllerMP.instance.timeinMS <= 0){
			speed = 0;
			// Running out of time only stops the car; only losing all HP swaps it for CarParts and
			// turns off its sprite, collider and sound.
			if(MPManager.instance.GetHPBar(PlayerNumber).CurrentHP <= 0){
				CarParts.SetActive(true);
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				audio.enabled = false;
			}
		}
		if(Started){
			// Forward is -up; while Backup is set the same speed pushes the other way.
			rigidbody2D.velocity = (!Backup) ? -transform.up * speed : transform.up * speed;
			transform.Rotate(new Vector3(0,0,-AdventureInputMP.GetAxis("Horizontal",PlayerNumber) * speed / 5f));
			rigidbody2D.AddTorque(-AdventureInputMP.GetAxis("Horizontal",PlayerNumber) * Mathf.Abs(speed * 0.8f));
			
			transform.Rotate(new Vector3(0,0,-Hor * speed / 5f));
			rigidbody2D.AddTorque(-Hor * Mathf.Abs(speed * 0.8f));
		}
		// Checks a 1.5 unit ray from 1.75 units ahead of the centre; once nothing is there, a
		// speed of -5 through the -up branch moves the car backwards while Update lets speed climb
		// again.
		if(!Physics2D.Raycast(transform.position - transform.up * 1.75f,-transform.up, 1.5f, Layermsk) && Backup){
			speed = -5f;
			Backup = false;
		}
		driveranim.SetFloat("Speed", speed);
	}
	
	public void HitSomething(){
		AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0,Hitsounds.Length)],transform.position, 1f + Random.Range(-0.1f,0.75f),0.8f);
		driveranim.SetTrigger("Hit");
	}
	
	void OnCollisionEnter2D(){
		if(Physics2D.Raycast(transform.position - transform.up * 1.75f,-transform.up, 0.5f, Layermsk)){
			// A hit straight ahead costs 10 plus half the speed, rounded: at speed 12 that is 16
			// HP, while at or above maxSpeed it is just 10.
			MPManager.instance.GetHPBar(PlayerNumber).CurrentHP -= 10 + Mathf.RoundToInt((speed < maxSpeed) ? speed/2 : 0);
			AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0,Hitsounds.Length)],transform.position, 1f +  Random.Range(-0.5f,0.2f),0.8f);
			driveranim.SetTrigger("Hit");
		}
		else{
			AudioManagerScript.instance.PlayClip(Hitsounds[Random.Range(0,Hitsounds.Length)],transform.position,1f + Random.Range(-0.5f,0.2f),0.6f);
			// Hits that are not straight ahead cost a flat 2 HP.
			MPManager.instance.GetHPBar(PlayerNumber).CurrentHP -= 2;
		}
	}
	
	void OnCollisionStay2D(){
		// Something within 1 unit ahead stops the car and sets Backup; otherwise scraping sheds 1
		// speed each physics step down to 2.
		if(Physics2D.Raycast(transform.position - transform.up * 1.75f,-transform.up, 1f, Layermsk)){
			speed = 0;
			Backup = true;
		}
		else{
			if(speed > 2){
				speed -=1;
			}
		}
	}
	
	void OnTriggerStay2D(Collider2D col) {
		if(col.GetComponent<DestCircleScriptMP>()){
			if (transform.childCount > 1) {
				// Enumerating a Transform gives its direct children; a child named like the circle
				// counts as the matching load.
				foreach (Transform child1 in GetComponentInChildren<Transform>()) {
					if (child1.name == col.transform.name) {
						HadRightChild = true;
					}
				}
			}
			else if (transform.childCount > 0 && transform.GetChild(0).name == col.transform.name) {
				HadRightChild = true;
			}
			
			// HadRightChild is only ever set to true in this class, so after one match every later
			// circle trigger also brakes the car.
			if(HadRightChild){
				Hit = true;
				// Slows toward zero by a factor of accel times step times 10: with accel 2 and a
				// 0.02 s step, speed 10 drops to 6.
				speed = Mathf.Lerp(speed, 0, accel * Time.fixedDeltaTime*10);
			}
		}
		else if(col.collider2D.tag == "BreakCircle"){
			Hit = true;
			if(col.GetComponent<BreakCircleScriptMP>()){
				// Records this car on the circle so the circle knows which player is braking in
				// it.
				col.GetComponent<BreakCircleScriptMP>().Player = gameObject;
			}
			speed = Mathf.Lerp(speed, 0, accel * Time.fixedDeltaTime*10);
			
		}
		if(col.collider2D.tag == "Road" && !Hit){
			speed = 16f;
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if(col.collider2D.tag == "BreakCircle"){
			driveranim.SetTrigger("Brake");
		}
	}
}
