/*
 * Drives the dice game end to end through scripted commands such as wait, load, press, set, back
 * and resume, then checks the active scene, script fields, printed output and Unity objects. Each
 * test in StartTests passes these commands to Do from GameTest and reads back results with
 * AssertScene, Script<T>, Printed and Runtime. The server address comes from the WWW_SERVER
 * environment variable, and several tests point it at ClosedAddress() or at their own WebServer to
 * simulate a lost or different connection.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesToAuthenticationWhenTheWebAnswers()
    {
        // The start scene must still be showing at 2.5 seconds and must have moved on by 3
        // seconds, so the switch has to happen inside that half second.
        Do("wait 2.5");
        AssertScene("StartScene");
        Do("wait 0.5");
        AssertScene("AuthenticationScene");
    }

    [Fact]
    public void NoConnectionSceneReconnectsOnceTheWebAnswersAndExitQuits()
    {
        // The address is set before Host.Start so the game starts with no reachable server.
        Environment.SetEnvironmentVariable("WWW_SERVER", ClosedAddress());
        Host.Start();
        Do("wait 3");
        AssertScene("NoConnectionScene");
        // A reconnect press while the address is still closed must leave the game on
        // NoConnectionScene.
        Do("press ReconnectScript.ReconncetButton", "wait 3");
        AssertScene("NoConnectionScene");
        // Restoring the real address only before the second press shows that each reconnect reads
        // WWW_SERVER again.
        Environment.SetEnvironmentVariable("WWW_SERVER", Host.Web.Address);
        Do("press ReconnectScript.ReconncetButton", "wait 3");
        AssertScene("AuthenticationScene");
        // NoConnectionScene is loaded directly so its exit button can be tested after the
        // reconnect has already left it.
        Do("load NoConnectionScene", "press ExitFromGameDueToNoConnection.ExitFromGame");
        Assert.True(Runtime.quit);
    }

    [Fact]
    public void LosingTheWebInGameLeadsToNoConnectionScene()
    {
        Do("wait 3", "load GameScene", "wait 3");
        Environment.SetEnvironmentVariable("WWW_SERVER", ClosedAddress());
        // The scene must survive 14 seconds without a server and must have switched by 17.5
        // seconds. This bounds when the connection loss is noticed.
        Do("wait 14");
        AssertScene("GameScene");
        Do("wait 3.5");
        AssertScene("NoConnectionScene");
    }

    [Fact]
    public void RootedPhoneGoesToRootedDeviceSceneWhoseExitQuits()
    {
        Do("wait 3", "set Phone.rooted true");
        AssertScene("RootedDeviceScene");
        // The exit press is expected to end the run, so Host.Do must report false.
        Assert.False(Host.Do("press ExitFromGameDueToDeviceIsRooted.ExitFromGame"));
    }

    [Fact]
    public void GeolocationReadsTheCountryOfTheCallersAddress()
    {
        Do("load GameScene", "wait 0.1");
        Assert.Equal("United States", Script<IpAddressLocater>().userCountry);
        Assert.Equal("US", Script<IpAddressLocater>().userCountryCode);

        string table = Path.GetTempFileName();
        File.WriteAllText(table, "127.0.0.1\tIndia\tIN\n");
        WebServer india = new WebServer(table);
        Environment.SetEnvironmentVariable("WWW_SERVER", india.Address);
        Do("load PayoutScene", "wait 0.1");
        // The server is stopped before the asserts because the scene has already read its answer
        // during the 0.1 second wait.
        india.Stop();
        Assert.Equal("India", Script<IpAddressLocater>().userCountry);
        Assert.Equal("IN", Script<IpAddressLocater>().userCountryCode);

        Environment.SetEnvironmentVariable("WWW_SERVER", ClosedAddress());
        Do("load PayoutScene", "wait 0.1");
        // With no server, userCountry must stay null and no NullReferenceException may be printed.
        Assert.Null(Script<IpAddressLocater>().userCountry);
        Assert.False(Printed("NullReferenceException"));
    }

    [Fact]
    public void LocationAndPermissionPagesShowUntilThePhoneAllows()
    {
        Do("set Phone.locationEnabled false", "load GameScene", "wait 0.1");
        GameObject locationPage = Script<TurnOnLocationScript>().Turn_On_Location_Page;
        GameObject permissionsPage = Script<EnableRequiredPermissionsScript>().Enable_Required_Permissions_Page;
        Assert.True(locationPage.activeSelf);
        Assert.True(permissionsPage.activeSelf);
        Do("press TurnOnLocationScript.OkButton");
        // The OK press opens the location settings and pauses the app. The later resume stands for
        // returning from that screen.
        Assert.True(Runtime.paused);
        Assert.True(Printed("Opened the settings android.settings.LOCATION_SOURCE_SETTINGS"));
        Do("set Phone.locationEnabled true", "set Phone.latitude 28.6", "set Phone.longitude 77.2", "resume", "wait 2");
        Assert.False(locationPage.activeSelf);
        Assert.Equal(28.6f, Script<UserLocationScript>().latitude);
        Assert.Equal(77.2f, Script<UserLocationScript>().longitude);
        Assert.True(permissionsPage.activeSelf);
        Do("press EnableRequiredPermissionsScript.GoToSettingsButton");
        Assert.True(Printed("Opened the app settings of com.example.diceroll"));
        // The permissions page hides only after ACCESS_FINE_LOCATION is granted and the app
        // resumes, even though location is already on.
        Do("press Phone.Grant android.permission.ACCESS_FINE_LOCATION", "resume", "wait 2");
        Assert.False(permissionsPage.activeSelf);
        Do("press TurnOnLocationScript.CancelButton");
        AssertScene("HomeScene");
    }

    [Fact]
    public void HelpPagesOpenAndCloseAndInstantHelpRemovesTheDice()
    {
        Do("load HelpScene", "wait 0.1");
        HelpSceneScript help = Script<HelpSceneScript>();
        // Both scripts must reference the same overview page object, not two copies.
        Assert.Same(help.Game_Overview_Page, Script<GameOverviewPageScript>().Game_Overview_Page);
        // Each row holds the open button, the close button qualified by its script, and the
        // HelpSceneScript field that holds the page.
        string[][] pages =
        {
            new[] { "OpenGameOverviewPageButton", "GameOverviewPageScript.CloseGameOverviewPageButton", "Game_Overview_Page" },
            new[] { "OpenHowToPlayPageButton", "HowToPlayPageScript.CloseHowToPlayPageButton", "How_To_Play_Page" },
            new[] { "OpenHowToGetMoreStaminaPageButton", "HowToGetMoreStaminaScript.CloseHowToGetMoreStaminaPageButton", "How_To_Get_More_Stamina_Page" },
            new[] { "OpenWhenWillIGetPaidPageButton", "WhenWillIGetPaidScript.CloseWhenWillIGetPaidPageButton", "When_Will_I_Get_Paid_Page" },
            new[] { "OpenHowDoIGetPaidPageButton", "HowDoIGetPaidScript.CloseHowDoIGetPaidPageButton", "How_Do_I_Get_Paid_Page" },
            new[] { "OpenWhySubmitButtonIsLockedPage", "WhySubmitButtonIsLockedScript.CloseWhySubmitButtonIsLockedPage", "Why_Submit_Button_Is_Locked_Page" }
        };
        foreach (string[] page in pages)
        {
            // Reflection looks up the page field by the name in page[2], so that name must match a
            // public field exactly.
            GameObject pageObject = (GameObject)typeof(HelpSceneScript).GetField(page[2]).GetValue(help);
            Assert.False(pageObject.activeSelf);
            Do("press HelpSceneScript." + page[0]);
            Assert.True(pageObject.activeSelf);
            Do("press " + page[1]);
            Assert.False(pageObject.activeSelf);
        }
        // A 2.1 second wait comes before the Lo press, and the press must then leave a Cube-tagged
        // dice in the scene.
        Do("press HelpSceneScript.GoBackToHomeScene", "load GameScene", "wait 2.1", "press DiceController.LoButton");
        Assert.NotNull(GameObject.FindWithTag("Cube"));
        Do("press InstantHelpScript.OpenInstantHelpPageButton");
        Assert.Null(GameObject.FindWithTag("Cube"));
        Assert.True(Script<InstantHelpScript>().Instant_Help_Page.activeSelf);
        Do("press InstantHelpScript.CloseInstantHelpPageButton");
        Assert.False(Script<InstantHelpScript>().Instant_Help_Page.activeSelf);
    }

    [Fact]
    public void TheTableIsKeptOnceAndTheThrownDiceSpinsWithinItsBounds()
    {
        // GameScene is loaded twice, yet only one DiceRollTable may exist afterwards.
        Do("load GameScene", "load HomeScene", "load GameScene", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("DiceRollTable"));
        Transform spawn = Script<SpawnRotate>().transform;
        Quaternion before = spawn.rotation;
        Do("wait 0.02");
        // The spawn point must turn within 0.02 seconds, which shows it rotates every frame.
        Assert.NotEqual(before, spawn.rotation);

        Do("press DiceController.HiButton");
        Rigidbody dice = GameObject.FindWithTag("Cube").GetComponent<Rigidbody>();
        Assert.NotEqual(Quaternion.Euler(0, 0, 0), dice.transform.rotation);
        Assert.NotEqual(new Vector3(), dice.angularVelocity);
        Assert.Equal(40, dice.maxAngularVelocity);
        Assert.Equal(new Vector3(0, -270, 0), Physics.gravity);
        Do("set DiceMoveBoundry.rb.position 50,-3,-9");
        // The dice is set outside its bounds and must be pulled back on each axis: x from 50 to 4,
        // y from -3 to 0 and z from -9 to -4.
        Assert.Equal(new Vector3(4, 0, -4), dice.position);
    }

    [Fact]
    public void BackShowsTheExitPageAndTheSpeedHackCallGoesToHelp()
    {
        Do("load GameScene", "wait 0.1", "back");
        GameObject exitPage = Script<DiceController>().Exit_Game_Page;
        Assert.True(exitPage.activeSelf);
        Do("press DiceController.CloseGameQuitPageButton");
        Assert.False(exitPage.activeSelf);
        // Pressing the URD button must send the player to HelpScene.
        Do("press SpeedHackDetectorScript.URD");
        AssertScene("HelpScene");
        Do("load GameScene", "back");
        // A second back press reopens the exit page, and QuitGameButton must end the run.
        Assert.False(Host.Do("press DiceController.QuitGameButton"));
    }
}
