// Stand-in for the ad service, which is not rebuilt: no SDK and nothing paid. Each call only logs
// which ad it stands for.
using UnityEngine;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void onlevelcompletenew() => Debug.Log("Ad: level complete");
    public void onlevelFailnew() => Debug.Log("Ad: level fail");
    public void onlevelquitnew() => Debug.Log("Ad: quit");
}
