/*
 * Sells repairs: RepairCarForMoney, also bound to the joystick Fire3 button, spends 50 cash for 25
 * HP. Update switches off the car's smoke emitters once health rises above their thresholds.
 */
using UnityEngine;

public class RepairButton : MonoBehaviour {

    public bool RemoveCash(int cash)
    {
        // Paying needs strictly more cash than the price, HP at most 75 (so a repair tops out at
        // 100) and time left on the timer.
        if (cash < CashManager.instance.CurrentCash && HPBar.instance.CurrentHP <= 75 && TimerController.instance.timeinMS > 0f)
        {
            // Pitch falls as the price rises, floored at 0.5. A price of 50 gives 0.5, then a ±0.1
            // jitter is added.
            float Pitch = Mathf.Max(1 - (cash / 100f), 0.5f);
            AudioManagerScript.instance.PlayClip(CashManager.instance.Kaching, transform.position, Pitch + Random.Range(-0.1f, 0.1f), 0.5f);
            CashManager.instance.Cashtext.GetComponent<TextMesh>().text = "-" + cash + "$";
            CashManager.instance.Cashtext.GetComponent<Animator>().SetTrigger("CashGet");
            CashManager.instance.CurrentCash -= cash;
            PlayerPrefs.SetInt("Money", CashManager.instance.CurrentCash);
            return true;
        }
        return false;
    }

    public void RepairCarForMoney()
    {
        if (RemoveCash(50))
        {
            HPBar.instance.CurrentHP += 25;
        }
    }

    void Update()
    {
        if (Input.GetJoystickNames().Length > 0 && Input.GetButtonDown("Fire3"))
        {
            RepairCarForMoney();
        }

        // Smoke emitter 1 stops above 40 HP and emitter 0 above 65; nothing here turns them back
        // on.
        if (HPBar.instance.CurrentHP > 40)
        {
        PlayerCar.instance.SmokeEmitters[1].GetComponent<SpriteParticleSystem>().emitting = false;
        }
        if (HPBar.instance.CurrentHP > 65)
        {
            PlayerCar.instance.SmokeEmitters[0].GetComponent<SpriteParticleSystem>().emitting = false;
        }

    }
	
}
