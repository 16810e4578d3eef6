using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Builds one page of the theme catalogue, 96 themes per page, with page buttons and cached
/// thumbnails.
/// </summary>
public class CreateThemeList : MonoBehaviour {

    public static CreateThemeList instance;

    public Transform themeButton;
    public Transform targetBox;

    public int currentPage;
    public Button pageButton;
    public Color normalPageColor;
    public Color highlightPageColor;

    private void Awake()
    {
        instance = this;
    }

    private int CountPageButton()
    {
        // Ceiling of count/96, e.g. 200 themes give 3 pages, and 0 themes give 0 pages.
        return Mathf.CeilToInt(Config.instance.themeData.Count / 96f);
    }

    private void RefreshButtonPageColor()
    {

        // Sibling index y is matched to the page number, so the template button sitting before the
        // clones keeps the index alignment.
        for (int y = 0; y < pageButton.transform.parent.childCount; y++)
        {

            if (y != currentPage)
            {
                pageButton.transform.parent.GetChild(y).GetComponent<Image>().color = normalPageColor;
            }
            else
            {
                pageButton.transform.parent.GetChild(y).GetComponent<Image>().color = highlightPageColor;
            }
        }

    }

    public void ChangePage(int page)
    {
        currentPage = page;
        StopAllCoroutines();
        ClearBox();
        StartCoroutine(LoopCreate());
        RefreshButtonPageColor();
    }

    private void CreatePageButton()
    {
        // Pages are numbered from 1, and GetItemID depends on that.
        for (int y = 1; y <= CountPageButton(); y++)
        {
            Button myButton = Instantiate<Button>(pageButton);
            myButton.gameObject.SetActive(true);
            myButton.transform.GetChild(0).GetComponent<Text>().text = y.ToString();
            myButton.GetComponent<PageButton>().pageID = y;
            myButton.transform.SetParent(pageButton.transform.parent);
            myButton.transform.localScale = Vector3.one;
        }

        // The template is hidden but kept as a sibling, so ClearButtonPage and the colour loop
        // still see it.
        pageButton.gameObject.SetActive(false);
    }

    private void ClearButtonPage(){
        for (int y = 0; y < pageButton.transform.parent.childCount; y++)
        {
            if (pageButton.transform.parent.GetChild(y) != pageButton.transform)
            {
                Destroy(pageButton.transform.parent.GetChild(y).gameObject);
            }
        }
    }

    private void OnEnable()
    {
        // Assumes themeData has loaded already. The first OnEnable runs with currentPage at its
        // inspector value.
        CreatePageButton();
        StartCoroutine(LoopCreate());
        RefreshButtonPageColor();
    }

    private void OnDisable()
    {
        ClearButtonPage();
        ClearBox();
    }

    public void ClearBox() {

        for (int y = 0; y < themeButton.parent.childCount; y++)
        {
            if(themeButton.parent.GetChild(y) != themeButton){
                Destroy(themeButton.parent.GetChild(y).gameObject);
            }
        }
    }

    IEnumerator LoopCreate()
    {
        // Each box waits for its thumbnail before the next one starts, so they appear one at a
        // time in order.
        for (int i = 0; i < GetItemMax(); i++)
        {
            yield return StartCoroutine(CreateBox(GetItemID(i), (string)Config.instance.themeData[GetItemID(i)]["id"], (string)Config.instance.themeData[GetItemID(i)]["name"], (string)Config.instance.themeData[GetItemID(i)]["link"]));
        }

        themeButton.gameObject.SetActive(false);

    }

    // 1 to 96 = i + 0
    // 97 to 192 = 96 + i
    // 193 to 288 = 192 + i

    private int GetItemID(int id){

        // For example, page 2 with id 5 gives 96 + 5 = 101.
        return ((currentPage - 1) * 96) + id;
    }

    private int GetItemMax(){

        // The last page holds the remainder, e.g. 200 themes leave 200 % 96 = 8. An exact multiple
        // gives a full 96.
        if(currentPage == CountPageButton()){
            int rest = Config.instance.themeData.Count % 96;
            if (rest == 0 && Config.instance.themeData.Count > 0)
            {
                return 96;
            }
            return rest;
        }

        return 96;
    }

    IEnumerator CreateBox(int i, string itemID, string name, string file)
    {

        Transform dummy = Instantiate<Transform>(themeButton);

        dummy.Find("name").GetComponent<Text>().text = name;

        dummy.SetParent(targetBox);

        dummy.GetComponent<ThemeButtonID>().themeID = i;

        // The cached thumbnail file is named by the theme's id field with no extension.
        string imgPath = Application.persistentDataPath + "/thum/" + Config.instance.themeData[i]["id"];

        if(!File.Exists(imgPath)){
            
            // On a failed download the box is still activated, just without a texture.
            yield return StartCoroutine(LoadThumImg((string)Config.instance.themeData[i]["id"], (string)Config.instance.themeData[i]["link"], dummy));

        } else {
                        
            Texture2D tex = null;
            byte[] fileData;
            string filePath = Application.persistentDataPath + "/thum/" + itemID;
            fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(150, 150);
            // LoadImage replaces the 150x150 size with the image's real size.
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            dummy.Find("RawImage").GetComponent<RawImage>().texture = tex;
            dummy.GetComponent<RectTransform>().localScale = Vector3.one;
        }

        dummy.gameObject.SetActive(true);
    }

    IEnumerator LoadThumImg(string itemID, string picLink, Transform dummy) {

        string link = "https://foxtheme.example/app/foxtheme/source/theme/img/" + picLink + ".png";

        print(link);

        WWW www = new WWW(link);

        byte[] imgThumb = null;

        yield return www;

        if(www.error == null){

            imgThumb = www.bytes;

            // Writing the downloaded byte array into a file.
            string savePath = Application.persistentDataPath + "/thum/" + itemID;

            //..save it locally.
            File.WriteAllBytes(savePath, imgThumb);

            // Loading a texture2D from the downloaded byte array.
            Texture2D tex = null;
            byte[] fileData;
            string filePath = Application.persistentDataPath + "/thum/" + itemID;
            fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(150, 150);
            tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            dummy.Find("RawImage").GetComponent<RawImage>().texture = tex;
            dummy.GetComponent<RectTransform>().localScale = Vector3.one;
        }

    }
}
