using System.Linq;
using UnityEngine;
using Xunit;

// Driving, fares, the location, street objects, damage, repair, pause and the results.
public class LevelTests : GameTest
{
    static PlayerCar Car { get { return PlayerCar.instance; } }
    /// <summary>
    /// Reads and writes the hp bar's CurrentHP directly, so a test can set hp without any hit.
    /// </summary>
    static int HP { get { return HPBar.instance.CurrentHP; } set { HPBar.instance.CurrentHP = value; } }

    /// <summary>
    /// A one-frame tap: the axis is held for exactly one frame and then zeroed, which is enough to
    /// start the run without a lasting turn.
    /// </summary>
    static void Steer(float amount)
    {
        Input.SetAxis("Horizontal", amount);
        Frames(1);
        Input.SetAxis("Horizontal", 0);
    }

    /// <summary>
    /// Teleports the taxi. Facing is degrees about z, so 0 leaves transform.up at (0, 1) and -90
    /// turns it to (1, 0).
    /// </summary>
    static void Place(float x, float y, float facing)
    {
        Car.transform.position = new Vector3(x, y);
        Car.transform.rotation = Quaternion.AngleAxis(facing, Vector3.forward);
    }

    [Fact]
    public void Steering_starts_the_run_and_the_timer_and_a_road_sets_full_speed()
    {
        Load("Level 1");
        Frames(10);
        Object.Destroy(Car.Target);
        // Until the first steer the timer stands stopped at its full 60000 ms.
        Assert.True(TimerController.instance.StopTimer);
        Assert.Equal(60000f, TimerController.instance.timeinMS);
        Steer(0.01f);
        Seconds(1);
        Assert.True(Car.Started);
        // One frame for the tap plus 50 for the second: between 500 and 520 ms of the 60000 have
        // gone, and the display reads 0:59.
        Assert.InRange(TimerController.instance.timeinMS, 59480f, 59500f);
        // 16 is the full speed expected on a road.
        Assert.Equal(16f, Car.speed);
        Assert.InRange(Car.transform.position.y, -29f, -27f);
        Assert.Equal("0:59", Text("TimeText"));
    }

    [Fact]
    public void Off_road_speed_eases_up_to_the_cap_that_hp_sets_and_steering_turns()
    {
        Load("Level 1");
        // (20, -20) is off the road. Starting from 0 with hp 50, speed climbs gradually rather
        // than jumping.
        Place(20, -20, 0);
        Car.speed = 0;
        HP = 50;
        Steer(0.01f);
        Frames(1);
        Assert.InRange(Car.speed, 0.1f, 2f);
        Seconds(3);
        // After 3 more seconds (150 frames) it has settled just under 7, the cap for hp 50.
        Assert.InRange(Car.speed, 6.9f, 7f);

        Input.SetAxis("Horizontal", 1);
        Seconds(0.5f);
        Assert.InRange(Car.transform.up.x, 0.3f, 1f);
        Input.SetAxis("Horizontal", 0);
        // A touch at x 100, near the left of the 1920-wide screen the base class sets, steers
        // back, bringing up.x down from the right to between -0.1 and 0.3.
        Input.SetTouch(new Vector2(100, 500));
        Seconds(0.5f);
        Assert.InRange(Car.transform.up.x, -0.1f, 0.3f);
    }

    [Fact]
    public void Head_on_hit_costs_ten_plus_half_the_speed_and_the_car_backs_off_the_wall()
    {
        Load("Level 1");
        Place(0.3f, -20, -90);
        Car.speed = 12;
        Frames(1);
        // Head-on at speed 12: 100 minus (10 + 12 / 2) leaves 84.
        Assert.Equal(84, HP);
        Assert.Equal(0f, Car.speed);
        // Started is set by hand so the taxi drives again without a steer; a second later it has
        // moved past x 1.5, away from where it hit.
        Car.Started = true;
        Seconds(1);
        Assert.True(Car.transform.position.x > 1.5f);
    }

    [Fact]
    public void Glancing_hit_costs_two_and_scraping_slows_the_car()
    {
        Load("Level 1");
        Place(0.3f, -20, 0);
        Car.speed = 12;
        Frames(1);
        // Same spot but facing 0, a glance: 100 - 2 = 98, and one frame of scraping takes speed
        // from 12 to 11.
        Assert.Equal(98, HP);
        Assert.Equal(11f, Car.speed);
    }

