using UnityEngine;

public class ThemeButtonID : MonoBehaviour {

    public int themeID;
    
    public void SelectTheme()
    {
        // Stores the catalogue index in the slot picked earlier by ThemePointerID.
        Config.instance.themeSelectID[Config.instance.themePointer] = themeID;
        GUIManager.instance.ThumAndNameUpdate(Config.instance.themePointer, themeID);

        GUIManager.instance.MenuGoBack();
    }

}
