/*
 * Provides the harness shared by the scene tests. The constructor captures console output, points
 * WWW_SERVER at the host's web server and starts a new world at StartScene. The helpers send host
 * commands, find scene scripts, read server balances and drive the sign-up form; Play builds on
 * SignUp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

// Each test starts a new world at StartScene and plays the user through the host's commands.
public abstract class GameTest
{
    /// <summary>
    /// Printed searches this writer, so console text from the whole test is kept.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        // With no web server the address is null, which removes the variable.
        Environment.SetEnvironmentVariable("WWW_SERVER", Host.Web?.Address);
        Host.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Do(command);
        }
    }

    protected static T Script<T>() where T : UnityEngine.Object
    {
        // Returns the first active loaded object of that type, so a reference held across a scene
        // load must be fetched again.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void AssertScene(string scene)
    {
        Assert.Equal(scene, Runtime.scene);
    }

    protected bool Printed(string text)
    {
        return output.ToString().Contains(text);
    }

    protected static int Balance(string currency)
    {
        Dictionary<string, int> balances = null;
        // The result is read only if the callback has run by the time GetUserInventory returns,
        // and a currency absent from the result makes the lookup throw.
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), r => balances = r.VirtualCurrency, e => throw new Exception(e.Error.ToString()));
        return balances[currency];
    }

    protected static string ClosedAddress()
    {
        // Port 0 lets the system pick a free port. Stopping the listener leaves nothing on it, so
        // requests to the returned address fail to connect.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        probe.Stop();
        return "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
    }

    // Registers Ann from the start and comes to HomeScene.
    protected static void SignUp(string email = "ann.lee@mail.com")
    {
        Do("wait 3",
            "press AuthenticationScript.GoToRegisterPageButton",
            "set AuthenticationScript.RegisterNameInputField.text Ann",
            "press AuthenticationScript.RegisterNameLengthValidation",
            "set AuthenticationScript.RegisterEmailInputField.text " + email,
            "press AuthenticationScript.RegisterEmailValidation",
            "set AuthenticationScript.RegisterPasswordInputField.text secret123",
            "press AuthenticationScript.RegisterPasswordLengthValidation",
            "set AuthenticationScript.RegisterConformPasswordInputField.text secret123",
            "press AuthenticationScript.RegisterPasswordMatchingValidation",
            "wait 0.5",
            "press AuthenticationScript.RegisterButton",
            "wait 3");
    }

    // A signed-in player with these balances in GameScene, the play buttons shown.
    protected static void Play(int coins, int stamina, int clickyPoints = 0)
    {
        SignUp();
        Do("press Server.Give CO " + coins, "press Server.Give ST " + stamina, "press Server.Give CP " + clickyPoints, "load GameScene", "wait 2.1");
    }
}
