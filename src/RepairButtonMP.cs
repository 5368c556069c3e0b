/*
 * Trades cash for HP through the single-player CashManager, HPBar and TimerController singletons;
 * PlayerNumber only selects whose Fire3 button triggers it.
 */
using UnityEngine;

public class RepairButtonMP : MonoBehaviour {

	public int PlayerNumber = 0;
	public bool RemoveCash(int cash){
		// Repairs need more cash than the price, HP of 75 or less and time left.
		if(cash < CashManager.instance.CurrentCash && HPBar.instance.CurrentHP <= 75 && TimerController.instance.timeinMS > 0f){
			// Cheaper repairs sound higher: 50 gives pitch 0.5, the floor.
			float pitch = Mathf.Max(1-(cash/100f), 0.5f);
			AudioManagerScript.instance.PlayClip(CashManager.instance.Kaching,transform.position, pitch + Random.Range(-0.1f,0.1f),0.5f);
			CashManager.instance.Cashtext.GetComponent<TextMesh>().text = "-" + cash + "$";
			CashManager.instance.Cashtext.GetComponent<Animator>().SetTrigger("CashGet");
			CashManager.instance.CurrentCash -= cash;
			PlayerPrefs.SetInt("Money", CashManager.instance.CurrentCash);
			return true;
		}
		return false;
	}
	
	public void RepairCarForMoney(){
		if(RemoveCash(50)){
			HPBar.instance.CurrentHP += 25;
		}
	}
	
	void Update(){
		if(Input.GetJoystickNames().Length > 0 && AdventureInputMP.GetButtonDown("Fire3", PlayerNumber)){
			RepairCarForMoney();
		}
		
		// Smoke emitters are only turned off here, as HP climbs above 40 and 65.
		if(HPBar.instance.CurrentHP > 40){
			PlayerCarMP.instance.SmokeEmitters[1].GetComponent<SpriteParticleSystem>().emitting = false;
		}
		if(HPBar.instance.CurrentHP > 65){
			PlayerCarMP.instance.SmokeEmitters[0].GetComponent<SpriteParticleSystem>().emitting = false;
		}
	}
}
