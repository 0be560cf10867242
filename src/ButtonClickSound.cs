/*
 * Plays the button sound on each pointer click on this object, but not when the object has a
 * Button component that is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
{
    private Button button;

    private void Start()
    {
        button = GetComponent<Button>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Objects that have no Button component still get the sound.
        if (button != null)
        {
            if (button.enabled == true)
            {
                DGSingleton<SFXManager>.Instance.PlayButtonEffect();
            }
        }
        else
        {
            DGSingleton<SFXManager>.Instance.PlayButtonEffect();
        }
    }
}
