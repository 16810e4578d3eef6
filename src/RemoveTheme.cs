using UnityEngine;
using UnityEngine.UI;

public class RemoveTheme : MonoBehaviour {

    public int id;

    public void RemoveThemeID() {
        // 0 marks the slot as empty for DownloadThemeFile.
        Config.instance.themeSelectID[id] = 0;
        GUIManager.instance.ClearThumAndName(id);
    }

}
