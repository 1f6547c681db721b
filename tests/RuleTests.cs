/*
 * Tests that drive scripted matches through Game and check the text it reports. Game.Match starts
 * a match and runs its steps: clicks, releases, waits, collisions, triggers and calls. Play
 * continues the same match, so later assertions depend on the state left by earlier steps. Show,
 * Output and Value return text that the tests search for substrings or numbers. Host.Find and
 * component reads check live scene objects directly.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Theory]
    [InlineData("platform Android", "Intro Portrait", "FitVertically")]
    [InlineData("platform WindowsPlayer", "Intro Landscape", "FitHorizontally")]
    [InlineData("platform LinuxPlayer", "Intro Landscape", "NoScaling")]
    public void IntroPicksItsClipByPlatform(string platform, string clip, string fit)
    {
        // The short wait after the platform line runs before the Intro object's state is read.
        string intro = new Game(platform, "wait 0.02").Show("Intro");
        Assert.Contains("clip = " + clip, intro);
        Assert.Contains("aspectRatio = " + fit, intro);
    }

    /// <summary>
    /// Touching the ring before the basket gives 2 and the backboard gives 3. Lower-then-upper
    /// triggers alone give 0, and an NPC ball scores into NPCScore instead.
    /// </summary>
    [Theory]
    [InlineData("collide \"Ball(Clone)\" \"Hoop Ring\"\n" + Game.Basket, "PlayerScore = 2")]
    [InlineData("collide \"Ball(Clone)\" Backboard\n" + Game.Basket, "PlayerScore = 3")]
    [InlineData("trigger \"Ball(Clone)\" \"Lower Hoop\"\ntrigger \"Ball(Clone)\" \"Upper Hoop\"", "PlayerScore = 0")]
    [InlineData("collide \"NPC Ball(Clone)\" \"Hoop Ring\"\ntrigger \"NPC Ball(Clone)\" \"Upper Hoop\"\ntrigger \"NPC Ball(Clone)\" \"Lower Hoop\"", "NPCScore = 2")]
    public void BasketsScoreByKind(string shot, string score)
    {
        Assert.Contains("PlayerPrefs." + score, Game.Match(Game.Shot, shot).Show("prefs"));
    }

    [Fact]
    public void HoopRingShakesTheCameraBriefly()
    {
        var game = Game.Match(Game.Shot, "collide \"Ball(Clone)\" \"Hoop Ring\"");
        string shaking = game.Show("CM vcam");
        Assert.Contains("m_NoiseProfile = Shake Noise", shaking);
        Assert.Contains("m_AmplitudeGain = 5", shaking);
        // After 0.12 seconds the shake has ended, and the noise profile and gain are back to their
        // resting values.
        string after = game.Play("wait 0.12", "show \"CM vcam\"");
        Assert.Contains("m_NoiseProfile = null", after);
        Assert.Contains("m_AmplitudeGain = 1", after);
    }

    [Fact]
    public void FieldFirstIsAMissAndTheNextClickDissolvesTheBall()
    {
        var game = Game.Match(Game.Shot, "collide \"Ball(Clone)\" Field");
        Assert.Contains("hasNotScored: True", game.Show("Player"));
        // The ball is captured before the click so its destruction can be checked later; a
        // destroyed UnityEngine object converts to false.
        GameObject ball = Host.Find("Ball(Clone)");
        Assert.Contains("event:/DissolveOut", game.Play("click 960 200"));
        game.Play("wait 1.1");
        Assert.False(ball);
    }

    [Fact]
    public void ShortSwipeAndASecondSwipeOfOneBallDoNothing()
    {
        // An 80-pixel swipe is too short to shoot, so the ball keeps dribbling.
        var game = Game.Match("click 960 200", "wait 0.1", "release 960 280");
        Assert.Contains("playing = False", game.Show("Shot In"));
        Assert.Contains("isDribbling: True", game.Show("Player"));
        game.Play(Game.Shot, "wait 0.02");
        Rigidbody ball = Host.Find("Ball(Clone)").GetComponent<Rigidbody>();
        Vector3 velocity = ball.velocity;
        // A second swipe of a ball already in flight prints no shot time and leaves its velocity
        // unchanged.
        Assert.DoesNotContain("time ", game.Play("click 960 200", "wait 0.24", "release 1400 700", "wait 0.02"));
        Assert.Equal(velocity, ball.velocity);
    }

    [Fact]
    public void SwipeLengthAndTimeAreClamped()
    {
        // Each swipe starts at y 0 and is released at the given pixel height after the given
        // seconds.
        string Shoot(int pixels, float seconds) => Game.Match($"click 960 0\nwait {seconds}\nrelease 960 {pixels}", "wait 0.02").Output;
        string Velocity(int pixels) => Regex.Match(Shoot(pixels, 1), "velocity magnitude (\\S+)").Groups[1].Value;
        // A one-second swipe reports a time of 0.3, and an instant one reports 0.22.
        Assert.Contains("time 0.3\n", Shoot(1000, 1));
        Assert.Contains("time 0.22\n", Shoot(1000, 0));
        // Lengths above 600 pixels give the same speed, and so do lengths below 300, while the
        // speed differs between those two limits.
        Assert.Equal(Velocity(600), Velocity(1000));
        Assert.Equal(Velocity(200), Velocity(300));
        Assert.NotEqual(Velocity(300), Velocity(600));
    }

    [Fact]
    public void FireBarDrainsFasterAfterAMiss()
    {
        // Three baskets are followed by a miss, and 2.4 seconds later the bar is empty and the
        // fire has ended.
        var game = Game.Match(Game.Shot, Game.Basket, Game.NextBall, Game.Shot, Game.Basket, Game.NextBall, Game.Shot, Game.Basket,
            Game.NextBall, Game.Shot, "collide \"Ball(Clone)\" Field", "click 960 200", "wait 2.4");
        Assert.Equal(0, game.Value("Fire Fill", "fillAmount = "));
        Assert.Contains("isBallOnFire = False", game.Show("Score Bonus"));
    }

    [Fact]
    public void GameOverWaitsForTheBallInTheAirAndKeepsOnlyABeatenHighScore()
    {
        // The shot at 59 seconds is still in the air at the limit, so Game Over waits for it to
        // land.
        var game = Game.Match("wait 59", Game.Shot, Game.Basket, "wait 1");
        Assert.DoesNotContain("Game Over", game.Output);
        game.Play("wait 3.5");
        Assert.Contains("Game Over", game.Output);
        Assert.Contains("PlayerPrefs.PlayerHighScore = 3", game.Show("prefs"));
        Assert.Contains("scene: S_Fresnel", game.Play("wait 2", "call Menu NewGame 2", "wait 0.02"));
        // A second match with no baskets leaves the high score at 3 and the score at 0.
        game.Play("wait 63");
        Assert.Contains("PlayerPrefs.PlayerHighScore = 3", game.Show("prefs"));
        Assert.Contains("PlayerPrefs.PlayerScore = 0", game.Show("prefs"));
    }

    [Fact]
    public void SpotsChangeOnlyOnceAShotIsAllowed()
    {
        // The player stays at the first spot until a shot is allowed, then moves to the mirrored
        // spot.
        var game = Game.Match("wait 19.3", Game.Shot, "wait 0.5");
        Assert.Contains("position=(4.00, 0.00, 2.00)", game.Show("Player"));
        game.Play("wait 4");
        Assert.Contains("position=(-4.00, 0.00, 2.00)", game.Show("Player"));
    }
}
