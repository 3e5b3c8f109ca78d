/*
 * Checks the in-round pieces one by one: the ship's lane dashes and sounds, forward motion, wave
 * scoring and banners, the wave and survival spawners, shields, the matter power-up, pause and
 * resume, HUD toggles and the one-handed touch layouts. Each test builds only the objects it
 * needs, often inactive templates that the spawners clone, and advances time with Host.Step or
 * Host.Run. GlobalSpeeds is created for every test because moving objects read their speed from
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoundTests : GameTest
{
    /// <summary>
    /// Built with each test instance; the forward-motion test derives its expected distance from
    /// moveForwardSpeed.
    /// </summary>
    readonly GlobalSpeeds speeds = new GameObject("GlobalSpeeds", typeof(GlobalSpeeds)).GetComponent<GlobalSpeeds>();

    static GameObject Ship()
    {
        // The audio source counts dash sounds, and the sphere collider is what a wave marker hits.
        var ship = new GameObject("Ship", typeof(AudioSource), typeof(SphereCollider));
        ship.AddComponent<MoveSideways>();
        return ship;
    }

    [Fact]
    public void TheShipDashesOneLaneAtATimeAndNeverPastAnEdge()
    {
        GameObject ship = Ship();
        var sideways = ship.GetComponent<MoveSideways>();
        float lowest = 0, highest = 0;
        // Steps 60 frames per second of simulated time (0.5 s gives 30 steps) and records the
        // furthest x on each side, so an overshoot past a lane shows up even if the ship settles
        // back.
        void Frames(float seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                Host.Step();
                lowest = System.Math.Min(lowest, ship.transform.position.x);
                highest = System.Math.Max(highest, ship.transform.position.x);
            }
        }

        Host.Step();
        sideways.TouchRight();
        Frames(0.5f);
        Assert.Equal(5f, ship.transform.position.x);
        // Already at the right edge, so this press must leave x at 5 and play no sound.
        sideways.TouchRight();
        Frames(0.5f);
        for (int i = 0; i < 3; i++)
        {
            sideways.TouchLeft();
            Frames(0.5f);
        }
        Assert.Equal(-5f, ship.transform.position.x);
        Input.PressHorizontal(1);
        Frames(0.5f);

        Assert.Equal(0f, ship.transform.position.x);
        Assert.Equal(-5f, lowest);
        Assert.Equal(5f, highest);
        // Worked count: right 0→5, left 5→0, left 0→-5 and horizontal -5→0 are the four real
        // moves; the two presses at an edge add no sound.
        Assert.Equal(4, ship.GetComponent<AudioSource>().playCount);
    }

    [Fact]
    public void DodgeSoundIsMutedWhenOffAndMoveForwardHeadsTowardMinusZ()
    {
        GSettings.instance.dodgeSoundFX = false;
        GameObject ship = Ship();
        var rock = new GameObject("Rock", typeof(MoveForward));
        rock.transform.position = new Vector3(0, 0, 100);

        Host.Run(0.5f);

        Assert.Equal(0f, ship.GetComponent<AudioSource>().volume);
        // Worked number: after 0.5 s the rock sits at 100 minus half the forward speed, compared
        // to three decimal places.
        Assert.Equal(100f - speeds.moveForwardSpeed * 0.5f, rock.transform.position.z, 3);
    }

    [Fact]
    public void AWaveMarkerReachingTheShipScoresAWave()
    {
        Ship();
        var scoring = new GameObject("GameScoring", typeof(GameScoring)).GetComponent<GameScoring>();
        Text score = Make<Text>("Score");
        // Banner is expected to build a WaveNoText label, which the marker updates along with the
        // score.
        WaveBanner banner = Banner();
        var marker = new GameObject("WaveMarker", typeof(SphereCollider), typeof(MoveForward));
        marker.transform.position = new Vector3(0, 0, 20);
        // The marker starts 20 units ahead and moves toward the ship; within a second it must hit
        // the ship, add one wave and deactivate.
        Wire<WaveMarker>(marker, "gameScoring", scoring, "scoreText", score, "waveBanner", banner);

        Host.Run(1f);

        Assert.Equal(1, scoring.gameScore);
        Assert.Equal("1", score.text);
        Assert.Equal("1", GameObject.Find("WaveNoText").GetComponent<Text>().text);
        Assert.False(marker.activeSelf);
    }

    [Fact]
    public void BannersSetTheirTextsAndColoursAndFade()
    {
        WaveBanner banner = Banner();
        var secondary = Wire<SecondaryEventBanner>(new GameObject("Secondary", typeof(RectTransform), typeof(Text), typeof(CanvasGroup)));
        Host.Step();

        banner.ShowMessage("SHIELDS");
        Host.Run(0.3f);
        Assert.Equal("SHIELDS", banner.GetComponent<Text>().text);
        Assert.Equal(1f, banner.GetComponent<CanvasGroup>().alpha, 2);
        Host.Run(1.1f);
        Assert.Equal(0f, banner.GetComponent<CanvasGroup>().alpha, 2);

        var text = secondary.GetComponent<Text>();
        var group = secondary.GetComponent<CanvasGroup>();
        secondary.ShowMessage("ONE");
        Assert.Equal(Color.white, text.color);
        // Each overload sets the colour independently; overloads given no colour fall back to
        // white.
        secondary.ShowMessage("TWO", Color.red);
        Assert.Equal(Color.red, text.color);
        secondary.ShowMessage("THREE", 2f);
        Assert.Equal(Color.white, text.color);
        secondary.ShowMessage("FOUR", 2f, Color.yellow);
        Host.Run(1f);
        Assert.Equal("FOUR", text.text);
        Assert.Equal(Color.yellow, text.color);
        // Halfway through the two-second message, the alpha is near 0.5, checked to one decimal
        // place.
        Assert.Equal(0.5f, group.alpha, 1);
        Host.Run(1.1f);
        Assert.Equal(0f, group.alpha);
    }

    /// <summary>
    /// Inactive, so it acts as a prefab: spawned copies are named with a (Clone) suffix and the
    /// template itself stays out of the round.
    /// </summary>
    static GameObject Template(string name, string tag = "Untagged")
    {
        var o = new GameObject(name, typeof(SphereCollider)) { tag = tag };
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// Tests pass 2 for shieldProbability when they need a shield row.
    /// </summary>
    WaveSurvivalSpawnSystem WaveSpawner(int shieldProbability = 201)
    {
        var spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(0, 0, 100);
        return Wire<WaveSurvivalSpawnSystem>(spawner, "asteroid", new[] { Template("Asteroid", "Asteroid") }, "shieldPowerUp", Template("Shield"),
            "bumperPowerUp", Template("Bumper"), "matterPowerUp", Template("MatterPower"), "waveMarker", Template("Marker"),
            "matterGem", Template("Gem"), "shieldProbability", shieldProbability);
    }

    [Fact]
    public void WaveModePoolsSpawnsRowsInLanesAndPausesBetweenLongerWaves()
    {
        var spawner = WaveSpawner();
        GameObject marker = Host.Objects("Marker")[0];
        Host.Step();
        // The first step fills the pools up front: 25 asteroids and 4 gems, all as clones.
        Assert.Equal(25, Host.Objects("Asteroid(Clone)").Length);
        Assert.Equal(4, Host.Objects("Gem(Clone)").Length);
        // Hidden by hand so the test can see when the spawner shows it again.
        marker.SetActive(false);

        // Up to 2.95 s only asteroid rows appear, each in lane -5, 0 or 5, and no marker yet.
        Host.Run(2.95f);
        var rocks = Host.Objects("Asteroid(Clone)").Where(a => a.activeSelf).ToArray();
        Assert.True(rocks.Length >= 3);
        Assert.All(rocks, a => Assert.Contains(a.transform.position.x, new[] { -5f, 0f, 5f }));
        Assert.False(marker.activeSelf);
        Host.Run(0.1f);
        // By 3.05 s spawning has stopped and the marker sits at the spawner's position.
        Assert.False(spawner.spawnAsteroids);
        Assert.True(marker.activeSelf);
        Assert.Equal(spawner.transform.position, marker.transform.position);

        marker.SetActive(false);
        // Spawning resumes within two seconds; the next marker must not appear before five more
        // seconds and must by 5.1.
        Host.Run(2f);
        Assert.True(spawner.spawnAsteroids);
        Host.Run(3f);
        Assert.False(marker.activeSelf);
        Host.Run(0.1f);
        Assert.True(marker.activeSelf);
    }

    [Fact]
    public void WaveSpawner_APowerUpRowLeavesItsLaneFreeOfAsteroids()
    {
        // Lanes are chosen at random, so ten fresh rounds make a lucky pass unlikely.
        for (int round = 0; round < 10; round++)
        {
            Host.Reset();
            // Host.Reset clears the scene, so each round needs its own GlobalSpeeds.
            new GameObject("GlobalSpeeds", typeof(GlobalSpeeds));
            WaveSpawner(shieldProbability: 2);
            Host.Step();
            var rocks = Host.Objects("Asteroid(Clone)").Where(a => a.activeSelf).ToArray();
            GameObject shield = GameObject.Find("Shield");
            // The first row holds one asteroid and a shield, and the two must be in different
            // lanes.
            Assert.Single(rocks);
            Assert.NotEqual(rocks[0].transform.position.x, shield.transform.position.x);
            Assert.Contains(shield.transform.position.x, new[] { -5f, 0f, 5f });
        }
    }

    [Fact]
    public void SurvivalModeSpawnsRowsInLanesAndDropsAShieldInAFreeLane()
    {
        var marker = new GameObject("Marker", typeof(MoveForward)).GetComponent<MoveForward>();
        marker.enabled = false;
        // The first wave marker starts disabled; the spawner is expected to enable it on its first
        // step.
        var spawner = Wire<SurvivalSpawnSystem>("Spawner", "asteroid", new[] { Template("Asteroid", "Asteroid") },
            "shieldPowerUp", Template("Shield"), "firstWaveMarker", marker, "shieldProbability", 2);

        Host.Step();
        Assert.Equal(25, Host.Objects("Asteroid(Clone)").Length);
        Assert.True(marker.enabled);
        var first = Host.Objects("Asteroid(Clone)").Single(a => a.activeSelf);
        GameObject shield = GameObject.Find("Shield");
        Assert.NotEqual(first.transform.position.x, shield.transform.position.x);

        Host.Run(3f);
        var rocks = Host.Objects("Asteroid(Clone)").Where(a => a.activeSelf).ToArray();
        Assert.True(rocks.Length > 3);
        // Survival lanes are -4, 0 and 4, not the wave mode's -5, 0 and 5.
        Assert.All(rocks, a => Assert.Contains(a.transform.position.x, new[] { -4f, 0f, 4f }));
    }

    ShieldPowerUp Shields(out GameObject[] layers, out Image[] indicators, out AudioSource breakSound)
    {
        // The layers are inactive templates, so the tests can see each one switch on as the level
        // climbs.
        layers = Enumerable.Range(0, 3).Select(i => Template("Layer" + i)).ToArray();
        indicators = Enumerable.Range(0, 3).Select(i => Make<Image>("Indicator" + i)).ToArray();
        breakSound = Make<AudioSource>("Break");
        return Wire<ShieldPowerUp>("Ship", "shieldDamageParticles", Make<ParticleSystem>("Damage"), "shieldIndicators", indicators,
            "shieldMat", new Material(), "shieldLayers", layers, "breakShieldSFX", breakSound);
    }

    [Fact]
    public void ShieldsClimbToThreeWithOneMaxedMessagePerClimb()
    {
        Text banner = Banner().GetComponent<Text>();
        ShieldPowerUp shields = Shields(out GameObject[] layers, out Image[] indicators, out AudioSource breakSound);
        Host.Step();

        shields.ShieldUp();
        Assert.Equal("SHIELDS", banner.text);
        shields.ShieldUp();
        shields.ShieldUp();
        // Worked sequence: the first ShieldUp shows SHIELDS, and the third reaches level 3 and
        // shows SHIELDS MAXED.
        Assert.Equal("SHIELDS MAXED", banner.text);
        Assert.All(layers, l => Assert.True(l.activeSelf));
        Assert.All(indicators, i => Assert.Equal(Color.white, i.color));
        // Cleared so that the next call can be seen to leave it alone: a fourth ShieldUp keeps
        // level 3, sets no text and counts no extra achievement.
        banner.text = "";
        shields.ShieldUp();
        Assert.Equal(3, shields.shieldLevel);
        Assert.Equal("", banner.text);
        Assert.Equal(1, AchievementTracking.instance.maxShieldsMade);

        // Losing a level drops the top layer, dims its indicator, plays the break sound once and
        // spawns one damage particle clone.
        shields.ShieldDown();
        Assert.Equal(2, shields.shieldLevel);
        Assert.False(layers[2].activeSelf);
        Assert.NotEqual(Color.white, indicators[2].color);
        Assert.Equal(1, breakSound.playCount);
        Assert.Single(Host.Objects("Damage(Clone)"));
        // Climbing back to three counts as a new maxing, so the message returns and the counter
        // reaches 2.
        shields.ShieldUp();
        Assert.Equal("SHIELDS MAXED", banner.text);
        Assert.Equal(2, AchievementTracking.instance.maxShieldsMade);
    }

    [Fact]
    public void MatterPowerUpTurnsFarAsteroidsIntoGemsSparingNeighboursAndNearOnes()
    {
        var power = Wire<MatterPowerUp>("MatterPowerUp", "matterGem", Template("Gem"), "matterExplosion", Template("Explosion"));
        GameObject Rock(float z)
        {
            var rock = new GameObject("Rock" + z, typeof(SphereCollider)) { tag = "Asteroid" };
            rock.transform.position = new Vector3(0, 0, z);
            return rock;
        }
        // Rocks lie at z 10, 70, 100, 160, 220 and 280; the test expects the near rock at 10 and
        // the neighbour at 100 to be spared.
        GameObject near = Rock(10), first = Rock(70), neighbour = Rock(100);
        GameObject[] far = { Rock(160), Rock(220), Rock(280) };
        Host.Step();

        power.Activate();

        Assert.False(first.activeSelf);
        Assert.True(near.activeSelf);
        Assert.True(neighbour.activeSelf);
        // Three of the rock at 70 and the far rocks are expected to turn into gems, one of them at
        // z 70, each with an explosion clone.
        Assert.Equal(3, new[] { first }.Concat(far).Count(r => !r.activeSelf));
        var gems = Host.Objects("Gem(Clone)").Where(g => g.activeSelf).Select(g => g.transform.position.z).ToArray();
        Assert.Equal(3, gems.Length);
        Assert.Contains(70f, gems);
        Assert.Equal(3, Host.Objects("Explosion(Clone)").Length);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeCountsDownToTheEarlierScale()
    {
        // A scale of 2 rather than 1 shows that Resume restores the earlier value, not a fixed
        // one.
        Time.timeScale = 2f;
        var resume = new GameObject("Resume", typeof(RectTransform), typeof(Text), typeof(Button));
        GameObject hud = new GameObject("HUD"), screen = Template("PauseScreen");
        var pause = Wire<PauseScript>("Pause", "resumeT", resume.GetComponent<Text>(), "pausedItems", new[] { hud }, "pauseScreen", screen);

        pause.PressPause();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(hud.activeSelf);
        Assert.True(screen.activeSelf);
        Host.Run(0.2f);
        pause.Resume();
        // The countdown text still reads GO 0.7 s after Resume, then shows 3, 2 and 1 a second
        // apart, with time frozen until after 1.
        Host.Run(0.7f);
        Assert.Equal("GO", resume.GetComponent<Text>().text);
        Host.Run(0.2f);
        Assert.Equal("3", resume.GetComponent<Text>().text);
        Host.Run(1f);
        Assert.Equal("2", resume.GetComponent<Text>().text);
        Host.Run(1f);
        Assert.Equal("1", resume.GetComponent<Text>().text);
        Assert.Equal(0f, Time.timeScale);
        Host.Run(1f);

        Assert.Equal(2f, Time.timeScale);
        Assert.True(hud.activeSelf);
        Assert.False(screen.activeSelf);
        // After the countdown the HUD is back, the pause screen is hidden and the resume button
        // can be pressed again.
        Assert.True(resume.GetComponent<Button>().interactable);
    }

    [Fact]
    public void HudSpeedScreenshotModeTogglesSoundsAndMatter()
    {
        var speed = new GameObject("Speed", typeof(RectTransform), typeof(Text), typeof(SpeedTextUpdater));
        Host.Step();
        // At normal speed the label reads 40; at timeScale 3 it reads 120, worked as 40 times 3.
        Assert.Equal("Speed: 40", speed.GetComponent<Text>().text);

        var screenshot = Wire<ScreenShotModeButton>("ScreenShot");
        // The first press freezes the game almost fully at 0.01, and the second sets the scale to
        // 3.
        screenshot.Press();
        Assert.Equal(0.01f, Time.timeScale);
        screenshot.Press();
        Assert.Equal(3f, Time.timeScale);
        Host.Run(0.3f);
        Assert.Equal("Speed: 120", speed.GetComponent<Text>().text);

        GameObject a = new GameObject("A"), b = new GameObject("B");
        var toggle = Wire<UIToggle>("Toggle");
        toggle.itemsToToggle.AddRange(new[] { a, b });
        toggle.Disabled();
        Assert.False(a.activeSelf || b.activeSelf);
        toggle.Enabled();
        Assert.True(a.activeSelf && b.activeSelf);
        toggle.DestroyUI();
        // DestroyUI destroys the listed objects, so Unity's overloaded equality now reports them
        // as null.
        Assert.True(a == null && b == null);

        AudioSource[] sounds = EventSystem();
        Wire<FindSFX>("Sounds").PlaySound(2);
        // PlaySound takes a zero-based index into the sounds that EventSystem returns: index 2
        // plays only the third.
        Assert.Equal(new[] { 0, 0, 1 }, sounds.Select(s => s.playCount));

        Matter.instance.amount = 85;
        Assert.Equal("85", Wire<MatterNumberUpdate>("Matter", "t", Make<Text>("MatterText")).t.text);
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void TouchLayoutSettings_OneHandedBoxesReplaceTheDefaultTwo(bool left, bool right)
    {
        GSettings.instance.oneHandedLeft = left;
        GSettings.instance.oneHandedRight = right;
        GameObject[] defaults = { new GameObject("TouchLeft"), new GameObject("TouchRight") };
        GameObject leftBoxes = Template("LeftBoxes"), rightBoxes = Template("RightBoxes");
        var layout = Wire<TouchLayoutSettings>("Layout");
        layout.defaultTouchBoxes = defaults;
        layout.oneHandLeftBoxes = leftBoxes;
        layout.oneHandRightBoxes = rightBoxes;

        Host.Step();

        // The default boxes stay active only when neither one-handed flag is set; both flags
        // together are not covered.
        Assert.All(defaults, d => Assert.Equal(!left && !right, d.activeSelf));
        Assert.Equal(left, leftBoxes.activeSelf);
        Assert.Equal(right, rightBoxes.activeSelf);
    }
}
