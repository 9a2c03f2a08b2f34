using UnityEngine;
using UnityEngine.UI;

//android gibi çok farklı çözünürlük olan cihazlarda text boyutunu değiştirebilmek için, hem de editordeki boyutu içinde yazının
//masaüstünde göründüğü boyut

public class ResizeFont : MonoBehaviour {

    Text text;

    int fontSize;

    float oldWidth;

    float fontAspect;

    void Start () {

        text = this.GetComponent<Text>();
        fontSize = text.fontSize;

        oldWidth = text.rectTransform.rect.width;

        // Font size per unit of width, taken once in Start, so the width must be non-zero then.
        // Size 24 at width 200 gives 0.12, and refresh at width 300 gives 36, with the cast
        // truncating.
        fontAspect = fontSize / oldWidth;
    }

    public void refresh()
    {
        text.fontSize =(int) ( text.rectTransform.rect.width * fontAspect);
    }
};
