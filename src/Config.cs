using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Singleton holding the fetched start and theme JSON, the four skin folder names, and which
/// catalogue entry is chosen for each of the four slots.
/// </summary>
public class Config : MonoBehaviour {

    public static Config instance;
    public JsonData startData;
    public JsonData themeData;
    /// <summary>
    /// Slot index 0 to 3 (white, black, cony, brown) that the next catalogue pick goes into.
    /// </summary>
    public int themePointer;
    /// <summary>
    /// One catalogue index per slot; 0 means the slot is empty, so catalogue entry 0 can never be
    /// picked.
    /// </summary>
    public int[] themeSelectID;

    private int missPath;
    private int itemFinish;

    public Text lineVersionText;
    public Text resetButtonText;

    public string hosting = "https://foxtheme.example/app/foxtheme/source/";
    public string startPath = "/mnt/sdcard/Android/data/jp.naver.line.android/theme/";
    public string whiteFolder = "3cc08ba6-5d04-4c52-ab76-651231ead8ef";
    public string blackFolder = "34afc5b4-f330-40bc-a2ea-fae94207847a";
    public string conyFolder = "a0768339-c2d3-4189-9653-2909e9bb6f58";
    public string brownFolder = "ec4a14ea-7437-407b-aee7-96b1cbbc1b4b";

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start(){

        // The skin folders are under an Android external storage path, so they are only created on
        // Android.
        if(Application.platform == RuntimePlatform.Android)
        {
            CheckDirAndCreate();
        }
        
        StartCoroutine(CheckVersion());
        StartCoroutine(GetThemes());
    }

    IEnumerator CheckVersion()
    {
        WWW www = new WWW("https://foxtheme.example/app/foxtheme/api/start.json");
        lineVersionText.text = "กำลังตรวจสอบเวอร์ชั่นไลน์";

        yield return www;

        // startData[0] must exist before ResetTheme or ApplyTheme run, because both read the theme
        // file suffixes from it.
        startData = JsonMapper.ToObject(www.text);
        lineVersionText.text = string.Format("รองรับไลน์เวอร์ชั่น {0}",startData[0]["LineVersionName"]);
    }

    IEnumerator GetThemes()
    {
        WWW www = new WWW("https://foxtheme.example/app/foxtheme/api/get-theme.php");

        // Loading() toggles the panel, so the two calls around the yield show it and then hide it.
        GUIManager.instance.Loading();
        yield return www;
        GUIManager.instance.Loading();

        themeData = JsonMapper.ToObject(www.text);
    }

    //เอาไว้เช็คว่าเวลาโหลดที่อยู่จริงๆ มีครบไหม
    public string ThemeCheck()
    {
        string total = string.Empty;

        string myWhiteFolder = startPath + whiteFolder;
        string myBlackFolder = startPath + blackFolder;
        string myConyFolder = startPath + conyFolder;
        string myBrownFolder = startPath + brownFolder;

        string[] allWhite = Directory.GetFiles(myWhiteFolder);
        string[] allBlack = Directory.GetFiles(myBlackFolder);
        string[] allCony = Directory.GetFiles(myConyFolder);
        string[] allBrown = Directory.GetFiles(myBrownFolder);

        // Removing the folder prefix leaves the leading slash, e.g. "/themefile.abc"; an empty
        // folder gives an empty name.
        string whiteFile = allWhite.Length > 0 ? allWhite[0].Replace(myWhiteFolder, string.Empty) : string.Empty;
        string blackFile = allBlack.Length > 0 ? allBlack[0].Replace(myBlackFolder, string.Empty) : string.Empty;
        string conyFile = allCony.Length > 0 ? allCony[0].Replace(myConyFolder, string.Empty) : string.Empty;
        string brownFile = allBrown.Length > 0 ? allBrown[0].Replace(myBrownFolder, string.Empty) : string.Empty;

        total += string.Format("[{0}],whitefile:{1} ", allWhite.Length, whiteFile);
        total += string.Format("[{0}],blackfile:{1} ", allBlack.Length, blackFile);
        total += string.Format("[{0}],conyfile:{1} ", allCony.Length, conyFile);
        total += string.Format("[{0}],brownfile:{1} ", allBrown.Length, brownFile);
        return total;
    }

    public void ResetTheme(){

        // Deletes the installed skin file in each of the four folders, and no other file. Nothing
        // is copied back, so the chat app falls back to its default skin.
        AdsControls.instance.ViewInterstitialAdsTheme();

        string startWhite = startPath + whiteFolder + "/themefile." + startData[0]["WhiteTheme"];
        string startBlack = startPath + blackFolder + "/themefile." + startData[0]["BlackTheme"];
        string startCony = startPath + conyFolder + "/themefile." + startData[0]["ConyTheme"];
        string startBrown = startPath + brownFolder + "/themefile." + startData[0]["BrownTheme"];

        if (File.Exists(startWhite))
        {
            File.Delete(startWhite);
        }

        if (File.Exists(startBlack))
        {
            File.Delete(startBlack);
        }

        if (File.Exists(startCony))
        {
            File.Delete(startCony);
        }

        if (File.Exists(startBrown))
        {
            File.Delete(startBrown);
        }

        resetButtonText.text = "รีเซ็ตธีมของคุณแล้ว";

    }

    /// <summary>
    /// Creates the thumbnail cache folder and the four skin folders if they are absent. It does
    /// nothing to folders that already exist.
    /// </summary>
    public void CheckDirAndCreate(){

        string thumPath = Application.persistentDataPath + "/thum";

        if (!Directory.Exists(thumPath))
        {
            Directory.CreateDirectory(thumPath);
        }

        string myWhiteFolder = startPath + whiteFolder;
        string myBlackFolder = startPath + blackFolder;
        string myConyFolder = startPath + conyFolder;
        string myBrownFolder = startPath + brownFolder;

        if (!Directory.Exists(myWhiteFolder))
        {
            Directory.CreateDirectory(myWhiteFolder);
        }
        if (!Directory.Exists(myBlackFolder))
        {
            Directory.CreateDirectory(myBlackFolder);
        }
        if (!Directory.Exists(myConyFolder))
        {
            Directory.CreateDirectory(myConyFolder);
        }
        if (!Directory.Exists(myBrownFolder))
        {
            Directory.CreateDirectory(myBrownFolder);
        }
    }
}
