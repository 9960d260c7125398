/*
 * Free-mode and truck-selection scenes are driven through the Play console helpers. Each test
 * starts a scene, sends presses, input and trigger events, and checks active objects, camera
 * targets and the vehicle the FreeModeGameManager feeds input to. Unlike career mode there is no
 * objective screen or destinations, and a trailer can be dropped and picked up anywhere. Driven
 * and Rig are read again on each access, so they follow the vehicle swaps that attaching and
 * detaching cause.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class FreeTests
{
    /// <summary>
    /// Returns the FreeModeGameManager's current vehicle, which switches between TrucksFront and a
    /// tractor as trailers are attached and dropped.
    /// </summary>
    static VehicleController Driven => Get<FreeModeGameManager>("FreeModeGameManager").vc;
    /// <summary>
    /// Child 0 of the rig holds the tractor's lights and views; child 1 is where Hitch0 is put
    /// after a drop.
    /// </summary>
    static Transform Rig => Obj("Rig0").transform;

    [Fact]
    public void FreeModeStartsOnTheLoneTractor()
    {
        // Level 9 saved unlocks free mode; Steer 2 selects tilt.
        Start("mode_selection", ("Level", 9), ("Steer", 2));
        Run("press ModeSelection.freeMode");
        // Loading finishes within 0.2 seconds.
        Assert.Contains("scene: free_gameplay", Run("wait 0.2"));
        Assert.Same(Get<VehicleController>("TrucksFront"), Driven);
        Assert.Same(Obj("TrucksFront").transform.GetChild(8).GetChild(0), View.target);
        Assert.True(On("TiltSteering") && !On("SteeringWheel") && !On("Rig0"));
        // The camera controller is only enabled after a further short wait.
        Run("wait 0.1");
        Assert.True(View.enabled);
    }

    [Fact]
    public void HitchAndDropAnywhere()
    {
        Start("free_gameplay");
        Run("trigger stay Parking Hitch0");
        Assert.True(On("AttachButton"));
        // Attaching replaces TrucksFront and Parked0 with Rig0 and offers detach in place of
        // attach.
        Run("press FreeMode.AttachingBack");
        Assert.True(On("Rig0") && !On("Parked0") && !On("TrucksFront") && On("DetachButton") && !On("AttachButton"));
        Assert.Same(Get<VehicleController>("Tractor0"), Driven);
        // Dropping puts Hitch0 under the rig's child 1, shows Trailer0 and places TrucksFront at
        // the tractor's position.
        Run("press FreeMode.DetachingBack");
        var hitch = Obj("Hitch0").transform;
        Assert.Same(Rig.GetChild(1), hitch.parent);
        Assert.True(On("TrucksFront") && !On("Tractor0") && On("Trailer0") && !On("DetachButton"));
        Assert.Equal(Obj("Tractor0").transform.position, Obj("TrucksFront").transform.position);
        Assert.Same(Get<VehicleController>("TrucksFront"), Driven);
        // Moving Hitch0 by hand shows that attaching places the tractor at wherever the hitch now
        // is, and hides the hitch object.
        Obj("Hitch0").transform.position = new Vector3(5, 0, 50);
        Run("trigger stay Parking Hitch0", "press FreeMode.AttachingBack");
        Assert.True(On("Tractor0") && !On("TrucksFront") && !hitch.gameObject.activeSelf);
        Assert.Equal(new Vector3(5, 0, 50), Obj("Tractor0").transform.position);
        Assert.Same(Get<VehicleController>("Tractor0"), Driven);
        // A second drop shows Hitch0 again.
        Run("press FreeMode.DetachingBack");
        Assert.True(On("TrucksFront") && !On("Tractor0") && On("Hitch0"));
        Assert.Same(Get<VehicleController>("TrucksFront"), Driven);
    }

    [Fact]
    public void DrivingInputsAndSteeringModesReachTheTruck()
    {
        Start("free_gameplay");
        // Wheel -45 gives steer -0.25, at 180 degrees per full lock. The handbrake press sets
        // brakeInput as well as handbrakeInput.
        Run("press FreeModeGameManager.Throttleinput 1", "press FreeModeGameManager.HandBrakeinput 1", "wheel -45");
        Assert.Equal((1, 1, 1, -0.25f), (Driven.throttleInput, Driven.brakeInput, Driven.handbrakeInput, Driven.steerInput));
        // Tilt passes through unchanged as steer 0.75.
        Run("press FreeModeGameManager.brakeinput 0", "press FreeModeGameManager.btnEvents Tilt", "tilt 0.75");
        Assert.Equal((0, 0.75f), (Driven.brakeInput, Driven.steerInput));
        Assert.True(On("TiltSteering") && !On("SteeringWheel") && PlayerPrefs.GetInt("Steer") == 2);
        // In button mode inputControls -1 is full left, and tilt no longer changes it.
        Run("press FreeModeGameManager.btnEvents Buttons", "press FreeModeGameManager.inputControls -1", "tilt 0.1");
        Assert.Equal(-1, Driven.steerInput);
        Assert.True(On("ArrowButtons") && !On("TiltSteering"));
    }

    [Fact]
    public void PauseContinueAndTheMenuButtons()
    {
        // Steer 2 makes the pause panel select TiltChoice.
        Start("free_gameplay", ("Steer", 2));
        Assert.Contains("sound: pause_music", Run("press FreeModeGameManager.btnEvents Pause"));
        Assert.True(On("PausePanel") && !On("InGamePanel") && Get<Button>("TiltChoice").IsSelected);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<AudioSource>("EngineSound").enabled);
        // Continue switches from pause music back to gameplay music and re-enables the engine
        // sound.
        Assert.Contains("sound: gameplay_music", Run("press FreeModeGameManager.btnEvents Continue"));
        Assert.True(On("InGamePanel") && Get<AudioSource>("EngineSound").enabled && Time.timeScale == 1);
        Run("press FreeModeGameManager.btnEvents RateUs");
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("scene: free_gameplay", Run("press FreeModeGameManager.btnEvents Retry"));
        // Pausing sets time scale to 0, and Home restores it to 1 while loading the menu.
        Run("press FreeModeGameManager.btnEvents Pause");
        Assert.Contains("scene: main_menu", Run("press FreeModeGameManager.btnEvents Home"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HornLightsAndIndicatorsOnTheTractorAndOnTheRig()
    {
        Start("free_gameplay");
        Assert.Contains("sound: horn", Run("press FreeModeGameManager.horn"));
        // The right indicator is TrucksFront's child 7, child 1, and turning it on halves the
        // camera's volume to 0.5.
        Run("press FreeModeGameManager.headlights", "press FreeModeGameManager.rightIndicator");
        var front = Obj("TrucksFront").transform;
        Assert.True(front.GetChild(6).gameObject.activeSelf && front.GetChild(7).GetChild(1).gameObject.activeSelf);
        Assert.Equal(("right_on", 0.5f), (Get<Image>("RightIndicatorButton").sprite.name, Get<AudioSource>("Main Camera").volume));
        // The lamp blinks on a 0.5-second step: on after 0.5, off after 1.0.
        var lamp = front.GetChild(7).GetChild(1).GetComponent<MeshRenderer>();
        Run("wait 0.5");
        Assert.True(lamp.enabled);
        Run("wait 0.5");
        Assert.False(lamp.enabled);
        Run("press FreeModeGameManager.headlights", "press FreeModeGameManager.rightIndicator");
        Assert.False(front.GetChild(6).gameObject.activeSelf || front.GetChild(7).GetChild(1).gameObject.activeSelf);
        Assert.Equal(("right_off", 1f), (Get<Image>("RightIndicatorButton").sprite.name, Get<AudioSource>("Main Camera").volume));
        Assert.False(Get<AudioSource>("IndicatorSound").enabled);

        // After attaching, the left indicator lights both the rig's tractor lamp and the trailer
        // lamp under child 1, and the tick sound plays.
        Run("trigger stay Parking Hitch0", "press FreeMode.AttachingBack", "press FreeModeGameManager.headlights", "press FreeModeGameManager.leftIndicator");
        Assert.True(Rig.GetChild(0).GetChild(5).gameObject.activeSelf && Rig.GetChild(0).GetChild(6).GetChild(0).gameObject.activeSelf);
        Assert.True(Rig.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.Contains("clip=indicator_tick playing", Get<AudioSource>("IndicatorSound").ToString());
        Run("press FreeModeGameManager.leftIndicator");
        Assert.False(Rig.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.Equal("left_off", Get<Image>("LeftIndicatorButton").sprite.name);
        // Headlights are turned off before the drop and on again after it, so TrucksFront ends
        // with headlights and the left indicator lit.
        Run("press FreeModeGameManager.headlights", "press FreeMode.DetachingBack", "press FreeModeGameManager.headlights", "press FreeModeGameManager.leftIndicator");
        Assert.True(front.GetChild(6).gameObject.activeSelf && front.GetChild(7).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void CameraViewsCycleAndStayAcrossAHitchAndADrop()
    {
        Start("free_gameplay");
        CycleViews("press FreeMode.changeCameraAngles");
        // One press past view 0 selects view 1, which the hitch carries to the rig's view 1 and
        // the drop carries back to TrucksFront's.
        Run("press FreeMode.changeCameraAngles", "trigger stay Parking Hitch0", "press FreeMode.AttachingBack");
        Assert.Same(Rig.GetChild(0).GetChild(7).GetChild(1), View.target);
        Run("press FreeMode.DetachingBack");
        Assert.Same(Obj("TrucksFront").transform.GetChild(8).GetChild(1), View.target);
    }

    [Fact]
    public void TruckSelectionShowsOneTruckAtATimeAndWraps()
    {
        Start("truck_selection");
        Assert.True(On("Truck0") && !On("Truck1"));
        Assert.Same(Obj("Tractor0").transform, View.target);
        // In truck selection inputControls 1 sets throttle rather than steering, and input goes to
        // the truck being shown.
        Run("press TruckSelection.changeTruck", "press TruckSelection.inputControls 1", "press TruckSelection.steering -1", "press TruckSelection.HandBrake 1");
        Assert.True(On("Truck1") && !On("Truck0"));
        Assert.Same(Obj("Tractor1").transform, View.target);
        var tractor = Get<VehicleController>("Tractor1");
        Assert.Equal((1, -1, 1), (tractor.throttleInput, tractor.steerInput, tractor.handbrakeInput));
        // Truck7 exists, so with eight trucks the index goes from 1 plus seven presses to 8, which
        // wraps to 0.
        Run(Enumerable.Repeat("press TruckSelection.changeTruck", 7).ToArray());
        Assert.True(On("Truck0") && !On("Truck7"));
        Assert.Same(Obj("Tractor0").transform, View.target);
    }
}
