using UnityEngine;
using UnityEngine.UI;

public class VersionCheck : MonoBehaviour {

    public Text versionText;

    // Use this for initialization
    void Start () {
        // Throws if a skin folder is missing.
        versionText.text = Config.instance.ThemeCheck();
    }
}
