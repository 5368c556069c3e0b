using UnityEngine;
using System.Collections;

/// <summary>
/// The circle around a pedestrian or a destination. PlayerCar sets Player while the car stays in it.
/// </summary>
public class BreakCircleScript : MonoBehaviour {

    public GameObject Player;
    // Set on the prefab: a destination drops the passenger off for the fare.
    public bool Destination;
    public int Fare;

    bool done;

    void FixedUpdate()
    {
        // Once per circle, after the car has braked in it.
        if (Player && !done && PlayerCar.instance.speed < 1f)
        {
            done = true;
            if (Destination)
                DropOff();
            else
                PickUp();
        }
        Player = null;
    }

    void PickUp()
    {
        Passenger.instance.SetRandomSkin();
        GameObject destination = PedestrianSpawner.instance.SpawnDest();
        Destroy(gameObject);
        // Runs on the dialog, which outlives this pedestrian.
        DialogManager.instance.StartCoroutine(Ride(destination));
    }

    IEnumerator Ride(GameObject destination)
    {
        yield return DialogManager.instance.StartCoroutine(DialogManager.instance.StartConversation(LevelParser.instance.GetLocation(destination.transform)));
        // A passenger dropped off while still talking leaves the next pedestrian as the target.
        if (destination)
            PlayerCar.instance.SetTarget(destination);
    }

    void DropOff()
    {
        Passenger.instance.LeaveCar();
        CashManager.instance.AddCash(Fare);
        PlayerPrefs.SetInt("Peds", PlayerPrefs.GetInt("Peds") + 1);
        PlayerCar.instance.Hit = false;
        Destroy(gameObject);
        PedestrianSpawner.instance.SpawnPed();
    }
}
