using UnityEngine;
using UnityEngine.UI;

public class RoundTests : GameTest
{
    readonly GlobalSpeeds speeds = new GameObject("GlobalSpeeds", typeof(GlobalSpeeds)).GetComponent<GlobalSpeeds>();

    static GameObject Ship()
    {
        var ship = new GameObject("Ship", typeof(AudioSource), typeof(SphereCollider));
        ship.AddComponent<MoveSideways>();
        return ship;
    }

    [Fact]
    public void J4_TheShipDashesOneLaneAtATimeAndNeverPastAnEdge()
    {
        GameObject ship = Ship();
        var sideways = ship.GetComponent<MoveSideways>();
        float lowest = 0, highest = 0;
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
        Assert.Equal(4, ship.GetComponent<AudioSource>().playCount);
    }

    [Fact]
    public void J4_DodgeSoundIsMutedWhenOffAndMoveForwardHeadsTowardMinusZ()
    {
        GSettings.instance.dodgeSoundFX = false;
        GameObject ship = Ship();
        var rock = new GameObject("Rock", typeof(MoveForward));
        rock.transform.position = new Vector3(0, 0, 100);

        Host.Run(0.5f);

        Assert.Equal(0f, ship.GetComponent<AudioSource>().volume);
        Assert.Equal(100f - speeds.moveForwardSpeed * 0.5f, rock.transform.position.z, 3);
    }

    [Fact]
    public void J7_AWaveMarkerReachingTheShipScoresAWave()
    {
        Ship();
        var scoring = new GameObject("GameScoring", typeof(GameScoring)).GetComponent<GameScoring>();
        Text score = Make<Text>("Score");
        WaveBanner banner = Banner();
        var marker = new GameObject("WaveMarker", typeof(SphereCollider), typeof(MoveForward));
        marker.transform.position = new Vector3(0, 0, 20);
        Wire<WaveMarker>(marker, "gameScoring", scoring, "scoreText", score, "waveBanner", banner);

        Host.Run(1f);

        Assert.Equal(1, scoring.gameScore);
        Assert.Equal("1", score.text);
        Assert.Equal("1", GameObject.Find("WaveNoText").GetComponent<Text>().text);
        Assert.False(marker.activeSelf);
    }

    [Fact]
    public void J7_BannersSetTheirTextsAndColoursAndFade()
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
        secondary.ShowMessage("TWO", Color.red);
        Assert.Equal(Color.red, text.color);
        secondary.ShowMessage("THREE", 2f);
        Assert.Equal(Color.white, text.color);
        secondary.ShowMessage("FOUR", 2f, Color.yellow);
        Host.Run(1f);
        Assert.Equal("FOUR", text.text);
        Assert.Equal(Color.yellow, text.color);
        Assert.Equal(0.5f, group.alpha, 1);
        Host.Run(1.1f);
        Assert.Equal(0f, group.alpha);
    }
}
