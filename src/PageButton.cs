using UnityEngine;
using UnityEngine.UI;

public class PageButton : MonoBehaviour {

    public int pageID;
    
    /// <summary>
    /// Passes the 1-based page number.
    /// </summary>
    public void ChangePage() {
        CreateThemeList.instance.ChangePage(pageID);
    }
}
