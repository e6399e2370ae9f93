/*
 * Every frame, including in edit mode, keeps the material showing the controller's 3D render
 * texture and forwards the mouse's hit point on this object's collider as texture coordinates.
 */
using UnityEngine;
[ExecuteInEditMode]
public class XGUI3DScreen : MonoBehaviour
{
    public XGUIOnGUI xGuiOnGuiController;
    public Material materialWithRenderTexture;

    void Update()
    {
        if (xGuiOnGuiController && materialWithRenderTexture.mainTexture != xGuiOnGuiController.settings3D.renderTexture)
            materialWithRenderTexture.mainTexture = xGuiOnGuiController.settings3D.renderTexture;

        RaycastHit hitInfo;
        if (xGuiOnGuiController && collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 1000))
        {
            Vector2 textureCoord = hitInfo.textureCoord;
            // V is flipped because texture coordinates start at the bottom and GUI coordinates at
            // the top.
            textureCoord.y = 1 - textureCoord.y;
            xGuiOnGuiController.SendMessage("MouseOver3DScreen", textureCoord, SendMessageOptions.DontRequireReceiver);
        }
    }
}
