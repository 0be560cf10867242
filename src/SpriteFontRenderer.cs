/*
 * Draws an integer as a row of digit sprites, either SpriteRenderers or UI Images, and reuses the
 * child objects between calls. Awake clears any children left on the object. Each SetNumber call
 * grows or shrinks the pool of digit objects to match the digit count and gives each object the
 * sprite for its digit. It then lays the digits out left to right from a start offset chosen by
 * the alignment.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFontRenderer : MonoBehaviour
{
    #region Declaration
      public enum FontRenderMode
    {
        Sprite,
        UIImage
    }

    public FontRenderMode mode;

    public float charSpace;

    /// <summary>
    /// Indexed by digit value, so it needs ten entries for 0 through 9.
    /// </summary>
    public List<Sprite> numberSprites;

    public TextAlignment align;

    private List<GameObject> numberList = new List<GameObject>();
    #endregion

    #region Unity Calls

    void Awake()
    {
        // Walks backwards so that removing children does not shift the indices still to be
        // visited.
        for(int i = transform.childCount -1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
    #endregion

    #region Public Calls

    public void SetNumber(int number, int order, float parentScale)
    {
        // Cancels the parent's x scale while measuring, so sprite bounds come out in this object's
        // own units; the scale is set back to one at the end.
        transform.localScale = Vector3.one / transform.parent.localScale.x;
        // The number must be non-negative, because a minus sign cannot be parsed as a digit index.
        char[] charArray = number.ToString().ToCharArray();
        if(numberList.Count > charArray.Length)
        {
            for(int i = numberList.Count - 1; i >= charArray.Length; i--)
            {
                GameObject digit = numberList[i];
                numberList.RemoveAt(i);
                Destroy(digit);
            }
        }
        else if(numberList.Count < charArray.Length)
        {
            int count = charArray.Length - numberList.Count;
            for(int i = 0; i < count; i++)
            {
                GameObject digit = new GameObject("Number");
                digit.transform.SetParent(transform);
                if(mode == FontRenderMode.Sprite)
                {
                    digit.AddComponent<SpriteRenderer>().sortingOrder = order;
                }
                else if(mode == FontRenderMode.UIImage)
                {
                    digit.AddComponent<UnityEngine.UI.Image>();
                }
                numberList.Add(digit);
            }
        }

        float x = 0;
        
        if(align != TextAlignment.Left)
        {
            float width = 0;
            for(int i = 0; i < charArray.Length; i++)
            {
                // Total width adds each digit's width plus charSpace between digits, not after the
                // last one. Example: two 100-pixel sprites at 100 pixels per unit with charSpace
                // 0.1 give 2.1, so Center starts at -1.05 and Right at -2.1.
                width += numberSprites[int.Parse(charArray[i].ToString())].rect.width / (mode == FontRenderMode.Sprite ? numberSprites[int.Parse(charArray[i].ToString())].pixelsPerUnit : 1) + (i == 0 ? 0:charSpace);
            }
            if(align == TextAlignment.Center)
            {
                x = width * -0.5f;
            }
            else if(align == TextAlignment.Right)
            {
                x = width * -1;
            }
        }


        if(mode == FontRenderMode.Sprite)
        {
            for(int i = 0; i < charArray.Length; i++)
            {
                SpriteRenderer spriteRenderer = numberList[i].GetComponent<SpriteRenderer>();
                spriteRenderer.sprite = numberSprites[int.Parse(charArray[i].ToString())];
                // Each digit is centred half its width past x, then x moves on by the full width
                // plus spacing.
                spriteRenderer.transform.localPosition = new Vector3(x + spriteRenderer.bounds.size.x * 0.5f, 0, 0);
                spriteRenderer.transform.localScale = Vector3.one;
                x += spriteRenderer.bounds.size.x + charSpace;
            }
        }
        else if(mode == FontRenderMode.UIImage)
        {
            for(int i = 0; i < charArray.Length; i++)
            {
                UnityEngine.UI.Image image = numberList[i].GetComponent<UnityEngine.UI.Image>();
                image.sprite = numberSprites[int.Parse(charArray[i].ToString())];
                image.SetNativeSize();
                image.rectTransform.anchoredPosition = new Vector3(x + image.rectTransform.rect.size.x * 0.5f, 0, 0);
                image.transform.localScale = Vector3.one;
                x += image.rectTransform.rect.size.x + charSpace;
            }
        }

        transform.localScale = Vector3.one;
    }
    #endregion
}
