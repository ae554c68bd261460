// Stand-in for GoogleMobileAdsDemoScript (the ads component on the "Admob" object): shows no ad,
// only logs the request.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial()
    {
        Debug.Log("interstitial");
    }
}
