using UnityEngine;

public class ThemePointerID : MonoBehaviour {

    public int pointer;

    public void PointerID(){
        // Sets which slot the next catalogue pick fills.
        Config.instance.themePointer = pointer;
    }

}
