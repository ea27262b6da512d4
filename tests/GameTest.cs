using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run of the program: fresh Constants, no saved prefs, the store unpaid, signed out.
public abstract class GameTest : IDisposable
{
    // Constants as the program starts with them, taken before any test runs.
    static readonly Dictionary<FieldInfo, object> StartValues = typeof(Constants).GetFields(BindingFlags.Static | BindingFlags.Public)
        .ToDictionary(f => f, f => Copy(f.GetValue(null)));

    static object Copy(object value)
    {
        return value is Array array ? array.Clone() : value;
    }

    // What the program printed: Debug.Log lines and what the stand-ins did.
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        foreach (KeyValuePair<FieldInfo, object> start in StartValues)
        {
            start.Key.SetValue(null, Copy(start.Value));
        }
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
