/*
 * Career-mode scenes are driven through the Play console helpers. Each test starts a level through
 * Level or Start with chosen saved keys, sends presses, waits, wheel and tilt input and trigger
 * events through Run, and then checks which objects are active, component fields and saved keys.
 * Start wipes all saved keys first, so each test sees only the keys it passes, and Level sets the
 * selected index before loading career_gameplay. Driven reads the vehicle the GameManager
 * currently feeds input to, which the tests compare with specific tractors to follow hitching and
 * dropping. Engine state is static, so tests run one after another.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class CareerTests
{
    /// <summary>
    /// Read again on each access, so it reflects whichever vehicle the GameManager switched to
    /// after a hitch or a drop.
    /// </summary>
    static VehicleController Driven => Get<GameManager>("GameManager").vc;
    /// <summary>
    /// True only when every object tagged VehicleAudios has its AudioSource enabled; with no tagged
    /// objects, All returns true.
    /// </summary>
    static bool VehicleSoundsOn => GameObject.FindGameObjectsWithTag("VehicleAudios").All(o => o.GetComponent<AudioSource>().enabled);

    [Fact]
    public void LoadingReachesTheSelectedLevel()
    {
        // With Level saved as 3, index 2 counts as unlocked, so the selection goes on to loading
        // instead of showing a lock.
        Start("mode_selection", ("Level", 3));
        Run("press ModeSelection.careerMode", "press LevelSelection.isLevelUnlocked 2", "press LevelSelection.Select", "wait 0.1");
        // The loading scene is showing after the first 0.1 seconds, and the gameplay scene has
        // taken over by 0.2 seconds.
        Assert.Equal("loading", Host.Scene);
        Assert.Contains("scene: career_gameplay", Run("wait 0.1"));
        // levelIndex carries the index chosen on the selection screen into gameplay.
        Assert.Equal(2, Get<LevelManager>("LevelManager").levelIndex);
    }

    [Fact]
    public void LevelStartsBehindTheObjectiveScreen()
    {
        // Steer 2 selects tilt steering, which is why TiltSteering is on and SteeringWheel is off
        // below; SoundSystem 1 is the sound-off setting, which shows as the muted camera.
        Level(1, ("Steer", 2), ("SoundSystem", 1));
        // The objective screen holds time at 0 until Ok is pressed.
        Assert.Equal(0, Time.timeScale);
        // Objectives is indexed by level number, so level 1 shows entry 1.
        Assert.Equal(Get<ObjectiveManager>("GameManager").Objectives[1], Get<Text>("ObjectiveText").text);
        Assert.Contains("clip=pause_music playing", Get<AudioSource>("GameManager").ToString());
        Assert.True(Get<AudioSource>("Main Camera").mute);
        // Level 1 starts with the assembled Rig0 instead of the lone TrucksFront.
        Assert.True(On("Rig0") && !On("TrucksFront") && On("TiltSteering") && !On("SteeringWheel"));
        Assert.Same(Get<VehicleController>("Tractor0"), Driven);
        // The vehicle is placed on the StartPoint whose number matches the level.
        Assert.Equal(Obj("StartPoint1").transform.position, Obj("Rig0").transform.position);
        Assert.True(On("L1Destination0"));
        Assert.Equal("L1Destination0", Get<bl_MiniMapItem>("DestinationMarker").Target.gameObject.name);
        // The one-second wait passes at time scale 0, so the clock still reads 00:00 once Ok
        // restores normal time.
        Run("wait 1", "press GameManager.btnEvents Ok");
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("ObjectiveScreen"));
        Assert.Equal("00:00", Get<Text>("TimerText").text);
        Assert.Contains("engine playing", Get<AudioSource>("Main Camera").ToString());

        // Level wipes saved keys, so Steer is gone, and the steering wheel shows instead of tilt.
        Level(3);
        Assert.True(On("TrucksFront") && !On("Rig0") && On("SteeringWheel"));
        Assert.Same(Get<VehicleController>("TrucksFront"), Driven);
        Assert.Equal(Obj("StartPoint3").transform.position, Obj("TrucksFront").transform.position);
    }

    [Fact]
    public void ClockAndMedalsFollowTheLevelsThresholds()
    {
        Level(0);
        // Level 0's medal thresholds: three medals still show at 59 seconds, one is lost by 61,
        // and another by 121.
        Run("press GameManager.btnEvents Ok", "wait 59");
        Assert.True(On("Medal3"));
        Run("wait 2");
        // The clock is shown as minutes:seconds, so 61 seconds reads 01:01, and the dialogue text
        // mirrors it.
        Assert.Equal("01:01", Get<Text>("TimerText").text);
        Assert.Equal("01:01", Get<Text>("DialogueTimeText").text);
        // The dialogue medals are hidden in step with the in-game ones.
        Assert.True(On("Medal2") && !On("Medal3") && !Obj("DialogueMedal3").activeSelf);
        Assert.Equal(2, Get<Timer>("GameManager").currentMedals);
        Run("wait 60");
        Assert.True(On("Medal1") && !On("Medal2") && !Obj("DialogueMedal2").activeSelf);
        Assert.Equal(1, Get<Timer>("GameManager").currentMedals);
    }

    [Fact]
    public void DrivingInputsAndSteeringModesReachTheTruck()
    {
        Level(2);
        // A wheel angle of 90 gives steer 0.5, so 180 degrees is full lock. The -360 at the end of
        // the test clamps to -1.
        Run("press GameManager.btnEvents Ok", "press GameManager.Throttleinput 1", "press GameManager.brakeinput 1", "wheel 90");
        Assert.Equal((1, 1, 0, 0.5f), (Driven.throttleInput, Driven.brakeInput, Driven.handbrakeInput, Driven.steerInput));
        // Pressing the handbrake also writes brakeInput, which clears the earlier brake of 1.
        Run("press GameManager.HandBrakeinput 0", "press GameManager.btnEvents Tilt", "tilt -0.25");
        // Tilt input reaches steerInput unchanged.
        Assert.Equal((0, 0, -0.25f), (Driven.handbrakeInput, Driven.brakeInput, Driven.steerInput));
        Assert.True(On("TiltSteering") && !On("SteeringWheel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Steer"));
        // In button mode tilt is ignored: inputControls 1 gives full right steer, and the later
        // tilt of 0.5 leaves it at 1.
        Run("press GameManager.btnEvents Buttons", "press GameManager.inputControls 1", "tilt 0.5");
        Assert.Equal(1, Driven.steerInput);
        Assert.True(On("ArrowButtons"));
        Run("press GameManager.btnEvents Steering", "wheel -360");
        Assert.Equal(-1, Driven.steerInput);
    }

    [Fact]
    public void HitchingMovesTheControlsOntoTheRig()
    {
        Level(3);
        // Staying in the Parking zone with Hitch0 offers the attach button, and leaving the zone
        // takes it away.
        Run("press GameManager.btnEvents Ok", "trigger stay Parking Hitch0");
        Assert.True(On("AttachButton"));
        Run("trigger exit Parking Hitch0");
        Assert.False(On("AttachButton"));
        // Attaching replaces both TrucksFront and Parked0 with the assembled Rig0 and hands input
        // to Tractor0.
        Run("trigger stay Parking Hitch0", "press TrucksManager.AttachingBack");
        Assert.True(On("Rig0") && !On("Parked0") && !On("TrucksFront") && !On("AttachButton"));
        Assert.Same(Get<VehicleController>("Tractor0"), Driven);
        // The camera keeps view 0, now taken from the tractor's own view group under its child 7.
        Assert.Same(Obj("Tractor0").transform.GetChild(7).GetChild(0), View.target);
        Assert.Same(Obj("Tractor0"), Get<bl_MiniMap>("MiniMap").m_Target);
        // In level 3 hitching is itself a goal, so the marker moves from destination 0 to 1.
        Assert.True(On("L3Destination1") && !On("L3Destination0"));
    }

    [Fact]
    public void LevelZerosHitchOnlyMovesOnAndTheLightsStillWork()
    {
        Level(0);
        Run("press GameManager.btnEvents Ok", "trigger stay Parking Hitch0");
        Assert.True(On("AttachButton"));
        // In level 0 attaching only advances the destination; TrucksFront keeps driving and Rig0
        // stays off.
        Run("press TrucksManager.AttachingBack");
        Assert.True(On("TrucksFront") && !On("Rig0") && On("L0Destination1"));
        Run("press GameManager.headlights", "press GameManager.leftIndicator", "press GameManager.rightIndicator");
        // Headlights are child 6 of TrucksFront and still switch after the hitch.
        Assert.True(Obj("TrucksFront").transform.GetChild(6).gameObject.activeSelf);
        // One press moves the camera from view 0 to view 1 of TrucksFront's view group.
        Run("press TrucksManager.changeCameraAngles");
        Assert.Same(Obj("TrucksFront").transform.GetChild(8).GetChild(1), View.target);
    }

    [Fact]
    public void PointsLeadToTheCompletePanel()
    {
        // Level saved as 1 is raised to 2 when level 1 is completed.
        Level(1, ("Level", 1));
        Run("press GameManager.btnEvents Ok", "trigger stay L1Destination0 Cab0");
        Assert.True(On("L1Destination1") && !On("L1Destination0"));
        Assert.Equal("L1Destination1", Get<bl_MiniMapItem>("DestinationMarker").Target.gameObject.name);
        // Two seconds pass before the last destination is reached, so Time1 is saved as 2, with
        // all 3 medals in Medal1.
        var printed = Run("wait 2", "trigger stay L1Destination1 Cab0");
        Assert.Contains("sound: level_complete", printed);
        Assert.True(On("CompletePanel") && !On("InGamePanel") && !On("RateUsDialogue"));
        // Completion silences every vehicle audio source and the camera's engine sound.
        Assert.False(VehicleSoundsOn || Get<AudioSource>("Main Camera").enabled);
        Assert.Equal((3, 2, 2), (PlayerPrefs.GetInt("Medal1"), PlayerPrefs.GetInt("Time1"), PlayerPrefs.GetInt("Level")));
        // Next reloads gameplay at index 2, one past the finished level.
        Assert.Contains("scene: career_gameplay", Run("press GameManager.btnEvents Next"));
        Assert.Equal(2, Get<LevelManager>("LevelManager").levelIndex);
    }

    [Fact]
    public void LevelNineDropsOneTrailerAndDeliversTheOther()
    {
        Level(9, ("Level", 9));
        // Attaching in level 9 hides SpotA.
        Run("press GameManager.btnEvents Ok", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack");
        Assert.False(On("SpotA"));
        // Reaching destination 1 offers the detach button.
        Run("trigger stay L9Destination1 Cab0");
        Assert.True(On("DetachButton"));
        Run("press TrucksManager.DetachingBack");
        // Dropping the trailer brings back TrucksFront and moves it onto the tractor's position.
        // It also shows SpotTrailer and destination 2.
        Assert.True(On("TrucksFront") && !On("Tractor0") && !On("DetachButton") && On("L9Destination2") && On("SpotTrailer"));
        Assert.Same(Get<VehicleController>("TrucksFront"), Driven);
        Assert.Equal(Obj("Tractor0").transform.position, Obj("TrucksFront").transform.position);
        Run("press GameManager.headlights", "press GameManager.rightIndicator");
        var front = Obj("TrucksFront").transform;
        // The lights now act on TrucksFront: headlights at child 6 and the right indicator at
        // child 7, child 1.
        Assert.True(front.GetChild(6).gameObject.activeSelf && front.GetChild(7).GetChild(1).gameObject.activeSelf);
        // The second trailer is picked up as Rig1, driven through Tractor1.
        Run("trigger stay Parking Hitch1", "press TrucksManager.AttachingBack");
        Assert.True(On("Rig1") && !On("SpotB") && On("L9Destination3"));
        Assert.Same(Get<VehicleController>("Tractor1"), Driven);
        Run("trigger stay L9Destination3 Cab1");
        // The last level ends on FinalPanel instead of CompletePanel, and the saved Level stays at
        // 9.
        Assert.True(On("FinalPanel") && !On("CompletePanel"));
        Assert.Equal(9, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void RateUsDialogueOnLevelsTwoAndSixUntilRated()
    {
        Level(2);
        // Level 2 completion shows the rate dialogue because RateUs has not been saved.
        Run("press GameManager.btnEvents Ok", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack", "trigger stay L2Destination1 Cab0");
        Assert.True(On("RateUsDialogue"));
        Run("press GameManager.btnEvents Dismiss");
        Assert.False(On("RateUsDialogue"));
        // Rating opens the ads library's rate page and saves RateUs as 1.
        Assert.Contains("open: " + ConsoliAds.Instance.RateUsURL(), Run("press GameManager.btnEvents RateUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        // With RateUs already 1, level 6 completion goes straight to CompletePanel.
        Level(6, ("RateUs", 1));
        Run("press GameManager.btnEvents Ok", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack", "trigger stay L6Destination1 Cab0");
        Assert.True(On("CompletePanel") && !On("RateUsDialogue"));
    }

    [Fact]
    public void BestResultsAndProgressAreKeptOnlyWhenBetter()
    {
        // Saved best for level 0 is 3 medals in 30 seconds, with progress at 5.
        Level(0, ("Level", 5), ("Medal0", 3), ("Time0", 30));
        // A 61-second run earns fewer medals and a slower time, so neither is saved. Level stays
        // at 5 because finishing level 0 does not move progress back.
        Run("press GameManager.btnEvents Ok", "wait 61", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack", "trigger stay L0Destination1 FrontCab");
        Assert.Equal((3, 30, 5), (PlayerPrefs.GetInt("Medal0"), PlayerPrefs.GetInt("Time0"), PlayerPrefs.GetInt("Level")));
        // A repeat arrival at the same destination still leaves the better 30 in place.
        Run("trigger stay L0Destination1 FrontCab");
        Assert.Equal(30, PlayerPrefs.GetInt("Time0"));
        // Against a saved 1 medal in 100 seconds, a 5-second run saves 3 medals and 5 seconds.
        // With no Level key, progress becomes 1.
        Level(0, ("Medal0", 1), ("Time0", 100));
        Run("press GameManager.btnEvents Ok", "wait 5", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack", "trigger stay L0Destination1 FrontCab");
        Assert.Equal((3, 5, 1), (PlayerPrefs.GetInt("Medal0"), PlayerPrefs.GetInt("Time0"), PlayerPrefs.GetInt("Level")));
        // Retry reloads the same level, index 0.
        Assert.Contains("scene: career_gameplay", Run("press GameManager.btnEvents Retry"));
        Assert.Equal(0, Get<LevelManager>("LevelManager").levelIndex);
        // Home resets time scale to 1.
        Assert.Contains("scene: main_menu", Run("press GameManager.btnEvents Home"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LosingTheGoodsFailsTheLevelASecondLater()
    {
        Level(1);
        // Losing the goods from LuggageZone fails the level after more than 0.9 and at most 1.1
        // seconds.
        Run("press GameManager.btnEvents Ok", "trigger exit LuggageZone Goods", "wait 0.9");
        Assert.False(On("FailedPanel"));
        Assert.Contains("sound: level_failed", Run("wait 0.2"));
        Assert.True(On("FailedPanel") && !On("InGamePanel"));
        Assert.False(VehicleSoundsOn);
    }

    [Fact]
    public void PauseStopsTimeAndContinueBringsItBack()
    {
        // Steer 1 is button steering, which the pause panel marks by selecting ButtonsChoice.
        Level(4, ("Steer", 1));
        Run("press GameManager.btnEvents Ok");
        Assert.Contains("sound: pause_music", Run("press GameManager.btnEvents Pause"));
        Assert.True(On("PausePanel") && !On("InGamePanel") && Get<Button>("ButtonsChoice").IsSelected);
        Assert.Equal(0, Time.timeScale);
        Assert.False(VehicleSoundsOn || Get<AudioSource>("Main Camera").enabled);
        // Five seconds paused add nothing to the clock, since time scale is 0.
        Run("wait 5", "press GameManager.btnEvents Continue");
        Assert.Equal("00:00", Get<Text>("TimerText").text);
        Assert.Equal(1, Time.timeScale);
        Assert.True(On("InGamePanel") && VehicleSoundsOn && Get<AudioSource>("Main Camera").enabled);
        // Continue disables the GameManager's audio source, which played the pause music.
        Assert.False(Get<AudioSource>("GameManager").enabled);
    }

    [Fact]
    public void HornLightsAndIndicatorsOnTheTruckAndOnTheRig()
    {
        Level(5);
        // The horn only responds once Ok has closed the objective screen.
        Assert.Contains("sound: horn", Run("press GameManager.btnEvents Ok", "press GameManager.horn"));
        Run("press GameManager.headlights", "press GameManager.leftIndicator");
        var front = Obj("TrucksFront").transform;
        Assert.True(front.GetChild(6).gameObject.activeSelf && front.GetChild(7).GetChild(0).gameObject.activeSelf);
        Assert.Equal("left_on", Get<Image>("LeftIndicatorButton").sprite.name);
        // While an indicator is on, the camera's volume is halved from 1 to 0.5.
        Assert.Equal(0.5f, Get<AudioSource>("Main Camera").volume);
        Assert.Contains("clip=indicator_tick playing", Get<AudioSource>("IndicatorSound").ToString());
        // The indicator lamp's renderer blinks on a 0.5-second step: off at first, on after 0.5,
        // off again after 1.0.
        var lamp = front.GetChild(7).GetChild(0).GetComponent<MeshRenderer>();
        Assert.False(lamp.enabled);
        Run("wait 0.5");
        Assert.True(lamp.enabled);
        Run("wait 0.5");
        Assert.False(lamp.enabled);
        // Pressing each button a second time reverses it, restoring the sprite, the full volume
        // and the silent tick source.
        Run("press GameManager.headlights", "press GameManager.leftIndicator");
        Assert.False(front.GetChild(6).gameObject.activeSelf || front.GetChild(7).GetChild(0).gameObject.activeSelf);
        Assert.Equal("left_off", Get<Image>("LeftIndicatorButton").sprite.name);
        Assert.Equal(1f, Get<AudioSource>("Main Camera").volume);
        Assert.False(Get<AudioSource>("IndicatorSound").enabled);

        // After the hitch the same buttons act on Rig0. Its child 0 carries the tractor's
        // headlights and indicators, and its child 1 carries a matching trailer lamp.
        Run("trigger stay Parking Hitch0", "press TrucksManager.AttachingBack", "press GameManager.headlights", "press GameManager.rightIndicator");
        var rig = Obj("Rig0").transform;
        Assert.True(rig.GetChild(0).GetChild(5).gameObject.activeSelf && rig.GetChild(0).GetChild(6).GetChild(1).gameObject.activeSelf);
        Assert.True(rig.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.Equal("right_on", Get<Image>("RightIndicatorButton").sprite.name);
        Run("press GameManager.rightIndicator");
        Assert.False(rig.GetChild(1).GetChild(2).GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.Equal("right_off", Get<Image>("RightIndicatorButton").sprite.name);
    }

    [Fact]
    public void CameraViewsCycleAndStayAcrossAHitch()
    {
        Level(7);
        Run("press GameManager.btnEvents Ok");
        // CycleViews ends back on view 0, so the two further presses select view 2.
        CycleViews("press TrucksManager.changeCameraAngles");
        Run("press TrucksManager.changeCameraAngles", "press TrucksManager.changeCameraAngles", "trigger stay Parking Hitch0", "press TrucksManager.AttachingBack");
        // The hitch keeps view 2 and moves the camera onto the tractor's view 2 point.
        Assert.Same(Obj("Tractor0").transform.GetChild(7).GetChild(2), View.target);
        Assert.Equal(Obj("Tractor0").transform.GetChild(7).GetChild(2).position, Obj("Main Camera").transform.position);
    }
}
