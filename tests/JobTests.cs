/*
 * Plays the game end to end, one test per job. Each test builds a fresh Game, which restarts the
 * host and runs text commands such as click, touch, wait, call, press, trigger, collide and show
 * in order. It then checks what they printed, or reads objects through Host.Find and
 * Engine.Objects and static state such as Time.timeScale. Game.Menu and Game.Match add the
 * prefixes that reach the menu and then the match, so the timings below sit on top of Match's 0.22
 * s wait after NewGame.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test per job of the game, played from scene 0 as a user plays it.
/// </summary>
public class JobTests
{
    [Fact]
    public void IntroLoadsTheMenuOnClickTapOrTheClipsEnd()
    {
        // A click shows the loading screen at once, but the menu scene appears only after a
        // further 0.02 s, because a load ends on a later frame.
        var game = new Game("click 5 5");
        Assert.Contains("active=True", game.Show("Loading Screen"));
        Assert.Contains("scene: S_Menu", game.Play("wait 0.02"));
        Assert.Contains("scene: S_Menu", new Game("touch Began 5 5", "wait 0.02").Output);
        // With no input the clip's end loads the menu: nothing by 4.9 s, loaded by 5.1 s, so the
        // clip ends between the two.
        game = new Game("wait 4.9");
        Assert.DoesNotContain("S_Menu", game.Output);
        Assert.Contains("scene: S_Menu", game.Play("wait 0.2"));
        // A finger held for several steps, or a click as the clip ends, loads the menu once.
        Assert.Single(Regex.Matches(new Game("touch Began 5 5", "wait 0.1").Output, "scene: S_Menu"));
        // The 4.98 s wait puts the click just before the clip ends, so both the click and the
        // clip's end try to load the menu within 0.1 s.
        Assert.Single(Regex.Matches(new Game("wait 4.98", "click 5 5", "wait 0.1").Output, "scene: S_Menu"));
    }

    [Fact]
    public void MusicStartsOnceAndItsDryLevelFollowsTheScene()
    {
        // Dry Level is read from the Music object's printed parameters: -1 in the intro and the
        // menu, and -0.20 after 3.5 s of the match. The separate Dry Level object is gone 1.1 s
        // into the intro and absent in the match.
        var game = new Game("wait 0.1");
        Assert.Contains("Dry Level: -1}", game.Show("Music"));
        Assert.Contains("no object Dry Level", game.Play("wait 1", "show \"Dry Level\""));
        game.Play("click 1 1", "wait 1");
        Assert.Contains("Dry Level: -1}", game.Show("Music"));
        game.Play("call Menu NewGame 2", "wait 3.5");
        Assert.Matches("Dry Level: -0.20", game.Show("Music"));
        Assert.Contains("no object Dry Level", game.Show("Dry Level"));
        // The Music event must play once across all three scenes, so a scene load must not start
        // it again.
        Assert.Single(Regex.Matches(game.Output, "fmod: play event:/Music"));
    }

    [Fact]
    public void ProvaLogsTheLargestProduct()
    {
        // The largest product must be logged within the intro's first 0.02 s.
        Assert.Contains("La moltiplicazione più grande e': 20", new Game("wait 0.02").Output);
    }

    [Fact]
    public void MenuHeadTurnsByDragOrFingerAndDropsTheTutorialFacingForward()
    {
        // One drag of 5 sets the yaw to 130 and leaves the tutorial shown; a second drag removes
        // it.
        var game = Game.Menu("drag Head 5");
        Assert.Contains("eulerAngles = (0.00, 130.00, 0.00)", game.Show("Head"));
        Assert.Contains("active=True", game.Show("Tutorial"));
        game.Play("drag Head 5");
        Assert.Contains("no object Tutorial", game.Show("Tutorial"));
        // A finger moved 500 px from where it began turns the head to 80.
        game = Game.Menu("touch Began 0 0", "touch Moved 500 0");
        Assert.Contains("eulerAngles = (0.00, 80.00, 0.00)", game.Show("Head"));
        // After ThrowBall, the same drag and finger leave the yaw at 180, so turning is locked
        // while the menu ball is out; the rules test expects canRotate back to True after
        // RePositionBall.
        game = Game.Menu("call \"Menu Ball\" ThrowBall", "drag Head 5", "touch Began 0 0", "touch Moved 500 0");
        Assert.Contains("eulerAngles = (0.00, 180.00, 0.00)", game.Show("Head"));
    }

    [Fact]
    public void RulesThrowTheMenuBallAndPutItBack()
    {
        // Half a second after the throw, the ball is kinematic and the Rules In timeline is
        // playing.
        var game = Game.Menu("call \"Menu Ball\" ThrowBall", "wait 0.5");
        Assert.Contains("isKinematic = True", game.Show("Menu Ball"));
        Assert.Contains("playing = True", game.Show("Rules In"));
        // About 2.1 s after the throw, the ball rests within 0.1 of (0, 3, 3) and is no longer
        // kinematic.
        game.Play("wait 1.6");
        Assert.True(Vector3.Distance(new Vector3(0, 3, 3), Host.Find("Menu Ball").transform.position) < 0.1f);
        Assert.Contains("isKinematic = False", game.Show("Menu Ball"));
        // RePositionBall puts the ball back at (0, 1, -2), makes it kinematic, plays Rules Out and
        // lets the head rotate again.
        game.Play("call \"Menu Ball\" RePositionBall");
        Assert.Contains("position=(0.00, 1.00, -2.00)", game.Show("Menu Ball"));
        Assert.Contains("isKinematic = True", game.Show("Menu Ball"));
        Assert.Contains("playing = True", game.Show("Rules Out"));
        Assert.Contains("canRotate = True", game.Show("Options Value"));
    }

    [Fact]
    public void CreditsHideTheMenuRunFastWithTwoFingersAndBringItBack()
    {
        var game = Game.Menu();
        // Starting the credits plays the click sound and hides the head, the menu ball and the
        // menu.
        Assert.Contains("fmod: play event:/Click", game.Play("call Credits StartCredits"));
        foreach (string hidden in new[] { "Head", "Menu Ball", "Menu" }) Assert.Contains("active=False", game.Show(hidden));
        // A two-finger touch makes the credits run at triple speed, read straight from the static
        // Time.timeScale.
        game.Play("touch Began 1 1 2", "wait 1");
        Assert.Equal(3, Time.timeScale);
        // By 3.4 s after the touch, the menu is back and time runs at normal speed again.
        game.Play("wait 2.4");
        foreach (string shown in new[] { "Head", "Menu Ball", "Menu" }) Assert.Contains("active=True", game.Show(shown));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void VolumeMovesOneLineAPressWithinZeroAndOne()
    {
        var game = Game.Menu();
        // These are the expected levels after each press. Three Up presses give 4, 5, 5 and six
        // Down presses give 4 down to 0 and then 0, so the level starts at 3 and is held within 0
        // to 5.
        int[] lines = { 4, 5, 5, 4, 3, 2, 1, 0, 0 };
        for (int i = 0; i < lines.Length; i++)
        {
            Assert.DoesNotContain("Exception", game.Play(i < 3 ? "press \"Music Up\"" : "press \"Music Down\""));
            Assert.Equal(lines[i], game.Value("Options Value", "volumeMusicLine = "));
            // Each level L shows as volume L / 5, both in the options and on the Music VCA; for
            // example, 4 gives 0.8, compared to three decimals.
            Assert.Equal(lines[i] / 5f, game.Value("Options Value", "volumeMusic = "), 3);
            Assert.Equal(lines[i] / 5f, game.Value("Music Manager", "vca:/Music "), 3);
            // Lit lines are counted among the Line objects two levels under Music Manager whose
            // material is Volume On. Level L lights L + 1 of them, so even level 0 shows one.
            int lit = Engine.Objects().Count(g => g.name == "Line" && g.transform.parent.parent.name == "Music Manager"
                && g.GetComponent<MeshRenderer>().material.name == "Volume On");
            Assert.Equal(lines[i] + 1, lit);
        }
    }

    [Fact]
    public void LanguageFollowsTheDropdown()
    {
        // Dropdown index 1 selects the it locale and index 0 the en locale, as seen in both
        // Options Value and LocalizationSettings.
        var game = Game.Menu("wait 0.02", "select Language 1");
        Assert.Contains("language = 1", game.Show("Options Value"));
        Assert.Equal("it", UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.code);
        game.Play("select Language 0");
        Assert.Equal("en", UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.code);
    }

    [Fact]
    public void NewGameShowsTheLoadingScreenAndLoadsTheMatch()
    {
        var game = Game.Menu();
        // NewGame plays the click and shows the loading screen with a full bar; the match scene
        // S_Fresnel loads 0.02 s later.
        Assert.Contains("fmod: play event:/Click", game.Play("call Menu NewGame 2"));
        Assert.Contains("active=True", game.Show("Loading Screen"));
        Assert.Contains("fillAmount = 1", game.Show("Loading Bar"));
        Assert.Contains("scene: S_Fresnel", game.Play("wait 0.02"));
    }

    [Fact]
    public void BallAppearsDribblingInThePlayersHand()
    {
        // After 1 s, the spawned ball is a child of Player. It sits at most 0.5 above the spawner
        // and within 1e-3 of it across x and z together, is barely dissolved, and two bounces have
        // been heard.
        var game = Game.Match("wait 1");
        GameObject ball = Host.Find("Ball(Clone)");
        Vector3 lift = ball.transform.position - Host.Find("Basketball Spawner").transform.position;
        Assert.Equal("Player", ball.transform.parent.name);
        Assert.InRange(lift.y, 0, 0.5f);
        Assert.True(Mathf.Abs(lift.x) + Mathf.Abs(lift.z) < 1e-3f);
        Assert.True(game.Value("Ball Dissolve", "_Fade: ") < 0.05f);
        Assert.Equal(2, Regex.Matches(game.Output, "event:/Bounce").Count);
        // The camera group follows only the ball, and dribbling is the only bool set on the
        // player's animator.
        Assert.Contains("m_Targets = [Ball(Clone)]", game.Show("Target Group"));
        Assert.Contains("bools = {isDribbling: True, isScoring: False, hasScored: False, hasNotScored: False}", game.Show("Player"));
    }

    [Fact]
    public void SwipeShootsTheBallWhichDissolvesThreeSecondsLater()
    {
        // Game.Shot is a 500-pixel vertical swipe over 0.24 s. Just 0.02 s after the release, Shot
        // In and the scoring bool are on, and the ball is no longer kinematic and moves faster
        // than 100.
        var game = Game.Match(Game.Shot, "wait 0.02");
        GameObject ball = Host.Find("Ball(Clone)");
        Assert.Contains("playing = True", game.Show("Shot In"));
        Assert.Contains("isScoring: True", game.Show("Player"));
        Assert.Contains("isKinematic = False", game.Show("Ball(Clone)"));
        Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude > 100);
        // At 3.02 s after the release, Shot Out plays and the dissolve sound is heard, matching
        // the 3 s in Game.NextBall.
        game.Play("wait 3");
        Assert.Contains("playing = True", game.Show("Shot Out"));
        Assert.Contains("event:/DissolveOut", game.Output);
        // At 4.22 s, past the 1 s fade, the old ball converts to false as a destroyed object does,
        // and a new Ball(Clone) exists.
        game.Play("wait 1.2");
        Assert.False(ball);
        Assert.True(Host.Find("Ball(Clone)"));
    }

    [Fact]
    public void PerfectBasketCheersShowsTheTextAndFollowsThePlayer()
    {
        // A shot, then the upper and lower hoop triggers in that order, with no rim or backboard
        // contact, scores 3 and one cheer. It turns on the Perfect effects and a wind density of
        // 2.5, and adds Player to the camera group.
        var game = Game.Match(Game.Shot, Game.Basket, "wait 0.1");
        Assert.Contains("PlayerPrefs.PlayerScore = 3", game.Show("prefs"));
        Assert.Single(Regex.Matches(game.Output, "event:/Cheer"));
        Assert.Contains("active=True", game.Show("Perfect VFX"));
        Assert.Contains("active=True", game.Show("Perfect Text"));
        Assert.Contains("_Wind_Density: 2.5", game.Show("Frenetic Fresnel"));
        Assert.Contains("hasScored: True", game.Show("Player"));
        Assert.Contains("m_Targets = [Ball(Clone), Player]", game.Show("Target Group"));
    }

    [Fact]
    public void BackboardBlinksFromItsRandomSecondAndABasketOffItGainsTheBonus()
    {
        var game = Game.Match();
        // randomSecond lies between 20 and 59. Adding Match's 0.22 s, the wait of 59.6 -
        // randomSecond puts the first check about 0.18 s before the 60 s clock shows randomSecond
        // left, and the second about 0.12 s after, so blinking starts there. For example,
        // randomSecond 30 gives waits of 29.6 and then 0.3.
        float second = game.Value("Backboard Bonus", "randomSecond = ");
        Assert.InRange(second, 20, 59);
        game.Play($"wait {59.6f - second}");
        Assert.Contains("isBackboardBlinking = False", game.Show("Score Bonus"));
        game.Play("wait 0.3");
        Assert.Contains("isBackboardBlinking = True", game.Show("Score Bonus"));
        // Thirteen samples 0.02 s apart must see the light both on and off, so it blinks within
        // 0.26 s.
        Assert.Equal(2, Enumerable.Range(0, 13).Select(_ => game.Play("wait 0.02", "show \"Backboard Light\"").Contains("active=True")).Distinct().Count());
        // A basket after hitting the blinking backboard scores 6 rather than 3, and ends both the
        // blinking and the light.
        game.Play(Game.Shot, "collide \"Ball(Clone)\" Backboard", Game.Basket, "wait 0.2");
        Assert.Contains("PlayerPrefs.PlayerScore = 6", game.Show("prefs"));
        Assert.Contains("isBackboardBlinking = False", game.Show("Score Bonus"));
        Assert.Contains("active=False", game.Show("Backboard Light"));
    }

    [Fact]
    public void FireBarFillsSetsTheBallOnFireDoublesAndBurnsOut()
    {
        // The fire bar gains 1/3 for a clean basket and 1/6 for one off the rim, going from 1/3 to
        // 0.5. Two more clean baskets add 2/3 and fill it, which sets the ball on fire.
        var game = Game.Match(Game.Shot, Game.Basket, "wait 0.02");
        Assert.Equal(1 / 3f, game.Value("Fire Fill", "fillAmount = "), 3);
        game.Play(Game.NextBall, Game.Shot, "collide \"Ball(Clone)\" \"Hoop Ring\"", Game.Basket, "wait 0.02");
        Assert.Equal(0.5f, game.Value("Fire Fill", "fillAmount = "), 3);
        game.Play(Game.NextBall, Game.Shot, Game.Basket, Game.NextBall, Game.Shot, Game.Basket, "wait 0.04");
        Assert.Contains("active=True", game.Show("Fire"));
        Assert.Contains("_Intensity: 4", game.Show("Ball Glow"));
        // The fifth basket, made on fire, brings the score to 17 = 3 + 2 + 3 + 3 + 6, which fits a
        // rim basket worth 2 and a doubled 3.
        game.Play(Game.NextBall, Game.Shot, Game.Basket);
        Assert.Contains("PlayerPrefs.PlayerScore = 17", game.Show("prefs"));
        // Within 6 s the fire burns out: the bonus flag resets, the glow intensity goes from 4
        // back to 1.5, and the Fire object is hidden.
        game.Play("wait 6");
        Assert.Contains("isBallOnFire = False", game.Show("Score Bonus"));
        Assert.Contains("_Intensity: 1.5", game.Show("Ball Glow"));
        Assert.Contains("active=False", game.Show("Fire"));
    }

    [Fact]
    public void RivalThrowsEverySixSecondsAndScores()
    {
        // Counting Match's 0.22 s, the NPC is not yet shooting at 5.82 s but is by 6.12 s, the
        // first of its six-second throws.
        var game = Game.Match("wait 5.6");
        Assert.Contains("isScoring: False", game.Show("NPC"));
        game.Play("wait 0.3");
        Assert.Contains("isScoring: True", game.Show("NPC"));
        GameObject ball = Host.Find("NPC Ball(Clone)");
        game.Play("wait 1");
        // One second later its ball is within 0.2 of one of two points, at x = -0.3 or 0.3, height
        // 3.5 and z 9.5.
        Assert.True(new[] { -0.3f, 0.3f }.Min(x => Vector3.Distance(new Vector3(x, 3.5f, 9.5f), ball.transform.position)) < 0.2f);
        // The NPC's basket adds 3 to NPCScore; 3 s later that ball is gone and a new one exists.
        game.Play("trigger \"NPC Ball(Clone)\" \"Upper Hoop\"", "trigger \"NPC Ball(Clone)\" \"Lower Hoop\"");
        Assert.Contains("PlayerPrefs.NPCScore = 3", game.Show("prefs"));
        game.Play("wait 3");
        Assert.False(ball);
        Assert.True(Host.Find("NPC Ball(Clone)"));
    }

    [Fact]
    public void TimerCountsDownHonksAndEndsTheMatch()
    {
        var game = Game.Match();
        Assert.Contains("text = 01 : 00", game.Show("Timer Text"));
        // Counting Match's 0.22 s, 29.92 s in leaves 30.08 s, and the screen shows 00 : 31, so
        // part seconds round up.
        Assert.Contains("text = 00 : 31", game.Play("wait 29.7", "show \"Timer Text Screen\""));
        // There is no honk by 49.72 s. Over the next 10.5 s, to about 60.2 s, there is one honk
        // for each of the last ten seconds, then Game Over, and 2 s later the S_GameOver scene,
        // with no exception logged.
        Assert.DoesNotContain("Honk", game.Play("wait 19.8"));
        Assert.Equal(10, Regex.Matches(game.Play("wait 10.5"), "event:/Honk").Count);
        Assert.Contains("Game Over", game.Output);
        Assert.Contains("scene: S_GameOver", game.Play("wait 2"));
        Assert.DoesNotContain("Exception", game.Output);
    }

    [Fact]
    public void PlayerAndRivalChangeSpotsAtFortyAndTwentySecondsLeft()
    {
        // At 19.92 s the player is still at its first spot. At 20.12 s, with 40 s left, player and
        // NPC have changed spots and the player faces (0.42, 0.32, 0.85); at 40.12 s, with 20 s
        // left, they move again.
        var game = Game.Match("wait 19.7");
        Assert.Contains("position=(4.00, 0.00, 2.00)", game.Show("Player"));
        game.Play("wait 0.2");
        Assert.Contains("position=(-4.00, 0.00, 2.00)", game.Show("Player"));
        Assert.Contains("position=(4.00, 0.00, 2.00)", game.Show("NPC"));
        Assert.Contains("forward = (0.42, 0.32, 0.85)", game.Show("Player"));
        game.Play("wait 20");
        Assert.Contains("position=(0.00, 0.00, 0.00)", game.Show("Player"));
        Assert.Contains("position=(-4.00, 0.00, 2.00)", game.Show("NPC"));
    }

    [Fact]
    public void ScoreTextsFollowTheMatchAndShowTheFinalAndHighScores()
    {
        // One basket each gives 3 to both sides, and the 57 s wait takes the match to about 63 s,
        // past its 60 s end and the 2 s before the game-over scene.
        var game = Game.Match(Game.Shot, Game.Basket, "wait 5.6", "trigger \"NPC Ball(Clone)\" \"Upper Hoop\"",
            "trigger \"NPC Ball(Clone)\" \"Lower Hoop\"");
        Assert.Contains("text = 3", game.Show("Score Text"));
        Assert.Contains("text = 3", game.Show("NPC Score Text"));
        game.Play("wait 57");
        Assert.Contains("text = 3", game.Show("High Score Text"));
        Assert.Contains("text = 3", game.Show("NPC Score Text"));
        // After NewGame with index 1, Score Text and High Score Text still read 3, so the scores
        // outlast the scene load.
        game.Play("call Menu NewGame 1", "wait 0.04");
        Assert.Contains("text = 3", game.Show("Score Text"));
        Assert.Contains("text = 3", game.Show("High Score Text"));
    }

    [Theory]
    [InlineData("Android", 60)]
    [InlineData("WindowsPlayer", 40)]
    [InlineData("LinuxPlayer", 50)]
    public void CameraFieldOfViewFollowsThePlatform(string platform, float fov)
    {
        // The platform is set as the first command, before the intro, menu and match are reached,
        // and the virtual camera's maximum FOV must follow it.
        var game = new Game("platform " + platform);
        game.Play("click 1 1", "wait 0.02", "call Menu NewGame 2", "wait 0.04");
        Assert.Equal(fov, game.Value("CM vcam", "m_MaximumFOV = "));
    }

    [Fact]
    public void NetTakesTheCurrentBallsAgainWhenOneIsReplaced()
    {
        // After the shot and the 4.2 s wait the first ball has been replaced. The net's first
        // sphere collider must be the very collider of the new ball, and the second that of the
        // NPC ball.
        var game = Game.Match(Game.Shot, Game.NextBall);
        var colliders = Host.Find("Net").GetComponent<Cloth>().sphereColliders;
        Assert.Same(Host.Find("Ball(Clone)").GetComponent<SphereCollider>(), colliders[0].first);
        Assert.Same(Host.Find("NPC Ball(Clone)").GetComponent<SphereCollider>(), colliders[1].first);
    }

    [Fact]
    public void TrailFollowsThePointerWhileItIsDown()
    {
        // A click at the right edge, halfway up the 1920 x 1080 screen, puts the trail at (6.16,
        // 2, 0) and enables it. Releasing disables it, and a moving finger enables it again.
        var game = Game.Match("click 1920 540");
        Assert.Contains("position=(6.16, 2.00, 0.00)", game.Show("Trail"));
        Assert.Contains("enabled = True", game.Show("Trail"));
        game.Play("release 1920 540");
        Assert.Contains("enabled = False", game.Show("Trail"));
        game.Play("touch Began 960 540", "touch Moved 960 540");
        Assert.Contains("enabled = True", game.Show("Trail"));
    }

    [Fact]
    public void PauseSlowsTheGameAndResumes()
    {
        // Pause toggles: the first call shows the pause menu and sets the time scale to 0.1, and
        // the second hides it and restores 1.
        var game = Game.Match("call Pause Pause");
        Assert.Contains("active=True", game.Show("Pause Menu"));
        Assert.Equal(0.1f, Time.timeScale);
        game.Play("call Pause Pause");
        Assert.Contains("active=False", game.Show("Pause Menu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TransitionGoesOnceItsClipHasPlayed()
    {
        // About 0.72 s into the match the transition is still shown, and by 1.12 s it is
        // destroyed.
        var game = Game.Match("wait 0.5");
        Assert.Contains("active=True", game.Show("Transition"));
        Assert.Contains("no object Transition", game.Play("wait 0.4", "show Transition"));
        // A 2 s clip goes after its 2 s, not sooner or later.
        game = Game.Match();
        // The stub Animator adds deltaTime to its time each update. With clipLength set to 2 just
        // after the load, the checks at about 1.92 s and 2.12 s fall on either side of the clip's
        // end.
        Host.Find("Transition").GetComponent<Animator>().clipLength = 2;
        Assert.Contains("active=True", game.Play("wait 1.7", "show Transition"));
        Assert.Contains("no object Transition", game.Play("wait 0.2", "show Transition"));
    }
}
