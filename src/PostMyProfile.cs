using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Form for posting a friend profile, with an optional PNG avatar from the gallery.
/// </summary>
public class PostMyProfile : MonoBehaviour
{

    public GameObject imgAvatar;
    public string localImgPath;
    public GameObject clearAvatarButton;
    public GameObject chooseText;

    public InputField messageText, lineText;

    public Dropdown ageText, sexText, provinceText;

    public TextAsset jsonFile;
    public JsonData provinceData;

    public Text alertText;

    // Use this for initialization
    void Start()
    {
        chooseText.SetActive(true);
        clearAvatarButton.SetActive(false);

        CreateProvinceList();
        CreateAge();

        localImgPath = null;
    }
    
    void CreateProvinceList(){

        provinceData = JsonMapper.ToObject(jsonFile.text);

        provinceText.options.Clear();

        for (int i = 0; i < provinceData.Count; i++)
        {
            provinceText.options.Add(new Dropdown.OptionData() { text = (string)provinceData[i]["province"] });
        }

        // Setting 1 then 0 forces the caption to refresh.
        provinceText.value = 1;
        provinceText.value = 0;
    }

    void CreateAge() {

        // Ages 12 to 60 follow the scene's placeholder option at index 0, which FieldCheck rejects.
        int startage = 12;
        int maxage = 60;

        for (int i = startage; i <= maxage; i++){
            ageText.options.Add(new Dropdown.OptionData() { text = i.ToString() });
        }

        ageText.value = 1;
        ageText.value = 0;
    }

    public void PickImage()
    {
        // Pick a PNG image from gallery/photos
        // If the selected image's width and/or height is greater than 256px, down-scale the image
        PickImageGallery(256);

    }

    void PickImageGallery(int maxSize){

        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            localImgPath = path;
            // The image is scaled down to at most maxSize on either side.
            imgAvatar.GetComponent<RawImage>().texture = NativeGallery.LoadImageAtPath(path, maxSize, true, true);
            clearAvatarButton.SetActive(true);
            chooseText.SetActive(false);
        }, "Select a PNG image", "image/png", maxSize);

    }

    public void StartPost(){
        AdsControls.instance.ViewInterstitialAdsFriend();

        // Shows the ad first, then validates. On success, upload and clear the alert.
        if (FieldCheck()) {
            StartCoroutine(UploadToWeb());
            alertText.gameObject.SetActive(false);
            alertText.text = string.Empty;
        } else {
            alertText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Adds a label for each invalid field to the alert. Index 0 on a dropdown counts as unset.
    /// </summary>
    bool FieldCheck() {

        bool result = true;

        alertText.text = "กรุณาใส่ข้อมูลต่อไปนี้ ";

        if(lineText.text.Length < 5) {
            result = false;
            alertText.text += "ไอดีไลน์ 5 ตัวอักษรขึ้นไป ";
        }

        if(messageText.text.Length < 10) {
            result = false;
            alertText.text += "ข้อความ 10 ตัวอักษรขึ้นไป ";
        }

        if(ageText.value == 0) {
            result = false;
            alertText.text += "อายุ ";
        }

        if (sexText.value == 0) {
            result = false;
            alertText.text += "เพศ ";
        }

        if (provinceText.value == 0)
        {
            result = false;
            alertText.text += "จังหวัด ";
        }

        return result;
    }

    IEnumerator UploadToWeb()
    {

        WWWForm form = new WWWForm();
        string haveImg;

        if(localImgPath == null) {
            haveImg = "no";
        } else {
            haveImg = "yes";
            byte[] imageBytes = System.IO.File.ReadAllBytes(localImgPath);
            form.AddBinaryData("file", imageBytes);
        }

        //ส่งข้อมูล
        form.AddField("age", ageText.options[ageText.value].text);
        form.AddField("message", messageText.text);
        form.AddField("line-id", lineText.text);
        form.AddField("sex", sexText.value);
        form.AddField("province", provinceText.value);
        form.AddField("post-img",haveImg);


        WWW link = new WWW("https://foxtheme.example/app/foxtheme/api/post.php", form);
        GUIManager.instance.Loading();
        yield return link; 
        print(link.text);
        GUIManager.instance.Loading();

        // A failed upload keeps the form as it is, for another try.
        if (link.error == null) {
            FinishPost();
        }
    }

    void FinishPost(){
        ClearAvatar();
        lineText.text = string.Empty;
        messageText.text = string.Empty;
        sexText.value = 0;
        provinceText.value = 0;
        ageText.value = 0;

        // Pops the form menu before reloading the board with both filters reset.
        GUIManager.instance.MenuGoBack();

        FetchFriends.instance.sexData.value = 0;
        FetchFriends.instance.provinceData.value = 0;
        FetchFriends.instance.FindMyFriend();
    }

    public void ClearAvatar(){
        localImgPath = null;
        imgAvatar.GetComponent<RawImage>().texture = null;
        chooseText.SetActive(true);
        clearAvatarButton.SetActive(false);
    }

}
