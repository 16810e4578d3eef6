using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the app, through the scene that the player builds.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartUpShowsTheVersionWhileLoadingAndMakesTheFolders()
    {
        WriteThemes(3);
        Player.Build();
        Engine.Frame();
        Assert.True(GUIManager.instance.loadingPanel.activeSelf);
        Engine.RunUntilIdle();
        Assert.False(GUIManager.instance.loadingPanel.activeSelf);
        // The version comes from LineVersionName "9.1" in the start.json that SceneTest writes.
        Assert.Equal("รองรับไลน์เวอร์ชั่น 9.1", Text("version"));
        Assert.Equal(3, Config.instance.themeData.Count);
        // The four skin folders and the thumbnail folder must all exist after start-up.
        Assert.All(Folders.Append(device + "/files/thum"), f => Assert.True(Directory.Exists(f)));
    }

    [Fact]
    public void BrowseTheCatalogueByPage()
    {
        Start();
        Run("click themes", "click slot0");
        // Start writes 100 themes; at 96 a page that makes two page buttons.
        Assert.Equal(new[] { "1", "2" }, Shown("pages").Select(p => p.transform.GetChild(0).GetComponent<Text>().text));
        Assert.Equal(96, Shown("box").Count);
        // The 96th box holds index 95, with the thumbnail of that same index.
        Assert.Equal(("Theme 95", "png95"), (Text("name", 96), Image("RawImage", 96)));
        // The current page button is orange; the others turn back to white.
        Assert.Equal(new Color(1, 0.6f, 0), Player.Find("page(Clone)").GetComponent<Image>().color);

        // Clicked directly, not through Run (which runs frames until idle), so page 1 still loads when page 2 is clicked.
        Player.Find("page(Clone)").GetComponent<Button>().Click();
        // Page 2 holds only the four themes left over after 96, and the unused boxes are hidden.
        Run("click page(Clone) 2");
        Assert.Equal(new[] { "Theme 96", "Theme 97", "Theme 98", "Theme 99" }, Shown("box").Select(b => b.transform.Find("name").GetComponent<Text>().text));
        Assert.Equal(new Color(1, 1, 1), Player.Find("page(Clone)").GetComponent<Image>().color);
        Assert.Equal(new Color(1, 0.6f, 0), Player.Find("page(Clone)", 2).GetComponent<Image>().color);

        // The server thumbnail is gone, so png0 can only come from what was loaded before.
        File.Delete(data + "/source/theme/img/t0.png");
        Run("click page(Clone) 1");
        Assert.Equal("png0", Image("RawImage"));
    }

    [Fact]
    public void ChooseASkinForASlot()
    {
        Start();
        // The sixth theme button is Theme 5; slot1 is the second slot box and index 1 of
        // themeSelectID.
        Run("click themes", "click slot1", "click theme(Clone) 6");
        Assert.Equal("slots", Menu);
        Assert.Equal(("Theme 5", "png5"), (Text("name", 2), Image("thum", 2)));
        Assert.True(GUIManager.instance.clearThemeButton[1].gameObject.activeSelf);
        // 0 marks a slot with nothing chosen.
        Assert.Equal(new[] { 0, 5, 0, 0 }, Config.instance.themeSelectID);
    }

    [Fact]
    public void ClearASlot()
    {
        Start();
        Run("click themes", "click slot1", "click theme(Clone) 6", "click clear1");
        Assert.Equal(("Select Theme", null), (Text("name", 2), Image("thum", 2)));
        Assert.False(GUIManager.instance.clearThemeButton[1].gameObject.activeSelf);
        Assert.Equal(0, Config.instance.themeSelectID[1]);
    }

    [Fact]
    public void DownloadTheChosenSkins()
    {
        Start();
        // The fourth and eighth buttons are Theme 3 and Theme 7; each file is named after its slot
        // index.
        Run("click themes", "click slot0", "click theme(Clone) 4", "click slot2", "click theme(Clone) 8", "click download");
        Assert.Equal("skin3", File.ReadAllText(device + "/files/0"));
        Assert.Equal("skin7", File.ReadAllText(device + "/files/2"));
        // An empty slot writes no file.
        Assert.False(File.Exists(device + "/files/1"));
        // Every slider ends at 1, empty slots included.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1f, Player.Find("slider" + i).GetComponent<Slider>().value));

        // Clearing a slot and downloading again removes the file it had before.
        Run("key escape", "click clear0", "click download");
        Assert.False(File.Exists(device + "/files/0"));
    }

    [Fact]
    public void ApplyIsOpenOnlyOffline()
    {
        Start();
        Run("click themes", "click download");
        Assert.False(GUIManager.instance.applyThemeButton.interactable);
        Assert.Equal("กรุณาปิดการเชื่อมต่ออินเตอร์เน็ต", Text("Text"));
        // Offline makes requests fail. The apply button opens only after game time passes with the
        // app offline.
        Online(false);
        Run("wait 2.2");
        Assert.True(GUIManager.instance.applyThemeButton.interactable);
        Assert.Equal("ใช้งานธีม", Text("Text"));
    }

    [Fact]
    public void ApplyCopiesTheDownloadedSkins()
    {
        Start();
        Run("click themes", "click slot0", "click theme(Clone) 4", "click slot3", "click theme(Clone) 5", "click download");
        Online(false);
        Run("wait 2.2", "click apply");
        // Slot 0 goes to the white folder and slot 3 to the brown one, with the suffixes from
        // start.json.
        Assert.Equal("skin3", File.ReadAllText(Folders[0] + "/themefile.w"));
        Assert.Equal("skin4", File.ReadAllText(Folders[3] + "/themefile.r"));
        Assert.Empty(Directory.GetFiles(Folders[1]));
        Assert.Equal("ใช้งานธีมเรียบร้อย!", Text("Text"));
    }

    [Fact]
    public void ResetDeletesTheFourSkinsOnly()
    {
        Start(3);
        InstallSkins();
        File.WriteAllText(Folders[0] + "/other", "kept");
        Run("click reset");
        // Only the four themefile.* names go; other files in the folders stay.
        Assert.Equal(new[] { Folders[0] + "/other" }, Folders.SelectMany(Directory.GetFiles));
        Assert.Equal("รีเซ็ตธีมของคุณแล้ว", Text("text"));
        Assert.Equal(1, Count("Ad shown: YOUR_THEME_INTERSTITIAL_AD_UNIT_ID"));
    }

    [Fact]
    public void CheckTheInstalledSkins()
    {
        Start(3);
        InstallSkins();
        File.Delete(Folders[1] + "/themefile.b");
        Run("click check");
        // Each folder is reported [1] with its file path if present, [0] with an empty path if
        // not.
        Assert.Equal("[1],whitefile:/themefile.w [0],blackfile: [1],conyfile:/themefile.c [1],brownfile:/themefile.r ", Text("text"));
    }

    [Fact]
    public void MenusGoForwardBackAndHome()
    {
        Start(3);
        Run("click themes", "click slot0");
        // menuHistory is a stack: the last entry is the open menu.
        Assert.Equal(new[] { "menu", "slots", "catalogue" }, GUIManager.instance.menuHistory.Select(m => m.name));
        Run("key escape");
        // Escape pops the top menu and leaves the root menu hidden.
        Assert.Equal(("slots", false), (Menu, GUIManager.instance.menuHistory[0].activeSelf));
        Run("click download", "click home");
        // Home drops everything down to the root menu.
        Assert.Equal(new[] { "menu" }, GUIManager.instance.menuHistory.Select(m => m.name));
        Run("key escape", "click check", "click back", "click link");
        Assert.Equal(("menu", true), (Menu, GUIManager.instance.menuHistory[0].activeSelf));
        Assert.Equal(1, Count("OpenURL https://foxtheme.example/app/foxtheme/"));
    }

    [Fact]
    public void FriendBoardShowsAndFiltersPosts()
    {
        File.WriteAllText(data + "/source/friend/new.png", "new");
        File.WriteAllText(data + "/source/friend/old/old.png", "old");
        // Oldest last. The third post's picture is only under the old folder, and "no-pic" has no
        // picture at all.
        WritePosts(("first post", "2", "3", "2026-01-02 10:00:00", "new.png"), ("second post", "1", "77", "2026-01-01 10:00:00", "no-pic"),
            ("third post", "7", "1", "0000-00-00 00:00:00", "old.png"));
        Start(3);
        Run("click friends");
        Assert.False(GUIManager.instance.loadingPanel.activeSelf);
        Assert.Equal(78, Player.Find("province").GetComponent<Dropdown>().options.Count);
        // One box for each post, after the fixed top entry.
        Assert.Equal(new[] { "top", "box(Clone)", "box(Clone)", "box(Clone)" }, Shown("friends").Select(b => b.name));
        Assert.Equal(new[] { "first post", "หญิง", "กาญจนบุรี", "20", "id-first post", "new" },
            new[] { Text("message"), Text("text"), Text("text", 2), Text("text", 3), Text("text", 4), Image("raw") });
        Assert.Equal(FetchFriends.instance.sexColor[2], Player.Find("sex", 2).GetComponent<Image>().color);
        // A post with "no-pic" hides its picture.
        Assert.Equal(("อุบลราชธานี", false), (Text("text", 6), Player.Find("profileImg", 2).transform.Find("raw").gameObject.activeSelf));
        Assert.Equal(("สาวสอง", "old"), (Text("text", 9), Image("raw", 2)));

        // Filtering on sex 1 leaves only the second post.
        Run("choose sex 1", "click search");
        Assert.Equal(new[] { "second post" }, Shown("friends").Skip(1).Select(b => b.transform.Find("message").GetComponent<Text>().text));
    }

    [Fact]
    public void AddAFriendOpensTheChatLink()
    {
        WritePosts(("hello there", "1", "1", "2026-01-01 10:00:00", "no-pic"));
        Start(3);
        Run("click friends");
        int ads = Count("Ad shown: YOUR_FRIEND_INTERSTITIAL_AD_UNIT_ID");
        Run("click line-id");
        Assert.Equal(ads + 1, Count("Ad shown: YOUR_FRIEND_INTERSTITIAL_AD_UNIT_ID"));
        // The chat link is built from the post's line-id and is the last thing logged.
        Assert.EndsWith("OpenURL line://ti/p/~id-hello there", log.ToString().Trim());
    }

    [Fact]
    public void PostAProfileWithAnAvatar()
    {
        WritePosts(("older post", "1", "1", "2026-01-01 10:00:00", "no-pic"));
        string avatar = Path.Combine(data, "me.png");
        File.WriteAllText(avatar, "me");
        // The gallery picker returns this file.
        Environment.SetEnvironmentVariable("GALLERY_IMAGE", avatar);
        Start(3);
        Run("click friends", "choose sex 2", "click search", "click post");
        // Age has a placeholder first and starts at 12; province has the same 78 options as the
        // board.
        Assert.Equal(("เลือกอายุ", "12", 50, 78), (Player.Find("age").GetComponent<Dropdown>().options[0].text, Player.Find("age").GetComponent<Dropdown>().options[1].text,
            Player.Find("age").GetComponent<Dropdown>().options.Count, Player.Find("province").GetComponent<Dropdown>().options.Count));
        Run("click pick");
        Assert.Equal(("me", false, true), (Image("avatar"), Player.Find("form").transform.Find("choose").gameObject.activeSelf, Player.Find("clearAvatar").activeSelf));
        Run("click clearAvatar");
        Assert.Null(Image("avatar"));
        Run("click pick", "type line my-line", "type message สวัสดีครับ ยินดีที่ได้รู้จัก", "choose age 1", "choose sex 2", "choose province 5");
        // A failed send keeps the form open and keeps what was typed.
        Online(false);
        Run("click send");
        Assert.Equal(("form", "my-line"), (Menu, Player.Find("line").GetComponent<InputField>().text));
        Online(true);
        Run("click send");

        Assert.Equal("board", Menu);
        // After a post the board filters go back to 0, so the new post shows first.
        Assert.Equal((0, 0), (FetchFriends.instance.sexData.value, FetchFriends.instance.provinceData.value));
        Assert.Equal(new[] { "สวัสดีครับ ยินดีที่ได้รู้จัก", "older post" }, Shown("friends").Skip(1).Select(b => b.transform.Find("message").GetComponent<Text>().text));
        Assert.Equal(("12", "my-line", "me"), (Text("text", 3), Text("text", 4), Image("raw")));
        Run("click post");
        // Opening the form again starts it empty.
        Assert.Equal(("", "", 0, null), (Player.Find("line").GetComponent<InputField>().text, Player.Find("message").GetComponent<InputField>().text,
            Player.Find("age").GetComponent<Dropdown>().value, Image("avatar")));
    }

    [Fact]
    public void AdsShowWhereCalledAndLoadAgain()
    {
        Start(3);
        Run("click video", "click video", "click themes", "click back", "click friends");
        // Each click shows an ad, so the rewarded ad must load again after it is shown.
        Assert.Equal(2, Count("Ad shown: YOUR_REWARDED_AD_UNIT_ID"));
        Assert.Equal(2, Count("Ad shown: YOUR_THEME_INTERSTITIAL_AD_UNIT_ID"));
        Assert.Equal(1, Count("Ad shown: YOUR_FRIEND_INTERSTITIAL_AD_UNIT_ID"));
    }
}
