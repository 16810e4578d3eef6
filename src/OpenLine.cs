using UnityEngine;

public class OpenLine : MonoBehaviour {

    public string lineID;

    public void OpenLink()
    {
        AdsControls.instance.ViewInterstitialAdsFriend();

        // Opens the chat app's add-friend link for this id.
        Application.OpenURL("line://ti/p/~" + lineID);
    }

}
