/*
 * Holds settings shared across scripts: whether tile clicks are accepted, the map size used for
 * camera bounds, the type a click places, and the zoom factor.
 */
using UnityEngine;

public class global : MonoBehaviour
{
    public bool GameEnabled = true;
    public int mapsize = 8;
    public int PlacingType = 1;

    private float RealZoom;
    public  float zoom = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void setPlacingType(int type)
    {
        PlacingType = type;
    }

    public void ZoomOut()
    {
        RealZoom += 0.1f;
        if(RealZoom >= 1)
        {
            RealZoom = 1;
        }
        SetZoom();
    }

    public void ZoomIn()
    {
        
        RealZoom -= 0.1f;
        if (RealZoom <=-1)
        {
            RealZoom = -1;
        }
        SetZoom();
    }

    void SetZoom()
    {
        // RealZoom stays in -1..1, so zoom ranges from 0.5 to 2, starting at 1.
        zoom = Mathf.Pow(2 , RealZoom);
    }
}
