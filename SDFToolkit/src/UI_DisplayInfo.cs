/*
 * Plain value pair of a sprite and a text to be shown together.
 */
using UnityEngine;

public struct UI_DisplayInfo
{
    public Sprite sprite; // 要顯示的圖片
    public string text;   // 要顯示的文字
 
    public UI_DisplayInfo(Sprite sprite, string text) {
        this.sprite = sprite;
        this.text = text;
    }
}
