/*
 * A single friend entry in a friend list. It holds a selection toggle, a name, a picture and an
 * ID, and callers read or set its checked state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialFriend : MonoBehaviour
{
    public int index;

    public Toggle toggle;
    public Text txtName;
    public Image imgPicture;

    public string fbId;

    public bool IsChecked()
    {
        return toggle.isOn;
    }

    public void SetChecked(bool check)
    {
        toggle.isOn = check;
    }

    public void SetData(string name, string pictureUrl)
    {
        txtName.text = name;

        // Passes the picture URL to the DGPicture component on the image, with ImageType.UIImage
        // and a null third argument.
        imgPicture.GetComponent<DGPicture>().SetPicture(ImageType.UIImage, pictureUrl, null);
    }
}