    [Fact]
    public void Damage_sprites_follow_hp_bands()
    {
        Load("Level 1");
        // Pairs are applied in order, and the expected sprite depends on the hp before. 65 after
        // 30 keeps sprite 2, and 40 after 90 keeps sprite 0, so the bands do not follow hp alone.
        foreach (var (hp, sprite) in new[] { (60, 1), (30, 2), (65, 2), (40, 2), (90, 0), (40, 0), (50, 1) })
        {
            HP = hp;
            Frames(1);
            Assert.Same(Car.DmgSprites[sprite], Car.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal("Car: " + hp + "%", Text("HPText"));
        }
    }

    [Fact]
    public void Arrow_points_at_the_target_from_two_units_away()
    {
        Load("Level 1");
        Seconds(1);
        Vector3 toTarget = (Car.Target.transform.position - Car.transform.position).normalized;
        Transform arrow = Car.IndicArrow.transform;
        Assert.True(arrow.gameObject.activeSelf);
        // The arrow sits 2 units from the car along the unit vector to the target, and its local x
        // axis points at the target within 0.05.
        Assert.Equal(Car.transform.position + toTarget * 2, arrow.position);
        Assert.True(Vector2.Distance(arrow.rotation * new Vector3(1, 0), toTarget) < 0.05f);
        // Without a target the arrow is hidden on the next frame.
        Car.SetTarget(null);
        Frames(1);
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void No_hp_left_wrecks_the_car_and_ends_the_time()
    {
        Load("Level 1");
        // Two frames after hp reaches 0 the car is shown as parts, its sprite and audio are off
        // and the timer reads 0.
        HP = 0;
        Frames(2);
        Assert.True(Car.CarParts.activeSelf);
        Assert.False(Car.GetComponent<SpriteRenderer>().enabled);
        Assert.False(Car.audio.enabled);
        Assert.Equal(0f, TimerController.instance.timeinMS);
    }

    [Fact]
    public void A_fare_is_picked_up_named_and_dropped_off_for_the_fare()
    {
        Load("Level 1");
        Frames(1);
        GameObject pedestrian = Car.Target;
        // The first fare stands at the position of one of City's transforms.
        Assert.Contains(pedestrian.transform.position, Find("City").GetComponentsInChildren<Transform>().Select(t => t.position));
        // Two units to its left, facing north; 10 frames are enough for the pickup.
        Place(pedestrian.transform.position.x - 2, pedestrian.transform.position.y, 0);
        Frames(10);
        Assert.False(pedestrian);
        Assert.StartsWith("PassengerSilhouettes_", Get<SpriteRenderer>("Passenger").sprite.name);
        Assert.Null(Car.Target);
        GameObject destination = GameObject.Find("Destination(Clone)");
        Seconds(1);
        // After a second, the passenger's speech names the destination's area in capitals, with a
        // space on each side.
        Assert.Contains(" " + LevelParser.instance.GetLocation(destination.transform).ToUpper() + " ", Get<UnityEngine.UI.Text>("Speech").text);
        Seconds(6);
        // Only after 6 more seconds is the destination the target.
        Assert.Same(destination, Car.Target);

        Place(destination.transform.position.x - 2, destination.transform.position.y, 0);
        Frames(10);
        Assert.False(destination);
        Assert.Null(Get<SpriteRenderer>("Passenger").sprite);
        // One fare pays 50: cash and the saved Money are both 50, the saved Peds count is 1, and
        // the next pedestrian becomes the target.
        Assert.Equal((50, 50, 1), (CashManager.instance.CurrentCash, PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Peds")));
        Assert.Equal("+50$", Text("Cashtext"));
        Assert.True(Get<Animator>("Cashtext").GetBool("CashGet"));
        Assert.Equal("Pedestrian(Clone)", Car.Target.name);
    }

    [Fact]
    public void A_drop_off_while_the_passenger_talks_keeps_the_next_pedestrian_as_the_target()
    {
        Load("Level 1");
        Frames(1);
        Place(Car.Target.transform.position.x - 2, Car.Target.transform.position.y, 0);
        Frames(10);
        GameObject destination = GameObject.Find("Destination(Clone)");
        // Reaching the destination within 2 seconds, before it has become the target, still drops
        // the fare off.
        Place(destination.transform.position.x - 2, destination.transform.position.y, 0);
        Seconds(2);
        Assert.False(destination);
        Seconds(6);
        // When the passenger's delay runs out, the target is the new pedestrian, not the used-up
        // destination.
        Assert.Equal("Pedestrian(Clone)", Car.Target.name);
    }

    [Fact]
    public void Location_shows_the_area_the_car_is_in()
    {
        Load("Level 1");
        Seconds(0.2f);
        // The car starts in North. At (100, -80) it is outside every area and the text is empty.
        Assert.Equal("North", Text("Location"));
        Place(80, -80, 0);
        Seconds(0.2f);
        Assert.Equal("SouthEast", Text("Location"));
        Place(100, -80, 0);
        Seconds(0.2f);
        Assert.Equal(string.Empty, Text("Location"));
    }

    [Fact]
    public void Street_objects_count_the_first_hit_cost_hp_throw_gunk_and_get_pushed()
    {
        Load("Level 1");
        GameObject can = Find("TrashCans");
        // Driving into the trash can: the first hit saves a count of 1, costs 2 hp, swaps the
        // can's sprite to the hit one, throws 1 to 5 gunk clones, sets the can moving and sets the
        // driver animator's Hit.
        Place(48, -31.5f, 0);
        Frames(1);
        Assert.Equal((1, 98, "TrashCans_Hit"), (PlayerPrefs.GetInt("TrashCans"), HP, can.GetComponent<SpriteRenderer>().sprite.name));
        Assert.InRange(Count("Gunk(Clone)"), 1, 5);
        Assert.NotEqual(Vector2.zero, can.rigidbody2D.velocity);
        Assert.True(Get<Animator>("TaxiDriver").GetBool("Hit"));

        Place(48, -20, 0);
        Frames(1);
        // Leaving and coming back hits the same can again, but neither the count nor hp changes:
        // only the first hit counts.
        Place(48, -31.5f, 0);
        Frames(1);
        Assert.Equal((1, 98), (PlayerPrefs.GetInt("TrashCans"), HP));
    }

    [Fact]
    public void Gunk_stops_on_anything_but_the_car_and_other_gunk()
    {
        Load("Level 1");
        GameObject gunk = (GameObject)Object.Instantiate(Get<Hittable>("TrashCans").Gunk[0], new Vector3(20, -20), Quaternion.identity);
        // A second gunk copy at the same spot overlaps the first, and the first keeps its velocity
        // of (0, 1) through it.
        Object.Instantiate(gunk, new Vector3(20, -20), Quaternion.identity);
        gunk.rigidbody2D.velocity = new Vector2(0, 1);
        Frames(2);
        Assert.Equal(new Vector2(0, 1), gunk.rigidbody2D.velocity);
        gunk.transform.position = new Vector3(0, -20);
        Frames(1);
        // Moved to (0, -20), it touches something other than the car or gunk and stops dead.
        Assert.Equal(Vector2.zero, gunk.rigidbody2D.velocity);
    }

    [Fact]
    public void Driver_frames_and_smoke_follow_hp_and_sparks_show_above_max_speed()
    {
        Load("Level 1");
        DriverSkin driver = Get<DriverSkin>("TaxiDriver");
        HP = 60;
        Frames(1);
        // At hp 60 the driver uses the 75 sheet and shows its first sprite, and the first smoke
        // emitter runs. At 40 it is the 50 sheet and the second emitter.
        Assert.Equal("TaxiDriver75", driver.SpriteSheetName);
        Assert.Same(Resources.LoadAll<Sprite>("TaxiDriver75")[0], driver.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Car.SmokeEmitters[0].GetComponent<SpriteParticleSystem>().emitting);
        HP = 40;
        Frames(1);
        Assert.Equal("TaxiDriver50", driver.SpriteSheetName);
        Assert.True(Car.SmokeEmitters[1].GetComponent<SpriteParticleSystem>().emitting);

        Place(20, -20, 0);
        // Speed 20 is over the maximum, so the sparks start.
        Car.speed = 20;
        Frames(1);
        Assert.True(Car.ElectricityEmitters[0].emitting);
    }

    [Fact]
    public void Particles_live_their_lifespan_fading_growing_and_turned()
    {
        Load("Level 1");
        SpriteParticleSystem smoke = Car.SmokeEmitters[0].GetComponent<SpriteParticleSystem>();
        HP = 60;
        Seconds(0.2f);
        SpriteParticle particle = smoke.GetComponentInChildren<SpriteParticle>();
        // After 0.2 seconds of smoke, the particle found has grown past scale 1, faded only a
        // little and is moving; a second later it is gone.
        Assert.True(particle.transform.localScale.x > 1);
        Assert.InRange(particle.GetComponent<SpriteRenderer>().color.a, 0.85f, 1f);
        Assert.NotEqual(Vector2.zero, particle.rigidbody2D.velocity);
        Seconds(1);
        Assert.False(particle);

        SpriteParticleSystem sparks = Car.ElectricityEmitters[0];
        sparks.Emit();
        Seconds(0.7f);
        Assert.False(sparks.emitting);
        // One Emit stops emitting within 0.7 seconds and leaves 6 spark particles alive.
        Assert.Equal(6, sparks.GetComponentsInChildren<SpriteParticle>().Length);
    }

    [Fact]
    public void Repair_pays_fifty_for_twenty_five_hp_only_when_it_may()
    {
        Load("Level 1");
        HP = 60;
        Frames(1);
        RepairButton repair = Get<RepairButton>("RepairButton");
        // Each row is cash, hp, time left and whether a repair is expected. Too little cash, hp
        // above 75 and no time each refuse it, while 100 cash at hp 75 pays 50 and brings hp to
        // 100.
        foreach (var (cash, hp, time, repaired) in new[] { (50, 60, 100f, false), (100, 76, 100f, false), (100, 60, 0f, false), (100, 75, 100f, true) })
        {
            CashManager.instance.CurrentCash = cash;
            HP = hp;
            TimerController.instance.timeinMS = time;
            repair.RepairCarForMoney();
            Assert.Equal(repaired ? (50, 100) : (cash, hp), (CashManager.instance.CurrentCash, HP));
        }
        Frames(1);
        Assert.Equal("-50$", Text("Cashtext"));
        Assert.Equal(50, PlayerPrefs.GetInt("Money"));
        // At hp 100 the smoke that hp 60 started has stopped.
        Assert.False(Car.SmokeEmitters[0].GetComponent<SpriteParticleSystem>().emitting);

        Input.ConnectJoystick("Controller (XBOX 360 For Windows)");
        CashManager.instance.CurrentCash = 100;
        HP = 50;
        // With the named controller connected, Fire3 repairs too: 50 hp plus 25 gives 75.
        Input.Press("Fire3");
        Frames(1);
        Assert.Equal(75, HP);
    }

    [Fact]
    public void Pause_menu_nearly_stops_time_and_retries_or_leaves()
    {
        Load("Level 2");
        // Loading Level 2 records it as unlocked.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        Input.Press("Escape");
        Frames(1);
        Assert.True(Find("PauseMenu").activeSelf);
        // The pause menu leaves time at 0.001, nearly stopped. PauseButton restores 1 and sets the
        // menu's Disabled, and half a second later the menu is gone.
        Assert.Equal(0.001f, Time.timeScale);
        Program.Click("PauseButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<Animator>("PauseMenu").GetBool("Disabled"));
        Seconds(0.5f);
        Assert.Null(Find("PauseMenu"));

        Input.Press("Escape");
        Frames(1);
        GameObject taxi = Find("Taxi");
        Program.Click("PauseRetryButton");
        Assert.Equal(1f, Time.timeScale);
        Seconds(3.1f);
        Assert.Equal("Level 2", Application.loadedLevelName);
        // Retry reloads the level after about 3 seconds: the old taxi is destroyed and a new one
        // is found.
        Assert.False(taxi);
        Assert.True(Find("Taxi"));

        Input.Press("Escape");
        Frames(1);
        Program.Click("PauseMainMenuButton");
        Seconds(2.6f);
        Assert.Equal("Mainmenu", Application.loadedLevelName);
    }

    // Level 1 (goal 100) after a best of 40$ and a C runs out of time; the results fill in.
    static void EndLevel(int cash, int cans, int mailboxes)
    {
        PlayerPrefs.SetInt("Level 1HS", 40);
        PlayerPrefs.SetString("Level 1BestGrade", "C");
        Load("Level 1");
        PlayerPrefs.SetInt("TrashCans", cans);
        PlayerPrefs.SetInt("Mailboxes", mailboxes);
        CashManager.instance.CurrentCash = cash;
        PlayerPrefs.SetInt("Money", cash);
        // No time left ends the level; 4.5 seconds (225 frames) lets the results screen fill in.
        TimerController.instance.timeinMS = 0;
        Seconds(4.5f);
    }

    [Fact]
    public void Time_up_with_the_goal_met_promotes_grades_unlocks_and_keeps_the_best()
    {
        EndLevel(100, 1, 0);
        Assert.Equal(("100$", "0", "1", "0", "A", "PROMOTED"), (Get<UnityEngine.UI.Text>("MoneyValue").text, Get<UnityEngine.UI.Text>("PedValue").text,
            Get<UnityEngine.UI.Text>("TrashCanValue").text, Get<UnityEngine.UI.Text>("MailboxValue").text, Get<UnityEngine.UI.Text>("GradeLetter").text,
            Get<UnityEngine.UI.Text>("PromotionText").text));
        // Level 2 unlocks, the best of 40 rises to 100 and the best grade goes from C to A. The
        // score report is found in the captured console output.
        Assert.Equal((2, 100, "A"), (PlayerPrefs.GetInt("UnlockedLevels"), PlayerPrefs.GetInt("Level 1HS"), PlayerPrefs.GetString("Level 1BestGrade")));
        Assert.Contains("ReportScore 100 to Level 1", log.ToString());
        Assert.True(Find("NextLevelButton").activeSelf);
        Assert.True(Get<Animator>("WinLose").GetBool("Ended"));

        Program.Click("NextLevelButton");
        Seconds(2.6f);
        Assert.Equal("Level 2", Application.loadedLevelName);
        Load("Level 3");
        // From Level 3 the same next-level call goes to the main menu.
        TimerController.instance.NextLevelPressed();
        Seconds(2.6f);
        Assert.Equal("Mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void Time_up_short_of_the_goal_fires_with_an_f_and_no_next_level()
    {
        EndLevel(99, 0, 0);
        Assert.Equal(("F", "FIRED"), (Get<UnityEngine.UI.Text>("GradeLetter").text, Get<UnityEngine.UI.Text>("PromotionText").text));
        Assert.Null(Find("NextLevelButton"));
        // 99 misses the goal of 100, so nothing unlocks and Level 1 Fgotten counts 1. Yet the best
        // of 40 still rises to 99, while the best grade stays C.
        Assert.Equal((1, 1, 99, "C"), (PlayerPrefs.GetInt("UnlockedLevels"), PlayerPrefs.GetInt("Level 1 Fgotten"), PlayerPrefs.GetInt("Level 1HS"), PlayerPrefs.GetString("Level 1BestGrade")));

        Program.Click("RetryButton");
        Seconds(2.6f);
        Frames(2);
        // Retry reloads Level 1, and the saved GradeLetter is empty again.
        Assert.Equal(("Level 1", string.Empty), (Application.loadedLevelName, PlayerPrefs.GetString("GradeLetter")));
        TimerController.instance.MainMenuPressed();
        Seconds(2.6f);
        Assert.Equal("Mainmenu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(2, 0, "A")]
    [InlineData(1, 2, "B")]
    [InlineData(5, 0, "C")]
    [InlineData(9, 1, "D")]
    [InlineData(0, 15, "E")]
    [InlineData(10, 10, "E")]
    public void Grade_goes_by_trash_cans_and_mailboxes_hit(int cans, int mailboxes, string grade)
    {
        // With cash 200 the goal is met. The rows' cans plus mailboxes come to 2, 3, 5, 10, 15 and
        // 20, grading from A down to E, with both 15 and 20 giving E.
        EndLevel(200, cans, mailboxes);
        Assert.Equal(grade, PlayerPrefs.GetString("GradeLetter"));
    }
}
