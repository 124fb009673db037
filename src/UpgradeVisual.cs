/*
 * Serializable data holding a list of body colors, plus a color and a string for each of four
 * spots: left, right, body and tail.
 */
using System.Collections.Generic;

[System.Serializable]
public class UpgradeVisual
{
    public List<CustomColor> bodyColor;
    public CustomColor textLeftColor;
    public CustomColor textRightColor;
    public CustomColor bodyTextColor;
    public CustomColor tailTextColor;
    public string textLeftText;
    public string textRightText;
    public string bodyText;
    public string tailText;

    /// <summary>
    /// Stores every argument as given. The bodyColor list is kept by reference, so later changes to
    /// the caller's list show up here.
    /// </summary>
    public UpgradeVisual(List<CustomColor> _bodyColor, CustomColor _textLeftColor, CustomColor _textRightColor, CustomColor _bodyTextColor, CustomColor _tailTextColor, string _textLeftText, string _textRightText, string _bodyText, string _tailText)
    {
        bodyColor = _bodyColor;
        textLeftColor = _textLeftColor;
        bodyTextColor = _bodyTextColor;
        textRightColor = _textRightColor;
        tailTextColor = _tailTextColor;
        textLeftText = _textLeftText;
        textRightText = _textRightText;
        bodyText = _bodyText;
        tailText = _tailText;
    }
}
