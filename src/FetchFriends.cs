using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the friend board for the chosen gender and province, and builds one box per post.
/// </summary>
public class FetchFriends : MonoBehaviour {

    public static FetchFriends instance;

    public GameObject box;

    JsonData friendData;
    public JsonData provinceJsonData;
    public TextAsset jsonFile;

    public GameObject notfoundPanel;

    public Dropdown sexData;
    public Dropdown provinceData;

    public Color[] sexColor;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        provinceJsonData = JsonMapper.ToObject(jsonFile.text);
        FindMyFriend();
    }

    IEnumerator WaitData(string link)
    {
        WWW data = new WWW(link);
        // Loading() toggles, so calling it on every loop pass would flicker the panel. The WWW
        // yield passes only once, so the pair stays balanced.
        while (!data.isDone) {
            GUIManager.instance.Loading();
            yield return data;
        }
        GUIManager.instance.Loading();

        // The server returns the literal text "null" when there are no matches; a failed request
        // is shown the same way.
        if(data.error == null && data.text != "null"){
            friendData = JsonMapper.ToObject(data.text);
            CreateFriendList();
            notfoundPanel.SetActive(false);
        }
        else
        {
            ClearFriendList();
            notfoundPanel.SetActive(true);
        }

    }

    void CreateFriendList() {

        ClearFriendList();

        foreach (JsonData item in friendData)
        {
            CreateFriendBox((string)item["message"], (string)item["sex"], (string)item["province"], (string)item["age"], (string)item["line-id"], (string)item["time"], (string)item["picture"]);
        }
    }
    static string friendLink = "https://foxtheme.example/app/foxtheme/api/get-friend.php";

    void CreateFriendBox(string mes, string sex, string province, string age, string line, string time, string url) {
        GameObject dummy = Instantiate(box);

        dummy.transform.Find("message").GetComponent<Text>().text = mes;

        if(url == "no-pic")
        {
            dummy.transform.Find("profileImg/raw").gameObject.SetActive(false);
        }
        else
        {
            GameObject avatar = dummy.transform.Find("profileImg/raw").gameObject;
            dummy.transform.Find("profileImg/no-pic").gameObject.SetActive(false);
            StartCoroutine(SetAvatar(url, time, avatar));
        }

        dummy.transform.Find("sex/text").GetComponent<Text>().text = GetSex(sex);
        dummy.transform.Find("sex").GetComponent<Image>().color = SetSexColor(sex);
        dummy.transform.Find("province/text").GetComponent<Text>().text = GetProvince(province);

        dummy.transform.Find("age/text").GetComponent<Text>().text = age;
        dummy.transform.Find("line-id/text").GetComponent<Text>().text = line;
        dummy.transform.Find("line-id").GetComponent<OpenLine>().lineID = line;

        dummy.transform.SetParent(box.transform.parent);
        dummy.transform.localScale = Vector3.one;

        dummy.SetActive(true);

    }

    private Color SetSexColor(string sex) {

        // sex is a numeric code that is also an index into sexColor, so sexColor needs an entry
        // for each code used.
        return sexColor[int.Parse(sex)];
    }

    IEnumerator SetAvatar(string url, string time, GameObject dummy) {

        string hosting = null;

        // Posts with the all-zero timestamp keep their pictures under the "old" folder.
        if(time == "0000-00-00 00:00:00"){
            hosting = "https://foxtheme.example/app/foxtheme/source/friend/old/" + url;
        }
        else
        {
            hosting = "https://foxtheme.example/app/foxtheme/source/friend/" + url;
        }

        WWW data = new WWW(hosting);
        yield return data;

        dummy.GetComponent<RawImage>().texture = data.texture;
    }

    void ClearFriendList() {

        int objCount = box.transform.parent.childCount;

        // The first two children are kept, the template box and one other fixed child. The list is
        // built from instance clones added after them.
        for(int i = 2; i < objCount; i++) {
            Destroy(box.transform.parent.GetChild(i).gameObject);
        }
    }

    public void FindMyFriend() {
        // The dropdown indices are sent as the query values, with index 0 meaning no filter on
        // that field.
        string result = friendLink + "?s=" + sexData.value + "&p=" + provinceData.value;
        StartCoroutine(WaitData(result));
        print(result);

        AdsControls.instance.ViewInterstitialAdsFriend();
    }

    /// <summary>
    /// The province code indexes the bundled province JSON in the same order as the dropdowns.
    /// </summary>
    string GetProvince(string index) {

        return (string)provinceJsonData[int.Parse(index)]["province"];

    }

    /// <summary>
    /// Codes 1 to 7 map to labels. Any other code gives an empty string.
    /// </summary>
    string GetSex(string index) {

        string _result = string.Empty;

        if(index == "1") {
            _result = "ชาย";
        } else if (index == "2") {
            _result = "หญิง";
        } else if (index == "3") {
            _result = "ทอม";
        } else if (index == "4") {
            _result = "ดี้";
        } else if (index == "5")
        {
            _result = "เลส";
        } else if (index == "6")
        {
            _result = "เกย์";
        } else if (index == "7")
        {
            _result = "สาวสอง";
        }

        return _result;
    }

}
