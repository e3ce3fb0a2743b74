/*
 * On start, puts the authenticated social user's profile picture into this object's Image, as a
 * sprite covering the whole texture with its pivot at the bottom-left corner. Without an Image
 * component it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAvatar : MonoBehaviour
{
    private Image image;

    private Texture2D userPicture;

    // Use this for initialization
    protected void Start()
    {
        image = GetComponent<Image>();

        if (image != null)
        {
            if (Social.localUser.authenticated)
            {
                // The picture is read only once, at start. If it is still null, the sprite is left
                // as it is and a picture that loads later is not shown.
                userPicture = Social.localUser.image;

                if (userPicture != null)
                {
                    Sprite sprite = Sprite.Create(userPicture,
                                                  new Rect(0, 0, userPicture.width, userPicture.height),
                                                  Vector2.zero);
                    image.sprite = sprite;
                }
            }
            else
            {
                Debug.Log("No user Picture found");
            }
        }
    }
}
