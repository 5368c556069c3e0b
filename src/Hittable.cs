/*
 * Handles an object the player's car can knock over. The first hit swaps its sprite, counts the
 * hit in PlayerPrefs under the object's name, sprays debris and costs 2 HP. Every hit shoves both
 * bodies apart.
 */
using UnityEngine;

public class Hittable : MonoBehaviour 
{

	public Sprite HitSprite;
	public GameObject[] Gunk;


	void Start () 
	{
	}
	
	void Update () 
	{
	}
	void EmitGunk(Vector2 force)
	{
		// The integer Range excludes its upper bound, so 1 to 5 pieces spawn.
		int numgunks = UnityEngine.Random.Range(1,6);
		int n = 0;

		while(n < numgunks) 
		{
			GameObject G = Instantiate(Gunk[UnityEngine.Random.Range(0,Gunk.Length)],transform.position + 
				new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),UnityEngine.Random.Range(-0.5f,0.5f)),Quaternion.AngleAxis(UnityEngine.Random.Range(0,360),Vector3.forward)) as GameObject;

			G.rigidbody2D.AddForce(force*2 + new Vector2(UnityEngine.Random.Range(-5,5),UnityEngine.Random.Range(-5,5)) *10);
			
			n++;
		}
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
		{
			// Comparing sprite names makes the damage, counter and debris happen once per object;
			// later touches only push.
			if(GetComponent<SpriteRenderer>().sprite.name != HitSprite.name)
			{
				PlayerPrefs.SetInt(gameObject.name,PlayerPrefs.GetInt (gameObject.name) + 1);

				
				GetComponent<SpriteRenderer>().sprite = HitSprite;
				EmitGunk((transform.position - col.transform.position)*100);
				
				HPBar.instance.CurrentHP -= 2;
			}
			
			PlayerCar.instance.HitSomething();

			Vector2 direction = (transform.position - col.transform.position) * 100;
			rigidbody2D.AddForce(direction);
		
			col.rigidbody2D.AddForceAtPosition((transform.position - col.transform.position) * -250,transform.position);
			rigidbody2D.AddTorque(UnityEngine.Random.Range(-150,150) );
					
		}
		else
		{
			// Touching anything other than the player or debris stops this object's movement and
			// spin.
			if(col.tag != "Gunk")
			{
				rigidbody2D.velocity = Vector2.zero;
				rigidbody2D.angularVelocity = 0;
			}
		}

    }

	void OnTriggerStay2D(Collider2D col)
	{
		if(col.tag != "Player" && col.tag != "Gunk")
		{
			
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.angularVelocity = 0;
		}
	}
}
