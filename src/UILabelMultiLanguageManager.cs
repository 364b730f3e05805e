/*
 * On start, gives targetLabel the font for the current language, unless that language is empty or
 * still ENG, the default.
 */
using UnityEngine;

public class UILabelMultiLanguageManager : MonoBehaviour
{
    public UILabel targetLabel;
    private string _lastLanguage = "ENG";

    private void Start()
    {
        if (targetLabel != null && !string.IsNullOrEmpty(_lastLanguage) && !string.IsNullOrEmpty(TextData.language) && _lastLanguage != TextData.language)
        {
            targetLabel.trueTypeFont = StandaloneManager.instance.GetFontThisLanguage();
            _lastLanguage = TextData.language;
        }
    }
}
