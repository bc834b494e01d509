// Stand-in for the Localytics Android analytics plugin: prints the screen it would tag.
using UnityEngine;

public static class LocalyticsAndroid
{
    public static void tagScreen(string screen) => Debug.Write("service", "localytics screen " + screen);
}
