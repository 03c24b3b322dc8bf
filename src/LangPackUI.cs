/*
 * Applies the translation for key to this object's NGUI widget. A label gets its text and font, or
 * its input's placeholder text; a sprite gets either a sprite name or a whole atlas. It refreshes
 * on Start, on each later enable, and when LangPack broadcasts OnChangeLang. With isOnlyFontChange
 * set, it leaves the text alone and only swaps the font and applies optional uppercasing.
 */
using UnityEngine;
using System;

public class LangPackUI : MonoBehaviour
{
    public string key;

    public bool isChangeAtlas = false;
    public UISprite labelBackGround;
    public bool isOnlyFontChange;

    public bool isChangeUpper = false;

    public Font[] fonts;

    private bool mStarted = false;

    /// <summary>
    /// Per-object fonts indexed by language take priority. Otherwise it returns the language font
    /// from LangPack, or the "Title" font when uppercasing is on.
    /// </summary>
    public Font GetFont()
    {
        if (fonts != null && fonts.Length > (int)LangPack.langType && fonts[(int)LangPack.langType] != null)
            return fonts[(int)LangPack.langType];

        if(!isChangeUpper)
            return LangPack.GetFont();

        return LangPack.fonts["Title"];
    }
	
	public string value
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget widget = GetComponent<UIWidget>();
				UILabel label = widget as UILabel;
				UISprite sprite = widget as UISprite;

				if (label != null)
                {
                    UIInput input = NGUITools.FindInParents<UIInput>(label.gameObject);

					Font font = GetFont();

					// When the label belongs to a UIInput, this sets the placeholder text shown
					// while the field is empty and leaves the font unchanged.
					if (input != null && input.label == label)
					{
						input.defaultText = value;
					}
					else
					{
						if (isChangeUpper)
							label.text = value.ToUpper();
						else
							label.text = value;

						if (font != null)
							label.trueTypeFont = font;
					}
                }
                else if (sprite != null)
                {
                    // With isChangeAtlas set, the translated text is used as an atlas name,
                    // otherwise as a sprite name; in both cases the sprite is then resized to its
                    // pixel size.
                    if(isChangeAtlas)
                        sprite.atlas = ResourcesManager.LoadAtlas(value);
                    else
                        sprite.spriteName = value;
                    sprite.MakePixelPerfect();
                }
					
            }
        }
	}

    void OnEnable()
    {
        if (mStarted)
        {
            OnChangeLang();
        }
    }

    void Start()
    {
        mStarted = true;
        OnChangeLang();
    }

    public void OnChangeLang()
    {
        if(!isOnlyFontChange)
        {
            // With no key set, the label's own text at that moment becomes the key and is kept. A
            // label authored with a key as its text therefore still translates on later language
            // changes, after its text has been replaced.
            if (string.IsNullOrEmpty(key))
            {
                UILabel lbl = GetComponent<UILabel>();
                if (lbl != null)
                    key = lbl.text;
            }

            if (!string.IsNullOrEmpty(key))
                value = LangPack.Get(key);
        }
        else
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null)
            {
                Font font = GetFont();
                if (font != null)
                {
                    lbl.trueTypeFont = font;
                }

                if (isChangeUpper)
                    lbl.text = lbl.text.ToUpper();
            }
        }
    }
}
