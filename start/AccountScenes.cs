using System;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The scene parts of the account and home jobs in scene 0: the sign-in slide check, the identity picker.
    /// </summary>
    public static partial class Scenes
    {
        // Scene 0's account parts under Canvas.
        static void AccountParts(GameObject canvas)
        {
            // The slide check before a code is sent: the slider on the check's own object, which gets its drags after it,
            // as wide as the piece's travel (330); one blank picture on the photo and on the piece; hole and piece drawn as
            // images; its tips hidden.
            GameObject ctr = Parts(canvas, "GetPermissionPanel", typeof(Slider), "ctr");
            ctr.AddComponent<Image>();
            GetPermissionCtl check = ctr.AddComponent<GetPermissionCtl>();
            Set(Panel(canvas, "GetPermissionPanel"), "ctr", check);
            Set(check, "DragSlider", ctr.GetComponent<Slider>());
            ((RectTransform)ctr.transform).sizeDelta = new Vector2(330f, 40f);
            check.images.Add(Blank());
            foreach (string part in new[] { "PhotoTrans", "MaskPhotoTrans", "PhotoSquare", "MaskTrans" })
            {
                Set(check, part, Part(ctr, part, typeof(Image)).transform);
            }
            Set(check, "MaskSquareTrans", Part(ctr, "MaskTrans/MaskSquareTrans", null).transform);
            foreach (string tip in new[] { "FailTipTrans", "SucessTipTrans", "SuceessPanelTrans" })
            {
                GameObject shown = Part(ctr, tip, null);
                shown.SetActive(false);
                Set(check, tip, shown.transform);
            }
            // The identity picker's tiles, each named with its identity number, with its selection mask.
            CustomerIdentityPanel identities = (CustomerIdentityPanel)Panel(canvas, "CustomerIdentityPanel");
            foreach (CustomerIdentity kind in Enum.GetValues(typeof(CustomerIdentity)))
            {
                if (kind != CustomerIdentity.None)
                {
                    GameObject tile = Part(identities.gameObject, "Tiles/" + (int)kind, typeof(Image));
                    Part(tile, "Mask", typeof(Image));
                    identities.initGame.Add(tile);
                }
            }
            // The activity list's button: a picture with its title.
            GameObject activity = Item(typeof(Button), "Text");
            activity.AddComponent<Image>();
            Set(Panel(canvas, "ActivityPanel"), "buttonPrefab", activity);
        }
    }
}
