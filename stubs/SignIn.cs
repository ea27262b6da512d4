// Stand-in for the games sign-in service: beginSignIn signs in at once and raises the event.
using System;

public class GooglePlayCenterWrapper
{
    public static event Action onSignInSucceededEvent;

    internal static bool signedIn;

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void beginSignIn()
    {
        Console.WriteLine("sign-in: signed in");
        signedIn = true;
        if (onSignInSucceededEvent != null)
        {
            onSignInSucceededEvent();
        }
    }
}
