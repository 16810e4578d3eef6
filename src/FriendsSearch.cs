using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FriendsSearch : MonoBehaviour {

    public TextAsset jsonFile;
    public JsonData provinceData;
    public Dropdown province;
    public string text;

    // Use this for initialization
    void Start () {

        // Fills the province filter from the bundled JSON, so the index matches the codes the
        // server uses.
        provinceData = JsonMapper.ToObject(jsonFile.text);

        province.options.Clear();

        for (int i = 0; i < provinceData.Count; i++)
        {
            province.options.Add(new Dropdown.OptionData() { text = (string)provinceData[i]["province"] });
        }

        // Setting 1 then 0 forces a change so the dropdown refreshes its caption.
        province.value = 1;
        province.value = 0;


    }

}
