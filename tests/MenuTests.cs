/*
 * Drives the Logo and Mainmenu scenes through the GameTest harness and checks what they leave
 * behind: PlayerPrefs keys, found objects, animator flags, log text and the loaded scene name.
 * Each test seeds state first (PlayerPrefs, Local.AccountOnDevice, device model, joystick name),
 * then calls Load, then advances the clock with Frames or Seconds before asserting. Seeding has to
 * come before Load, because the scenes read that state as they start. MainMenuLevelSelect and
 * LevelSelectReticle are reached through their static instance fields once a scene is loaded.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

// The logo, the main menu's sign-in, name, worlds, level icons and controller use.
public class MenuTests : GameTest
{
    [Fact]
    public void Logo_signs_in_records_the_failure_and_bleeps_into_the_next_scene()
    {
        // With no stored failure, Logo attempts sign-in through the Play Games platform; the
        // attempt fails here, so SignInFailed is stored as 1.
        Load("Logo");
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.Equal(1, PlayerPrefs.GetInt("SignInFailed"));

        Find("Logo").SendMessage("PlaySound");
        Assert.Equal(1f, Get<AudioSource>("Bleep").volume);
        // The bleep starts the scene change: Logo is still loaded at 1.9 s and Mainmenu has
        // replaced it by 2.1 s, so the switch falls between those two times.
        Seconds(1.9f);
        Assert.Equal("Logo", Application.loadedLevelName);
        Seconds(0.2f);
        Assert.Equal("Mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void Logo_skips_sign_in_once_a_failure_is_stored()
    {
        // A stored failure wins even when an account is available, so Logo makes no attempt and
        // the local user stays unauthenticated.
        PlayerPrefs.SetInt("SignInFailed", 1);
        Local.AccountOnDevice = true;
        Load("Logo");
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void Sign_in_button_shows_while_sign_in_failed_and_signs_in_again()
    {
        PlayerPrefs.SetInt("SignInFailed", 1);
        Load("Mainmenu");
        Assert.True(Find("SignInButton").activeSelf);

        // With an account available, GPlusSignin succeeds within one frame, resets the flag to 0
        // and removes the button object rather than just hiding it.
        Local.AccountOnDevice = true;
        Find("ButtonManager").SendMessage("GPlusSignin");
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("SignInFailed"));
        Assert.Null(Find("SignInButton"));
    }

    [Fact]
    public void Name_prompt_stays_focused_until_a_name_is_stored()
    {
        Load("Mainmenu");
        // The field has focus as soon as the scene loads; SetUsername stores the name under
        // PlayerName and removes the field within one frame.
        Assert.True(Get<InputField>("NameInput").isFocused);
        Find("NameInput").SendMessage("SetUsername", "Ann");
        Frames(1);
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
        Assert.Null(Find("NameInput"));
    }

    [Fact]
    public void Name_prompt_hides_on_an_ouya_in_full_screen_720p()
    {
        // The device model is set before Load, so start-up switches to full-screen 1280x720 and
        // drops the prompt.
        SystemInfo.deviceModel = "OUYA Console";
        Load("Mainmenu");
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Null(Find("NameInput"));
    }

    [Fact]
    public void Worlds_scroll_within_the_ends_by_button_stick_and_swipe()
    {
        Load("Mainmenu");
        MainMenuLevelSelect menu = MainMenuLevelSelect.instance;
        // At world 0 ScrollLeft is clamped, so N stays 0, and the left arrow loses its sprite to
        // mark that end.
        menu.ScrollLeft();
        Frames(1);
        Assert.Equal(0, menu.N);
        Assert.Null(Get<SpriteRenderer>("ArrowLeft").sprite);

        // Holding the stick right for ten frames still advances N by only one.
        Input.SetAxis("Horizontal", 1);
        Frames(10);
        Assert.Equal(1, menu.N);
        Input.SetAxis("Horizontal", 0);
        Frames(1);
        // From 1 the first ScrollRight reaches 2 and the second is clamped, so N stays 2, the
        // right arrow is cleared and the left one returns.
        menu.ScrollRight();
        menu.ScrollRight();
        Frames(1);
        Assert.Equal(2, menu.N);
        Assert.Null(Get<SpriteRenderer>("ArrowRight").sprite);
        Assert.NotNull(Get<SpriteRenderer>("ArrowLeft").sprite);

        // A drag from x 500 to x 800 over one frame, then a lift, counts as a swipe that steps
        // back one world, from 2 to 1.
        Input.SetTouch(new Vector2(500, 300));
        Frames(1);
        Input.SetTouch(new Vector2(800, 300));
        Frames(1);
        Input.LiftTouch();
        Frames(2);
        Assert.Equal(1, menu.N);
        Seconds(2);
        // Two seconds later the menu has slid to world 1, with its x within 0.5 of 20.
        Assert.InRange(menu.transform.position.x, 19.5f, 20.5f);
    }

    [Fact]
    public void World_two_overlay_fades_in_and_out()
    {
        Load("Mainmenu");
        Material overlay = Get<SpriteRenderer>("World2Overlay").material;
        // At N 2 the overlay's _TintColor alpha is about half (0.4 to 0.6) after 0.5 s; 0.1 s
        // after going back to 1 it is again in that middle range, on its way out.
        MainMenuLevelSelect.instance.N = 2;
        Seconds(0.5f);
        Assert.InRange(overlay.GetVector("_TintColor").w, 0.4f, 0.6f);
        Seconds(1);
        MainMenuLevelSelect.instance.N = 1;
        Seconds(0.1f);
        Assert.InRange(overlay.GetVector("_TintColor").w, 0.4f, 0.6f);
    }

    [Fact]
    public void Escape_closes_the_open_popup_or_opens_the_exit_popup_and_options_toggle()
    {
        Load("Mainmenu");
        MainMenuLevelSelect menu = MainMenuLevelSelect.instance;
        // From any world but 0, one Escape press both returns to world 0 and opens the exit popup;
        // later presses close and reopen it.
        menu.N = 1;
        Input.Press("Escape");
        Frames(1);
        Assert.Equal(0, menu.N);
        Assert.True(menu.EscapePopup.activeSelf);
        Input.Press("Escape");
        Frames(1);
        Assert.False(menu.EscapePopup.activeSelf);
        Input.Press("Escape");
        Frames(1);
        Assert.True(menu.EscapePopup.activeSelf);
        Input.Press("Escape");
        Frames(1);
        Assert.False(menu.EscapePopup.activeSelf);

        // With the options popup open, Escape closes that popup and does not open the exit popup.
        menu.OpenOptionsMenu();
        Assert.True(menu.SettingsPopup.activeSelf);
        Input.Press("Escape");
        Frames(1);
        Assert.False(menu.SettingsPopup.activeSelf);
        Assert.False(menu.EscapePopup.activeSelf);

        menu.OpenWebsite("http://example.org/");
        Assert.Equal("http://example.org/", Application.openedURL);
    }

    [Theory]
    [InlineData("A", 0, "ACHIEVEMENT_ID_ALL_A_GRADES")]
    [InlineData("F", 1, "ACHIEVEMENT_ID_ALL_F_COLLECTED")]
    public void All_twenty_levels_earn_their_achievement(string grade, int f, string achievement)
    {
        // Every level from 1 to 20 must carry the grade or the F flag. The BestGrade key has no
        // space after the number, while the Fgotten key has one. Loading Mainmenu then logs
        // progress 100 for the matching achievement.
        for (int i = 1; i <= 20; i++)
        {
            PlayerPrefs.SetString("Level " + i + "BestGrade", grade);
            PlayerPrefs.SetInt("Level " + i + " Fgotten", f);
        }
        Load("Mainmenu");
        Assert.Contains("ReportProgress " + achievement + " 100", log.ToString());
    }

    [Fact]
    public void Locked_icons_open_the_locked_popup_and_open_ones_the_level_popup()
    {
        // Level 1 with a stored score and grade counts as done, so UnlockedLevels is 1, and level
        // 2 is locked and wired to OpenLockedPopup.
        PlayerPrefs.SetInt("Level 1HS", 120);
        PlayerPrefs.SetString("Level 1BestGrade", "B");
        Load("Mainmenu");
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.True(Get<Animator>("Level 2").GetBool("Locked"));
        Assert.Equal("OpenLockedPopup", Get<AnimatedButton>("Level 2").EventName);

        Program.Click("Level 2");
        Frames(1);
        Assert.Equal("You need to\n complete previous\n levels before you\n can play this one.", Text("LockedPopupText"));
        Program.Click("OkButton");
        Assert.Null(Find("LockedPopup"));

        Program.Click("Level 1");
        Frames(1);
        // The popup shows the stored score with a trailing $ and the stored grade.
        Assert.Equal(("Level 1", "120$", "B"), (Text("Title"), Text("Highscore"), Text("Grade")));
        Program.Click("LeaderboardButton");
        Assert.Contains("ShowLeaderboardUI Level 1", log.ToString());
        Program.Click("PlayButton");
        // Play waits for the closing transition, and the level is loaded by 2.6 s.
        Seconds(2.6f);
        Assert.Equal("Level 1", Application.loadedLevelName);
    }

    [Fact]
    public void Newest_unlocked_level_plays_its_unlock_animation()
    {
        // With two levels unlocked, level 2 is the newest: LatestUnlock is set by 1.25 s and
        // cleared 0.1 s later, and level 1 never gets it.
        PlayerPrefs.SetInt("UnlockedLevels", 2);
        Load("Mainmenu");
        Animator icon = Get<Animator>("Level 2");
        Assert.Equal("2", Text("Level 2 Tag"));
        Seconds(1.25f);
        Assert.True(icon.GetBool("LatestUnlock"));
        Assert.False(icon.GetBool("Locked"));
        Seconds(0.1f);
        Assert.False(icon.GetBool("LatestUnlock"));
        Assert.False(Get<Animator>("Level 1").GetBool("LatestUnlock"));
    }

    [Fact]
    public void Exit_popup_quits_on_accept_and_closes_on_dismiss()
    {
        Load("Mainmenu");
        MainMenuLevelSelect.instance.OpenEscPopup();
        Frames(1);
        Assert.Equal("Do you want to\nexit the game?", Text("ExitPopupText"));
        Program.Click("DismissButton");
        Assert.Null(Find("ExitPopup"));
        MainMenuLevelSelect.instance.OpenEscPopup();
        Program.Click("AcceptButton");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Controller_moves_the_reticle_over_the_worlds_levels_and_plays()
    {
        PlayerPrefs.SetString("LastLevelPlayed", "Level 2");
        PlayerPrefs.SetInt("UnlockedLevels", 2);
        Input.ConnectJoystick("Controller (XBOX 360 For Windows)");
        Load("Mainmenu");
        // A controller connected before Load puts the car marker at the last played level, offset
        // by (-0.25, -1.25).
        Assert.Equal(Find("Level 2").transform.position + new Vector3(-0.25f, -1.25f), Find("LastPlayedCar").transform.position);
        MainMenuLevelSelect.instance.N = 1;
        // Fire1 on world 1 selects it and places the reticle 0.25 below level 1.
        Input.Press("Fire1");
        Frames(2);
        Assert.True(MainMenuLevelSelect.instance.Selected);
        Assert.Equal(Find("Level 1").transform.position + new Vector3(0, -0.25f), Find("Reticle").transform.position);

        LevelSelectReticle reticle = LevelSelectReticle.instance;
        // Two separate up presses leave index 0 at 0, so the top is clamped; holding down for one
        // second ends on index 1, level 2, and the car's x follows the reticle.
        Input.SetAxis("Vertical", 1);
        Frames(1);
        Input.SetAxis("Vertical", 0);
        Frames(1);
        Input.SetAxis("Vertical", 1);
        Frames(1);
        Assert.Equal(0, reticle.N);
        Input.SetAxis("Vertical", 0);
        Frames(1);
        Input.SetAxis("Vertical", -1);
        Seconds(1);
        Assert.Equal(1, reticle.N);
        Assert.Equal(Find("Level 2").transform.position.x, Find("Reticle").transform.position.x, 1);
        Assert.Equal(Find("Reticle").transform.position.x, Find("LastPlayedCar").transform.position.x, 1);

        // Fire1 opens the popup for the level under the reticle, and a second Fire1 plays it by
        // reversing the transition. Fire2 then backs out one step per press: first the popup, then
        // the world selection.
        Input.Press("Fire1");
        Frames(1);
        Assert.Equal("Level 2", Get<LevelSelectPopup>("LevelPopup").LevelName);
        Input.Press("Fire1");
        Frames(1);
        Assert.True(Get<Animator>("Transition").GetBool("Reverse"));
        Input.Press("Fire2");
        Frames(1);
        Assert.Null(Find("LevelPopup"));
        Input.Press("Fire2");
        Frames(1);
        Assert.Null(reticle.Overworld);
        Assert.False(MainMenuLevelSelect.instance.Selected);
    }

    [Fact]
    public void Controller_sprite_sheet_follows_the_joystick_and_is_rechecked_every_two_seconds()
    {
        // A joystick connected before Load selects the matching sheet, and the prompt uses that
        // sheet's first sprite.
        Input.ConnectJoystick("Sony PLAYSTATION(R) 3 Controller");
        Load("Mainmenu");
        SpriteRenderer prompt = Get<SpriteRenderer>("Fire1Prompt");
        Assert.Equal("ButtonsPS", Get<ReSkinButton>("Fire1Prompt").SpriteSheetName);
        Assert.Same(Resources.LoadAll<Sprite>("Buttons/ButtonsPS")[0], prompt.sprite);

        // After Engine.Reset there is no joystick, so the prompt has no sprite. A joystick plugged
        // in later is picked up only at the next check: the name is still empty at 1.9 s and set
        // by 2.1 s.
        Engine.Reset();
        Load("Mainmenu");
        Assert.Null(Get<SpriteRenderer>("Fire1Prompt").sprite);
        Input.ConnectJoystick("OUYA Game Controller");
        Seconds(1.9f);
        Assert.Equal(string.Empty, Get<ReSkinButton>("Fire1Prompt").SpriteSheetName);
        Seconds(0.2f);
        Assert.Equal("ButtonsOuya", Get<ReSkinButton>("Fire1Prompt").SpriteSheetName);
        Assert.Same(Resources.LoadAll<Sprite>("Buttons/ButtonsOuya")[0], Get<SpriteRenderer>("Fire1Prompt").sprite);
        Assert.DoesNotContain("Error", log.ToString());
    }
}
