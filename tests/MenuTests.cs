// The menus: the logo, the title and its options, the news, mission select and free-mode ship
// select, played through the example's scenes and commands.
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartMeasuresTheFrameRateThenAsksForTheTutorial()
    {
        var game = new Game("Logo");
        var screen = game.Play("fps 50", "frames 600", "look");
        // At 50 frames a second the 600 frames store PerformanceTest 1, SeaDensityLevel 6 and
        // GameQuality 2, and quality level 2 is applied before the tutorial question.
        Assert.Equal((1, 6, 2), (game.Int("PerformanceTest"), game.Int("SeaDensityLevel"), game.Int("GameQuality")));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Contains("Would you like to try the tutorial?", screen);
        Assert.Contains("scene News", game.Play("click TutorialNo", "frames 2"));
        // Declining the tutorial goes on to News and stores First as 1.
        Assert.Equal(1, game.Int("First"));
    }

    [Fact]
    public void ALowFrameRateShowsTheWarningFirst()
    {
        var game = new Game("Logo");
        game.Play("fps 12", "frames 130");
        // At 12 frames a second SeaDensityLevel becomes 0 within 130 frames. The low-rate warning
        // shows before the tutorial question, which follows 90 frames later.
        Assert.Equal(0, game.Int("SeaDensityLevel"));
        Assert.Contains("frame rate is too low", game.Play("look"));
        Assert.Contains("try the tutorial", game.Play("frames 90", "look"));
    }

    [Fact]
    public void ALaterStartRestoresTheQualityAndGoesToTheTitleOnceNewsIsDismissed()
    {
        var game = new Game("Logo", "PerformanceTest=1", "GameQuality=2", "SeaDensityLevel=3", "First=1", "News104=1");
        // This is checked before any frame is played, so the saved GameQuality is applied as the
        // Logo scene starts.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Contains("scene Title", game.Play("frames 600"));
        // With PerformanceTest already 1, the saved SeaDensityLevel 3 is kept rather than measured
        // again.
        Assert.Equal(3, game.Int("SeaDensityLevel"));
    }

    [Fact]
    public void SayingYesToTheTutorialLoadsIt()
    {
        var game = new Game("Logo", "PerformanceTest=1");
        game.Play("frames 600", "click TutorialYes");
        Assert.Contains("scene Tutorial", game.Play("frames 2"));
        // Unlike declining, taking the tutorial leaves First at 0.
        Assert.Equal(0, game.Int("First"));
    }

    [Fact]
    public void TheTitleFadesInAndTheKeysConfirmMissions()
    {
        var game = new Game("Title", "Purchased=1");
        // Before the title has faded in, keys do nothing and print nothing.
        Assert.Equal("", game.Play("button Vertical -1", "button Confirm"));
        game.Play("frames 160", "button Vertical -1", "button Confirm", "frames 80");
        // Confirm does not load at once: the scene is still Title 80 frames later and becomes
        // MissionSelect only after 80 more.
        Assert.Equal("Title", game.Scene);
        Assert.Contains("scene MissionSelect", game.Play("frames 80"));
    }

    [Fact]
    public void AClickedEntryLoadsItsScene()
    {
        var game = new Game("Title", "Purchased=1");
        // With Purchased set, clicking FreeMode loads FreeSelects; without it the next test gets
        // the shop prompt.
        Assert.Contains("scene FreeSelects", game.Play("frames 160", "click FreeMode", "frames 160"));
    }

    [Fact]
    public void FreeModeUnpaidOpensTheShopPrompt()
    {
        var game = new Game("Title");
        game.Play("frames 160", "click FreeMode", "frames 2");
        Assert.Contains("At least purchase one item", game.Play("look"));
        game.Play("click ShopNo", "frames 2");
        // ShopNo removes the prompt's Message and stays on Title. A second FreeMode click brings
        // the prompt back for ShopYes.
        Assert.Null(Game.Find("Message"));
        Assert.Equal("Title", game.Scene);
        Assert.Contains("scene Shop", game.Play("click FreeMode", "frames 2", "click ShopYes", "frames 80"));
    }

    [Fact]
    public void TheCloseButtonQuits()
    {
        var game = new Game("Title");
        Assert.Contains("Quit", game.Play("frames 160", "click Close"));
        // Close both prints Quit and sets the host's Quitting flag.
        Assert.True(game.Host.Quitting);
    }

    [Fact]
    public void TheOptionsStoreWhatTheKnobsAndTogglesSet()
    {
        var game = new Game("Title", "CamSen=1f", "SoundVolume=1f", "SeaDensityLevel=4");
        game.Play("frames 160", "click Options", "frames 1");
        Assert.NotNull(Game.Find("OptionPanel"));
        // Drags of 2000 go far past each knob's travel, so the values stop at their limits: CamSen
        // 2, SoundVolume 0 and SeaDensityLevel 8. AudioListener.volume follows SoundVolume.
        game.Play("drag OptionKnob0 2000", "drag OptionKnob1 -2000", "drag OptionKnob2 2000");
        Assert.Equal(2f, game.Float("CamSen"), 3);
        Assert.Equal(0f, game.Float("SoundVolume"), 3);
        Assert.Equal(0f, AudioListener.volume, 3);
        Assert.Equal(8, game.Int("SeaDensityLevel"));
        game.Play("drag OptionKnob0 -2000");
        // Dragged the other way, CamSen stops at 0.2, not 0.
        Assert.Equal(0.2f, game.Float("CamSen"), 3);
        game.Play("click GameQuality", "frames 1");
        Assert.Equal(2, game.Int("GameQuality"));
        // GameQuality starts at 0 with no saved value; one click makes it 2 and the next makes it
        // 0 again. ControlMode turns UseSteer to 1.
        game.Play("click GameQuality", "click ControlMode", "frames 1");
        Assert.Equal((0, 1), (game.Int("GameQuality"), game.Int("UseSteer")));
        game.Play("click OptionClose", "frames 1");
        Assert.Null(Game.Find("OptionPanel"));
    }

    [Fact]
    public void TheNewsSlidesItsShowcasesAndItsButtonsAct()
    {
        var game = new Game("News");
        game.Play("frames 1");
        // Opening News stores UnlockShip9 and CM2013boat as 1 on the first frame.
        Assert.Equal((1, 1), (game.Int("UnlockShip9"), game.Int("CM2013boat")));
        game.Play("click Next", "frames 700");
        // After Next and 700 frames the second showcase has slid to x 0 and the first to -1300,
        // and the info text has faded in past alpha 0.35.
        Assert.Equal(0f, Game.Find("Showcase2").transform.position.x);
        Assert.Equal(1300f, Game.Find("Showcase1").transform.position.x * -1);
        Assert.True(Game.Get<GUITexture>("ShowcaseInfo").color.a > 0.35f);
        game.Play("click Detail", "frames 1");
        Assert.NotNull(Game.Find("DetailBoard"));
        game.Play("click BoardClose", "frames 1", "click NewsTitle", "frames 1");
        Assert.Null(Game.Find("DetailBoard"));
        Assert.NotNull(Game.Find("Note"));
        game.Play("click NoteClose", "frames 1", "click DontShowAgain", "frames 1");
        Assert.Null(Game.Find("Note"));
        // DontShowAgain stores News104 as 1, the key the later-start test saves so that it reaches
        // Title.
        Assert.Equal(1, game.Int("News104"));
        // The fan page and rating buttons only print an OpenURL line through the stub.
        Assert.Contains("OpenURL http://facebook.com/", game.Play("click FanPage"));
        Assert.Contains("OpenURL https://play.google.com/", game.Play("click RateUs"));
        game.Play("click Back", "frames 1");
        // Back removes ShowcaseInfo, and Home loads Title within 70 frames.
        Assert.Null(Game.Find("ShowcaseInfo"));
        Assert.Contains("scene Title", game.Play("click Home", "frames 70"));
    }

    [Fact]
    public void ShipsOnTheNewsGoesToTheShop()
    {
        var game = new Game("News");
        Assert.Contains("scene Shop", game.Play("click Ships", "frames 70"));
    }

    [Fact]
    public void AnUnlockedMissionIsPickedByKeysAndLoadsDemo()
    {
        var game = new Game("MissionSelect");
        // Before 310 frames the keys do nothing. After that, Horizontal 1 then Confirm starts
        // mission 1 in Demo with LevelSelect 1 and Ships 0, without any saved unlock.
        Assert.Equal("", game.Play("button Horizontal 1", "button Confirm", "frames 80"));
        game.Play("frames 310", "button Horizontal 1", "button Confirm");
        Assert.Contains("scene Demo", game.Play("frames 120"));
        Assert.Equal((1, 0), (game.Int("LevelSelect"), game.Int("Ships")));
    }

    [Fact]
    public void ALockedMissionShowsItsDialog()
    {
        var game = new Game("MissionSelect");
        game.Play("frames 310", "click Mission2", "frames 1");
        // With no UnlockLevel1 saved, Mission2 shows the locked dialog, and DialogNo closes it
        // without leaving the scene.
        Assert.Contains("This Mission is Locked.", game.Play("look"));
        game.Play("click DialogNo", "frames 1");
        Assert.Null(Game.Find("Message"));
        Assert.Equal("MissionSelect", game.Scene);
    }

    [Theory]
    [InlineData("DialogYes", 10)]
    [InlineData("DialogNo", 2)]
    public void TheChristmasBoatQuestionPicksTheShip(string answer, int ship)
    {
        // With CM2013boat and the first two levels unlocked, Mission3 asks about the boat:
        // DialogYes picks ship 10 and DialogNo ship 2, both with LevelSelect 3.
        var game = new Game("MissionSelect", "CM2013boat=1", "UnlockLevel1=1", "UnlockLevel2=1");
        game.Play("frames 310", "click Mission3", "frames 1");
        Assert.Contains("Use  Christmas  Boat?", game.Play("look"));
        Assert.Contains("scene Demo", game.Play("click " + answer, "frames 120"));
        Assert.Equal((3, ship), (game.Int("LevelSelect"), game.Int("Ships")));
    }

    [Fact]
    public void CancelOnMissionSelectGoesToTheTitle()
    {
        var game = new Game("MissionSelect");
        // Cancel on mission select loads Title within 70 frames.
        Assert.Contains("scene Title", game.Play("frames 310", "button Cancel", "frames 70"));
    }

    [Fact]
    public void AShipIsConfirmedWithItsDayTimeAndStartPoint()
    {
        var game = new Game("FreeSelects", "UnlockShip1=1");
        // NextShip moves to ship 1, unlocked by UnlockShip1. Confirm opens DayNight, Night stores
        // DayTime 1 and Start2 stores SelectPos 1, so start points count from 0.
        game.Play("frames 460", "click NextShip", "frames 300", "click Confirm", "frames 1");
        Assert.NotNull(Game.Find("DayNight"));
        game.Play("click Night", "frames 1", "click Start2");
        Assert.Contains("scene Demo", game.Play("frames 160"));
        Assert.Equal((1, 1, 1), (game.Int("Ships"), game.Int("DayTime"), game.Int("SelectPos")));
    }

    [Fact]
    public void ALockedShipHidesConfirmAndAPackShipOffersTheShop()
    {
        var game = new Game("FreeSelects");
        game.Play("frames 460", "click NextShip", "frames 200");
        // Without UnlockShip1, ship 1 shows its unlock hint and has no Confirm object.
        Assert.Contains("Finish Mission 1 to unlock", game.Play("look"));
        Assert.Null(Game.Find("Confirm"));
        // Nine steps left land on a ship that needs the ship pack; Buy asks about the shop and
        // ShopYes loads Shop.
        for (int i = 0; i < 9; i++) game.Play("button Horizontal -1", "frames 2");
        Assert.Contains("Purchase the Ship Pack to unlock.", game.Play("look"));
        game.Play("click Buy", "frames 1");
        Assert.Contains("Go to Shop?", game.Play("look"));
        Assert.Contains("scene Shop", game.Play("click ShopYes", "frames 160"));
    }

    [Fact]
    public void TheShipRestingAtTheCentreIsTakenAtOnce()
    {
        var game = new Game("FreeSelects");
        // Ship 0 rests at the centre after 460 frames, so Confirm opens DayNight without any move.
        game.Play("frames 460", "click Confirm", "frames 1");
        Assert.NotNull(Game.Find("DayNight"));
    }

    [Fact]
    public void TheConfirmButtonDoesNotTakeALockedShip()
    {
        var game = new Game("FreeSelects");
        // Even the Confirm key, which needs no button object, opens no DayNight on locked ship 1.
        game.Play("frames 460", "click NextShip", "frames 300", "button Confirm", "frames 1");
        Assert.Null(Game.Find("DayNight"));
    }

    [Fact]
    public void CancelOnShipSelectGoesToTheTitle()
    {
        var game = new Game("FreeSelects", "Ships=3");
        // Cancel loads Title within 160 frames and resets the saved Ships 3 to 0.
        Assert.Contains("scene Title", game.Play("frames 460", "click Cancel", "frames 160"));
        Assert.Equal(0, game.Int("Ships"));
    }
}
