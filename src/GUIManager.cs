using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GUIManager : MonoBehaviour {

    public static GUIManager instance;
    public GameObject loadingPanel;

    public RawImage[] thumImg;
    public Text[] thumName;
    public Button[] clearThemeButton;

    public Button applyThemeButton;

    public List<GameObject> menuHistory;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hides the current menu and pushes the target, keeping a back stack. The first entry is the
    /// root menu.
    /// </summary>
    public void MenuChanger(GameObject menuTarget){

        AdsControls.instance.ViewInterstitialAdsTheme();

        if (menuHistory.Count == 0){
            menuHistory.Add(menuTarget);
            menuHistory[menuHistory.Count - 1].SetActive(true);
        } else {
            menuHistory[menuHistory.Count -1].SetActive(false);
            menuHistory.Add(menuTarget);
            menuHistory[menuHistory.Count - 1].SetActive(true);
        }
    }

    public void BackToMainMenu(){

        menuHistory[menuHistory.Count - 1].SetActive(false);
        // Keeps only the root entry. Count must be at least 1 here.
        menuHistory.RemoveRange(1, menuHistory.Count - 1);
        menuHistory[menuHistory.Count - 1].SetActive(true);

    }

    public void MenuGoBack()
    {
        menuHistory[menuHistory.Count - 1].SetActive(false);
        menuHistory.RemoveAt(menuHistory.Count - 1);
        menuHistory[menuHistory.Count - 1].SetActive(true);
    }

    public void Update() {

        // The root is never popped, so the stack never goes empty.
        if (Input.GetKeyDown(KeyCode.Escape) && menuHistory.Count != 1){
            MenuGoBack();
        }
    }

    /// <summary>
    /// This is a toggle, not a show, so callers must pair their calls.
    /// </summary>
    public void Loading(){
        loadingPanel.SetActive(!loadingPanel.activeSelf);
    }

    public void OpenLink(string url){
        Application.OpenURL(url);
    }

    public void ThumAndNameUpdate(int themePointer, int id){

        Texture2D tex = null;
        byte[] fileData;
        // Assumes the thumbnail was cached when the catalogue was shown.
        string filePath = Application.persistentDataPath + "/thum/" + Config.instance.themeData[id]["id"];
        fileData = System.IO.File.ReadAllBytes(filePath);
        tex = new Texture2D(100, 100);
        tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.

        thumName[themePointer].text = Config.instance.themeData[id]["name"].ToString();
        thumImg[themePointer].texture = tex;
        clearThemeButton[themePointer].gameObject.SetActive(true);
    }

    public void ClearThumAndName(int id)
    {
        thumName[id].text = "Select Theme";
        thumImg[id].texture = null;
        clearThemeButton[id].gameObject.SetActive(false);
    }

}
