/*
 * Exercises the platform bridge and shared services: leaderboard replies turned into panels,
 * platform replies sent as messages to the tagged handler and raised as PlayJamServices.events,
 * the audio and music managers, the FPS counter and sprite buttons. The leaderboard test feeds its
 * entries through a temporary file named by the PLAYJAM_LEADERBOARD environment variable. Tests
 * subscribe to the events after Load and record what arrives, in locals or arrays.
 */
using System;
using System.IO;
using System.Linq;
using PlayJamUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The leaderboard screen, platform replies, sound and scene changes, the FPS counter, buttons.
public class PlatformTests : GameTest
{
    /// <summary>
    /// Reads one Text field from every LeaderboardInputPanel under LeaderboardList, in child order;
    /// the selector picks the field, so the same helper returns names or scores.
    /// </summary>
    static string[] Panels(Func<LeaderboardInputPanel, Text> text)
    {
        return Find("LeaderboardList").GetComponentsInChildren<LeaderboardInputPanel>().Select(p => text(p).text).ToArray();
    }

    [Fact]
    public void Leaderboard_shows_the_platforms_top_entries_as_panels()
    {
        // The entries are written in ascending score order, but the panels come out in descending
        // order with a 1-based rank, so bob with 70 becomes "1. bob".
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[{\"userPlayTag\":\"ann\",\"score\":30},{\"userPlayTag\":\"bob\",\"score\":70}]");
        Environment.SetEnvironmentVariable("PLAYJAM_LEADERBOARD", file);
        Load("Mainmenu");
        Program.Click("LoadScoresButton");
        Seconds(0.6f);
        Assert.Equal(new[] { "1. bob", "2. ann" }, Panels(p => p.PlayerNameInput));
        Assert.Equal(new[] { "70$", "30$" }, Panels(p => p.ScoreInput));
        // A second load replaces the panels instead of appending to them, so the count stays at 2.
        Program.Click("LoadScoresButton");
        Seconds(0.6f);
        Assert.Equal(2, Panels(p => p.PlayerNameInput).Length);

        Program.Click("ShowLBButton");
        Assert.Contains("ShowLeaderboardUI (all)", log.ToString());

        // After a level and back, only the new screen answers.
        Load("Level 1");
        Load("Mainmenu");
        Program.Click("LoadScoresButton");
        Seconds(0.6f);
        Assert.Equal(new[] { "1. bob", "2. ann" }, Panels(p => p.PlayerNameInput));
        Assert.DoesNotContain("Error", log.ToString());

        // An empty board clears the list and is asked for once.
        File.WriteAllText(file, "[]");
        // The counter is subscribed only now, so it counts the reply to this click alone.
        int replies = 0;
        PlayJamServices.events.OnLeaderBoardGetTop50Success += d => replies++;
        Program.Click("LoadScoresButton");
        Seconds(0.6f);
        Assert.Equal((0, 1), (Panels(p => p.PlayerNameInput).Length, replies));
    }

    [Fact]
    public void Leaderboard_failure_shows_its_message_as_a_panel()
    {
        Load("Mainmenu");
        Program.Click("LoadScoresButton");
        Seconds(0.6f);
        // The failure message goes into the PlayerName text, and no panels are created.
        Assert.Equal("No leaderboard server is reachable.", Get<Text>("PlayerName").text);
        Assert.Empty(Panels(p => p.PlayerNameInput));
    }

    [Fact]
    public void Platform_replies_are_raised_as_events_wrapped_as_their_data()
    {
        Load("Mainmenu");
        // Each subscriber writes its own slot, so one comparison checks all six events. JSON
        // bodies arrive wrapped with data, the purchase reply as its result string, range replies
        // as entries, and "pack,42" split at the comma into the name and the integer 42.
        object[] got = new object[6];
        PlayJamServices.events.OnGameLoadStateSuccess += d => got[0] = d.data.GetProperty("level").GetInt32();
        PlayJamServices.events.OnAchievementGetAllAchievementsSuccess += d => got[1] = d.data.GetArrayLength();
        PlayJamServices.events.OnInAppPurchasePurchaseItemSuccess += r => got[2] = r;
        PlayJamServices.events.OnLeaderBoardGetRangeSuccess += d => got[3] = d.GetEntries()[0].userPlayTag;
        PlayJamServices.events.OnDownloadSuccess += (d, r) => got[4] = d + r;
        PlayJamServices.events.OnDownloadProgress += (d, p) => got[5] = p;
        // The handler is found by its tag and driven with SendMessage, using the callback method
        // names.
        GameObject handler = GameObject.FindGameObjectWithTag("GamestickShit");
        handler.SendMessage("Game_LoadStateSuccess", "{\"level\":3}");
        handler.SendMessage("Achievement_GetAllAchievementsSuccess", "[1,2]");
        handler.SendMessage("InAppPurchase_PurchaseItemSuccess", "{\"result\":\"cancelled\"}");
        handler.SendMessage("LeaderBoard_GetRangeSuccess", "[{\"position\":4,\"userPlayTag\":\"cy\",\"score\":9}]");
        handler.SendMessage("OnDownloadResourceSuccess", "pack");
        handler.SendMessage("OnDownloadProgress", "pack,42");
        Assert.Equal(new object[] { 3, 2, "cancelled", "cy", "pack", 42 }, got);
    }

    [Fact]
    public void Malformed_download_progress_throws_and_raises_nothing()
    {
        Load("Mainmenu");
        bool raised = false;
        PlayJamServices.events.OnDownloadProgress += (d, p) => raised = true;
        ServiceResponseHandler handler = Get<ServiceResponseHandler>("PlayJamHandler");
        // Input with no comma fails at the index, and non-numeric parts fail to parse; both throw
        // before the event is raised.
        Assert.Throws<IndexOutOfRangeException>(() => handler.OnDownloadProgress("42"));
        Assert.Throws<FormatException>(() => handler.OnDownloadProgress("a,b"));
        Assert.False(raised);
    }

    [Fact]
    public void Only_the_first_platform_handler_survives_scene_loads()
    {
        Load("Mainmenu");
        GameObject first = Find("PlayJamHandler");
        Load("Level 1");
        Load("Mainmenu");
        // Reloading Mainmenu brings another object with the same tag, but only the first one
        // remains.
        Assert.Same(first, GameObject.FindGameObjectsWithTag("GamestickShit").Single());
    }

    [Fact]
    public void Clips_play_once_at_their_pitch_and_volume_and_mute_silences_them()
    {
        Load("Logo");
        // The clip plays on an object named after it, at the given pitch and volume, and that
        // object is gone once the clip's 0.5 s length has passed.
        AudioClip clip = new AudioClip { name = "Ding", length = 0.5f };
        AudioManagerScript.instance.PlayClip(clip, new Vector3(1, 2), 1.5f, 0.8f);
        AudioSource source = Get<AudioSource>("Ding");
        Assert.Equal((clip, 1.5f, 0.8f, true), (source.clip, source.pitch, source.volume, source.isPlaying));
        Seconds(0.5f);
        Assert.Null(Find("Ding"));

        // With MuteSFX set, the clip still gets an object, but at volume 0.
        PlayerPrefs.SetInt("MuteSFX", 1);
        AudioManagerScript.instance.PlayClip(clip, Vector3.zero, 1, 0.8f);
        Assert.Equal(0f, Get<AudioSource>("Ding").volume);
    }

    [Fact]
    public void Engine_sound_follows_speed_and_mutes()
    {
        Load("Level 1");
        AudioSource engine = PlayerCar.instance.audio;
        // At speed 14 the pitch lands between 1.3 and 1.7 and the volume is 0.5; muting takes
        // effect on the next frame without a reload.
        PlayerCar.instance.speed = 14;
        Frames(1);
        Assert.InRange(engine.pitch, 1.3f, 1.7f);
        Assert.Equal(0.5f, engine.volume);
        PlayerPrefs.SetInt("MuteSFX", 1);
        Frames(1);
        Assert.Equal(0f, engine.volume);
    }

    [Fact]
    public void Music_loops_across_scenes_and_level_changes_close_with_the_transition()
    {
        Load("Mainmenu");
        BGMusicManager music = BGMusicManager.instance;
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.Equal(("BGMusic", true, true), (source.clip.name, source.loop, source.isPlaying));
        // LevelSelected reverses the transition at once, and the scene switch happens between 2.4
        // s and 2.6 s.
        music.LevelSelected("Level 1");
        Assert.True(Get<Animator>("Transition").GetBool("Reverse"));
        Seconds(2.4f);
        Assert.Equal("Mainmenu", Application.loadedLevelName);
        Seconds(0.2f);
        Assert.Equal("Level 1", Application.loadedLevelName);
        Frames(1);
        music.LevelSelected("Mainmenu");
        Seconds(2.6f);
        Frames(1);
        // Returning to Mainmenu keeps the same music manager, and only one BGMusicManager object
        // exists.
        Assert.Same(music, BGMusicManager.instance);
        Assert.Equal(1, Count("BGMusicManager"));
    }

    [Fact]
    public void Fps_counter_shows_the_average_rate_and_screen_size()
    {
        Load("Level 1");
        Seconds(0.6f);
        GUIText fps = Get<GUIText>("FPS");
        // The text holds the average frame rate to two decimals, followed by width x height.
        Assert.Equal("50.00 FPS 1080x1920", fps.text);
        Assert.Equal(Color.blue, fps.material.color);
    }

    [Fact]
    public void Button_press_and_release_sends_its_event_to_the_root_showing_the_pressed_sprite_while_held()
    {
        Load("Mainmenu");
        Buttono button = Get<Buttono>("OptionsButton");
        SpriteRenderer sprite = button.GetComponent<SpriteRenderer>();
        Sprite normal = sprite.sprite;
        Vector3 point = button.cam.WorldToScreenPoint(button.transform.position);
        // Pressing shows the Clicked sprite but sends nothing; the event goes out on release,
        // which opens the settings popup and restores the normal sprite.
        Input.MouseDown(point);
        Frames(1);
        Assert.Same(button.Clicked, sprite.sprite);
        Assert.False(MainMenuLevelSelect.instance.SettingsPopup.activeSelf);
        Input.MouseUp();
        Frames(1);
        Assert.Same(normal, sprite.sprite);
        Assert.True(MainMenuLevelSelect.instance.SettingsPopup.activeSelf);
        // A later click or tap that hits nothing sends nothing.
        Input.MouseDown(new Vector3(1, 1));
        Frames(1);
        Input.MouseUp();
        Frames(1);
        Assert.True(MainMenuLevelSelect.instance.SettingsPopup.activeSelf);

        void Tap(Vector2 at)
        {
            Input.SetTouch(at);
            Frames(1);
            Input.LiftTouch();
            Frames(1);
        }
        // A tap on the same point closes the popup again, so touch follows the same
        // press-and-release path.
        Tap(point);
        Assert.False(MainMenuLevelSelect.instance.SettingsPopup.activeSelf);
        Tap(new Vector2(1, 1));
        Assert.False(MainMenuLevelSelect.instance.SettingsPopup.activeSelf);
    }

    [Fact]
    public void Button_repositions_by_the_screens_aspect()
    {
        Screen.SetResolution(1024, 768, false, 60);
        Load("Level 1");
        // The 80 offset is scaled by 0.75, which is 768 / 1024 at the resolution set above.
        Assert.Equal(new Vector3(48 + 80 * 0.75f, -48 + 45), Find("PauseButton").transform.position);
    }
}
