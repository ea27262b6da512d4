using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run of the program: fresh Constants, no saved prefs, the store unpaid, signed out.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        typeof(Constants).TypeInitializer.Invoke(null, null);
        GSSInAppPurchases.answersPaid = false;
        GooglePlayCenterWrapper.signedIn = false;
        Engine.Reset();
        Scenes.Register();
    }

    // Typed commands, as the host reads them.
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static T Script<T>()
    {
        return Engine.Live().Select(g => g.GetComponent<T>()).First(s => s != null);
    }

    public void Dispose()
    {
        Assert.Equal(0, Engine.Errors);
    }
}
