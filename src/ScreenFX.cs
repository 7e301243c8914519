using UnityEngine;

/// <summary>
/// Full-screen post effect; Bell restarts a timed effect at a screen position.
/// </summary>
public class ScreenFX : MonoBehaviour
{
    public Material MatScreenFX;

    /// <summary>
    /// Starts at 10 so no bell effect shows before the first call.
    /// </summary>
    static float bellTime = 10;
    static Vector2 bellPos;

    //Set bellTime to 0
    //Sets bellPos to the given position
    public static void Bell(Vector2 bellPos)
    {
        bellTime = 0;
        ScreenFX.bellPos = bellPos;
    }

    void Update()
    {
        //Increment Bell Time Variable
        bellTime += Time.deltaTime;

        //Set Shader Variables
        MatScreenFX.SetVector("_BellPos", bellPos);
        MatScreenFX.SetFloat("_BellTime", bellTime);
        // Aspect lets the shader keep the bell round on non-square screens.
        MatScreenFX.SetFloat("_Aspect", (float)Screen.width / Screen.height);
    }

    //Called after scene has been rendered, calls Blit on material
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        //Blit applies material to the source texture and writes it to the destination texture
        Graphics.Blit(src, dest, MatScreenFX);
    }
}
