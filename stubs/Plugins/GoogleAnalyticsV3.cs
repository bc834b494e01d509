// Stand-in for the Google Analytics V3 component; the game only looks it up.
public class GoogleAnalyticsV3 : UnityEngine.MonoBehaviour
{
}
