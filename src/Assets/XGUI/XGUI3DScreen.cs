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
            Vector2 vector = hitInfo.textureCoord;
            vector.y = 1 - vector.y;
            xGuiOnGuiController.SendMessage("MouseOver3DScreen", vector, SendMessageOptions.DontRequireReceiver);
        }
    }
}
