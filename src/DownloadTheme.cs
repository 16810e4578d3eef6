using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Downloads the chosen skin files for each slot and copies them into the chat app's skin folders.
/// </summary>
public class DownloadTheme : MonoBehaviour {

    public Slider[] loadingSlider;

    private void OnEnable(){
        // Polls connectivity every 2 seconds while the panel is active, and CancelInvoke stops it.
        InvokeRepeating("CheckConnection", 0f, 2f);
    }

    private void OnDisable(){
        CancelInvoke();
    }

    public void DownloadThemeFile()
    {
        AdsControls.instance.ViewInterstitialAdsTheme();

        for (int i = 0; i < Config.instance.themeSelectID.Length; i++)
        {
            // An empty slot skips the download and drops its earlier file, but still fills its
            // slider, so all four bars finish.
            if (Config.instance.themeSelectID[i] != 0)
            {
                string file = Config.instance.hosting + "file/" + Config.instance.themeData[Config.instance.themeSelectID[i]]["link"];
                print(file);
                WWW themeFile = new WWW(file);

                StartCoroutine(StartDownload(i, themeFile));
            }
            else
            {
                StartCoroutine(SkipLoad(i));
            }
        }
    }

    IEnumerator StartDownload(int id, WWW sFile)
    {

        byte[] myFile = null;

        while (!sFile.isDone) {
            loadingSlider[id].value = sFile.progress;
            yield return null;
        }

        loadingSlider[id].value = loadingSlider[id].maxValue;

        // The download is saved as persistentDataPath/slot, and ApplyTheme reads it from that
        // path.
        string savePath = Application.persistentDataPath + "/" + id;

        //..if the data(file) was successfully downloaded..
        if(sFile.error == null){
            myFile = sFile.bytes;

            //..save it locally.
            System.IO.File.WriteAllBytes(savePath, myFile);

        } else {
            Debug.LogError(sFile.error);
        }

    }

    IEnumerator SkipLoad(int id)
    {
        loadingSlider[id].value = loadingSlider[id].maxValue;
        System.IO.File.Delete(Application.persistentDataPath + "/" + id);
        print("Skipload "+id);
        yield return null;
    }

    public void CheckConnection()
    {
        if(gameObject.activeSelf){
            StartCoroutine(Connection());
        }
    }

    IEnumerator Connection(){

        WWW www = new WWW("https://foxtheme.example");

        yield return www;

        // Apply is enabled only when the host cannot be reached, so skins get applied only while
        // offline.
        if (www.error != null) { 
            GUIManager.instance.applyThemeButton.interactable = true;
            GUIManager.instance.applyThemeButton.transform.Find("Text").GetComponent<Text>().text = "ใช้งานธีม";
        } else {

            GUIManager.instance.applyThemeButton.interactable = false;
            GUIManager.instance.applyThemeButton.transform.Find("Text").GetComponent<Text>().text = "กรุณาปิดการเชื่อมต่ออินเตอร์เน็ต";
        }
    }

    /// <summary>
    /// Copies each downloaded slot file over the matching skin file and overwrites it. A slot with
    /// no downloaded file keeps its current skin.
    /// </summary>
    public void ApplyTheme()
    {
        string localWhite = Application.persistentDataPath + "/" + 0;
        string localBlack = Application.persistentDataPath + "/" + 1;
        string localCony = Application.persistentDataPath + "/" + 2;
        string localBrown = Application.persistentDataPath + "/" + 3;

        string startWhite = Config.instance.startPath + Config.instance.whiteFolder + "/themefile." + Config.instance.startData[0]["WhiteTheme"];
        string startBlack = Config.instance.startPath + Config.instance.blackFolder + "/themefile." + Config.instance.startData[0]["BlackTheme"];
        string startCony = Config.instance.startPath + Config.instance.conyFolder + "/themefile." + Config.instance.startData[0]["ConyTheme"];
        string startBrown = Config.instance.startPath + Config.instance.brownFolder + "/themefile." + Config.instance.startData[0]["BrownTheme"];

        if (System.IO.File.Exists(localWhite)) { 
            System.IO.File.Copy(localWhite, startWhite, true);
        }

        if (System.IO.File.Exists(localBlack))
        {
            System.IO.File.Copy(localBlack, startBlack, true);
        }

        if (System.IO.File.Exists(localCony))
        {
            System.IO.File.Copy(localCony, startCony, true);
        }

        if (System.IO.File.Exists(localBrown))
        {
            System.IO.File.Copy(localBrown, startBrown, true);
        }

        GUIManager.instance.applyThemeButton.transform.Find("Text").GetComponent<Text>().text = "ใช้งานธีมเรียบร้อย!";
    }

}
