using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void PostFormAlertNamesEachMissingFieldAndPostsNothing()
    {
        Start(3);
        Run("click friends", "click post", "click send");
        // Every missing field is named in the same order.
        Assert.Equal("กรุณาใส่ข้อมูลต่อไปนี้ ไอดีไลน์ 5 ตัวอักษรขึ้นไป ข้อความ 10 ตัวอักษรขึ้นไป อายุ เพศ จังหวัด ", Text("alert"));
        // A line id of 4 characters and a message of 9 are each one short of the minimum.
        Run("type line abcd", "type message 123456789", "choose age 3", "choose sex 1", "choose province 2", "click send");
        Assert.Equal("กรุณาใส่ข้อมูลต่อไปนี้ ไอดีไลน์ 5 ตัวอักษรขึ้นไป ข้อความ 10 ตัวอักษรขึ้นไป ", Text("alert"));
        // Province option 0 is the placeholder and counts as missing.
        Run("type line abcde", "type message 1234567890", "choose province 0", "click send");
        Assert.Equal("กรุณาใส่ข้อมูลต่อไปนี้ จังหวัด ", Text("alert"));
        Assert.Equal("form", Menu);
        Assert.False(File.Exists(data + "/posts.json"));
    }

    [Fact]
    public void AnExactMultipleOf96FillsTheLastPage()
    {
        // 192 is exactly 2 × 96: two full pages and no empty third.
        Start(192);
        Run("click themes", "click slot0", "click page(Clone) 2");
        Assert.Equal(2, Shown("pages").Count);
        Assert.Equal(96, Shown("box").Count);
        Assert.Equal("Theme 191", Text("name", 96));
    }

    [Fact]
    public void NotFoundClearsTheBoard()
    {
        WritePosts(("hello there", "1", "1", "2026-01-01 10:00:00", "no-pic"));
        Start(3);
        Run("click friends");
        Assert.False(Player.Find("board").transform.Find("notfound").gameObject.activeSelf);
        Run("choose province 9", "click search");
        Assert.True(Player.Find("notfound").activeSelf);
        // Only two children are left in the list once the search finds nothing.
        Assert.Equal(2, Player.Find("friends").transform.childCount);
    }

    [Fact]
    public void MissingThumbnailOrSkinFileOnTheServer()
    {
        WriteThemes(3);
        // A theme without a thumbnail is still listed, just with no image.
        File.Delete(data + "/source/theme/img/t1.png");
        File.Delete(data + "/source/file/t2");
        Player.Build();
        Engine.RunUntilIdle();
        Run("click themes", "click slot0");
        Assert.Equal(3, Shown("box").Count);
        Assert.Equal(("Theme 1", null), (Text("name", 2), Image("RawImage", 2)));

        Run("click theme(Clone) 3", "click download");
        // A missing skin file logs the 404 and writes nothing, so apply has nothing to copy.
        Assert.Contains("404", log.ToString());
        Assert.False(File.Exists(device + "/files/0"));
        Online(false);
        Run("wait 2.2", "click apply");
        Assert.Empty(Directory.GetFiles(Folders[0]));
    }
}
